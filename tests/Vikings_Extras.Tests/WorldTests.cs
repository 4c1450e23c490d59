/*
 * Tests world-side behavior: comfort stacking of decorative pieces, a fueled totem fading fog and
 * rain nearby, extra or rewritten mob drops, serpent spawn biomes, stonecutter recipes and pickaxe
 * terrain ops. Most tests read Game.Plugin before calling the game code they check. Several of
 * them run Awake or CopyOtherDB more than once and check that nothing is added twice. Shared
 * singletons such as EnvMan, ZNetScene and ObjectDB are restored in finally blocks, or the test's
 * extra objects are removed, so later tests see the usual state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnityEngine;
using Xunit;

namespace Vikings_Extras.Tests;

public class WorldTests
{
	private static GameObject Place(string prefab, Vector3 at)
	{
		// A name with no scene prefab falls back to a bare object holding a Piece, so comfort can
		// be tested on any name.
		var source = ZNetScene.instance!.GetPrefab(prefab) ?? new GameObject(prefab).Also(go => go.AddComponent<Piece>());
		var go = UnityEngine.Object.Instantiate(source, at, Quaternion.identity);
		return go;
	}

	private static Piece Comfort(string prefab, int comfort, Piece.ComfortGroup group = Piece.ComfortGroup.None, string? name = null)
	{
		// Every piece goes at (2,0,0), close to the origin where comfort is measured.
		var piece = Place(prefab, new Vector3(2, 0, 0)).GetComponent<Piece>()!;
		piece.m_comfort = comfort;
		piece.m_comfortGroup = group;
		piece.m_name = name ?? "$" + prefab;
		return piece;
	}

	[Fact]
	public void DecorativePiecesStackComfortOncePerPrefab()
	{
		_ = Game.Plugin;
		var pieces = new[]
		{
			Comfort("RD_mia_dancing", 1), Comfort("RD_mia_dancing", 1), Comfort("RD_amo", 1),
			Comfort("bed", 2, Piece.ComfortGroup.Bed, "$piece_bed"), Comfort("bed", 2, Piece.ComfortGroup.Bed, "$piece_bed"),
			Comfort("chair", 1, Piece.ComfortGroup.Chair, "$piece_chair")
		};
		// The second RD_mia_dancing and the second bed add nothing, which gives 7 in shelter. Out
		// of shelter the pieces add nothing and only 1 remains.
		Assert.Equal(7, SE_Rested.CalculateComfortLevel(true, Vector3.zero));
		Assert.Equal(1, SE_Rested.CalculateComfortLevel(false, Vector3.zero));
		foreach (var piece in pieces) UnityEngine.Object.Destroy(piece.gameObject);

		// A decorative piece in a group, sorted between two chairs, lets only the best chair count.
		pieces = new[]
		{
			Comfort("chair", 3, Piece.ComfortGroup.Chair, "$piece_throne"), Comfort("RD_amo", 2, Piece.ComfortGroup.Chair),
			Comfort("chair", 1, Piece.ComfortGroup.Chair, "$piece_chair")
		};
		// With the same base, 7 here means the throne's 3 and RD_amo's 2 both count, while the
		// chair worth 1 is dropped.
		Assert.Equal(7, SE_Rested.CalculateComfortLevel(true, Vector3.zero));
		foreach (var piece in pieces) UnityEngine.Object.Destroy(piece.gameObject);
		// One prefix alone replaces the calculation.
		Assert.Single(Harmony.GetPatchInfo(AccessTools.Method(typeof(SE_Rested), nameof(SE_Rested.CalculateComfortLevel)))!.Prefixes);
	}

	[Fact]
	public void BurningMistTotemClearsTheFogNearby()
	{
		_ = Game.Plugin;
		var env = EnvMan.instance!;
		env.SetForceEnvironment("Rain");
		var totem = Place("RD_totem_mist", new Vector3(40, 0, 0)).GetComponent<Fireplace>()!;
		float baseFog = env.GetCurrentEnvironment()!.m_fogDensityDay;
		// The rain value is read back from the cloud material, where the weather fade is shown.
		float Rain() => env.m_clouds!.material!.GetFloat(EnvMan.s_rain);
		try
		{
			// A frame with no player clears what an earlier player's frames left.
			Host.Step();
			Game.WithPlayer(player =>
			{
				Host.Run(0.3f);
				// An unfueled totem leaves the fog alone, and so does a fueled one after only 0.1
				// s.
				Assert.Equal(baseFog, RenderSettings.fogDensity);

				totem.m_fuel = 1f;
				Host.Run(0.1f);
				Assert.Equal(baseFog, RenderSettings.fogDensity);
				Host.Run(0.3f);
				float before = Rain();
				// After a further 0.3 s the rain is partway down, between 0.5 and 0.99.
				Assert.InRange(before, 0.5f, 0.99f);
				for (int i = 0; i < 15; i++) Host.Step(0.02f);
				// Fifteen steps of 0.02 s, 0.3 s in total, lower the rain by 0.2, and fog density
				// follows base fog × rain.
				Assert.Equal(before - 0.2f, Rain(), 4);
				Assert.Equal(baseFog * Rain(), RenderSettings.fogDensity, 6);
				Host.Run(2f);
				Assert.Equal(0f, RenderSettings.fogDensity);
				Assert.Equal(0f, Rain());

				totem.transform.position = new Vector3(57.5f, 0, 0);
				Host.Run(2f);
				// At x = 57.5 the clearing is only half, so fog is half the base. At x = 70 the
				// totem has no effect, and in the Mistlands there is none either.
				Assert.Equal(baseFog * 0.5f, RenderSettings.fogDensity, 4);

				env.m_currentBiome = Heightmap.Biome.Mistlands;
				Host.Run(2f);
				Assert.Equal(baseFog, RenderSettings.fogDensity);
				env.m_currentBiome = Heightmap.Biome.Meadows;

				totem.transform.position = new Vector3(70f, 0, 0);
				Host.Run(2f);
				Assert.Equal(baseFog, RenderSettings.fogDensity);

				totem.transform.position = Vector3.zero;
				totem.m_fuel = 0f;
				Host.Run(2f);
				Assert.Equal(baseFog, RenderSettings.fogDensity);
				totem.m_fuel = 1f;
			});
			// After the player's scope ends, one second without a player brings the fog back to
			// its base.
			Host.Run(1f);
			Assert.Equal(baseFog, RenderSettings.fogDensity);
		}
		finally
		{
			env.SetForceEnvironment("Clear");
			UnityEngine.Object.Destroy(totem.gameObject);
		}
	}

	private static CharacterDrop.Drop Drop(string mob, string item) =>
		ZNetScene.instance!.GetPrefab(mob)!.GetComponent<CharacterDrop>()!.m_drops.Single(d => d.m_prefab!.name == item);

	[Fact]
	public void MobsGetTheirExtraDropsOnce()
	{
		_ = Game.Plugin;
		var lox = Drop("Lox", "LoxPelt");
		Assert.Equal((3, 6, 1f), (lox.m_amountMin, lox.m_amountMax, lox.m_chance));
		Assert.Equal(0.05f, Drop("Greydwarf", "RD_soul_monster").m_chance);
		Assert.Equal(0.15f, Drop("Greydwarf", "AncientSeed").m_chance);

		var wolf = new GameObject("RDB_graywolf").AddComponent<CharacterDrop>();
		// An existing soul drop on a custom mob must be rewritten in place to 1–2 at 5% rather
		// than have a second drop added.
		var old = new CharacterDrop.Drop { m_prefab = Game.DB.GetItemPrefab("RD_soul_monster"), m_amountMin = 5, m_amountMax = 9, m_chance = 0.9f };
		wolf.m_drops.Add(old);
		// RDB_fox has no CharacterDrop; handling it must log no warning.
		var fenring = new GameObject("RDB_fox");
		var scene = ZNetScene.instance!;
		scene.m_prefabs.Add(wolf.gameObject);
		scene.m_prefabs.Add(fenring);
		List<string> warnings;
		try
		{
			warnings = Game.Logged(() =>
			{
				// Awake runs twice to prove that the drops are not added twice; LoxPelt stays
				// single.
				scene.Awake();
				scene.Awake();
			});
		}
		finally
		{
			scene.m_prefabs.Remove(wolf.gameObject);
			scene.m_prefabs.Remove(fenring);
		}

		Assert.Empty(warnings);
		Assert.Same(old, Assert.Single(wolf.m_drops));
		Assert.Equal((1, 2, 0.05f), (old.m_amountMin, old.m_amountMax, old.m_chance));
		Assert.Single(scene.GetPrefab("Lox")!.GetComponent<CharacterDrop>()!.m_drops, d => d.m_prefab!.name == "LoxPelt");
	}

	[Fact]
	public void SerpentsSpawnInPlainsAndMistlandsSeas()
	{
		_ = Game.Plugin;
		var go = new GameObject("spawns");
		// The object stays inactive while components and lists are added, so activating it runs
		// Awake with the spawn list already filled.
		go.SetActive(false);
		var list = go.AddComponent<SpawnSystemList>();
		var serpent = new SpawnSystem.SpawnData { m_prefab = ZNetScene.instance!.GetPrefab("Serpent"), m_biome = Heightmap.Biome.Ocean, m_spawnChance = 5f, m_inLava = true };
		var troll = new SpawnSystem.SpawnData { m_prefab = ZNetScene.instance.GetPrefab("Troll"), m_biome = Heightmap.Biome.BlackForest, m_spawnChance = 5f };
		list.m_spawners.AddRange(new[] { serpent, troll });
		go.AddComponent<SpawnSystem>().m_spawnLists.Add(list);
		go.SetActive(true);

		// The serpent entry gains Plains and Mistlands and its lava flag is turned off, while the
		// troll entry keeps its values.
		Assert.Equal(Heightmap.Biome.Ocean | Heightmap.Biome.Plains | Heightmap.Biome.Mistlands, serpent.m_biome);
		Assert.Equal((-1000f, -0.5f, 10f, 200f, 35f), (serpent.m_minAltitude, serpent.m_maxAltitude, serpent.m_minOceanDepth, serpent.m_maxOceanDepth, serpent.m_spawnChance));
		Assert.Equal((1, 1, 300f, 1), (serpent.m_groupSizeMin, serpent.m_groupSizeMax, serpent.m_spawnInterval, serpent.m_maxSpawned));
		Assert.True(serpent.m_spawnAtDay && serpent.m_spawnAtNight && serpent.m_inForest && serpent.m_outsideForest && serpent.m_outsideLava && !serpent.m_inLava);
		Assert.Equal((Heightmap.Biome.BlackForest, 5f, 1000f), (troll.m_biome, troll.m_spawnChance, troll.m_maxAltitude));
		UnityEngine.Object.Destroy(go);
	}

	private static ObjectDB WakeObjectDB(Func<GameObject, bool> keep)
	{
		var go = new GameObject("_odb");
		// Items are set while the object is inactive, so the Awake run on activation sees only the
		// filtered vanilla items.
		go.SetActive(false);
		var db = go.AddComponent<ObjectDB>();
		db.m_items = GameHost.VanillaPrefabs.Where(p => p.GetComponent<ItemDrop>() != null && keep(p)).ToList();
		go.SetActive(true);
		return db;
	}

	[Fact]
	public void StonecutterMakesFourRecipesOnce()
	{
		var game = Game.DB;
		// Copying the database into itself must not duplicate the four recipes, which keep this
		// order.
		Game.DB.CopyOtherDB(Game.DB);
		var recipes = game.m_recipes.Where(r => r.name.StartsWith("VE_Recipe_")).ToList();
		Assert.Equal(new[] { "Tar", "BlackMarble", "Grausten", "Blackwood" }, recipes.Select(r => r.m_item!.name));
		Assert.All(recipes, r => Assert.Equal(("piece_stonecutter", 1, 10), (r.m_craftingStation!.name, r.m_minStationLevel, r.m_amount)));
		Assert.Equal(new[] { ("Coal", 10), ("Resin", 5), ("Ooze", 1) }, recipes[0].m_resources.Select(r => (r.m_resItem!.name, r.m_amount)));

		try
		{
			// Without Ooze only the Tar recipe is dropped.
			var noOoze = WakeObjectDB(p => p.name != "Ooze");
			Assert.Equal(new[] { "BlackMarble", "Grausten", "Blackwood" }, noOoze.m_recipes.Where(r => r.name.StartsWith("VE_")).Select(r => r.m_item!.name));
			UnityEngine.Object.Destroy(noOoze.gameObject);

			var scene = ZNetScene.instance!;
			var stonecutter = scene.GetPrefab("piece_stonecutter")!;
			// With the stonecutter taken out of the name lookup, no VE_ recipe is made; it is put
			// back right after waking.
			scene.m_namedPrefabs.Remove(stonecutter.name.GetStableHashCode());
			var noStation = WakeObjectDB(_ => true);
			scene.m_namedPrefabs[stonecutter.name.GetStableHashCode()] = stonecutter;
			Assert.DoesNotContain(noStation.m_recipes, r => r.name.StartsWith("VE_"));
			UnityEngine.Object.Destroy(noStation.gameObject);
		}
		finally
		{
			// ObjectDB.instance is pointed back at the game database after the extra databases
			// have been woken.
			ObjectDB.instance = game;
		}
	}

	[Fact]
	public void PickaxeTerrainOpsAreRegisteredOnce()
	{
		var db = Game.DB;
		var op = new GameObject("digg").AddComponent<TerrainOp>();
		db.GetItemPrefab("RD_picareta_ind_bronze")!.GetComponent<ItemDrop>()!.m_itemData.m_shared.m_spawnOnHitTerrain = op.gameObject;
		// CopyOtherDB and Awake both run, yet the pickaxe's terrain op must be listed only once.
		db.CopyOtherDB(db);
		db.Awake();
		Assert.Single(db.m_terrainOps, t => t == op);
	}
}

internal static class ObjectExtensions
{
	/// <summary>
	/// Runs the action on the value and returns that same value, so an object can be built and set
	/// up in one expression.
	/// </summary>
	public static T Also<T>(this T value, Action<T> action)
	{
		action(value);
		return value;
	}
}
