/*
 * Checks that the plug-in's content reaches the game once the shared Game host has loaded it:
 * items and pieces registered in ObjectDB and ZNetScene, recipe stations and costs, build-piece
 * tables, admin-only piece filtering, effect prefabs, translations, shader swapping and sprite
 * lookup. Each test reads Game.DB or Game.Plugin first so the one-time load has run. Tests run one
 * at a time in one shared world, so a test that changes global state such as ZNet.instance or the
 * language puts it back at the end.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Vikings_Extras.Tests;

public class ContentTests
{
	/// <summary>
	/// Single throws when no recipe or more than one recipe makes the item, so each lookup also
	/// asserts the recipe is unique; recipes with a null m_item are skipped before their name is
	/// read.
	/// </summary>
	private static Recipe RecipeFor(string item) => Game.DB.m_recipes.Single(r => r.m_item != null && r.m_item.name == item);

	/// <summary>
	/// Maps each resource's item name to its (amount, amount per level) pair so a whole cost list
	/// is compared in one Assert.Equal; ToDictionary throws if a recipe lists the same resource
	/// item twice.
	/// </summary>
	private static Dictionary<string, (int amount, int perLevel)> Costs(Recipe recipe) =>
		recipe.m_resources.ToDictionary(r => r.m_resItem!.name, r => (r.m_amount, r.m_amountPerLevel));

	[Fact]
	public void ItemsAreInTheGameWithTheirRecipes()
	{
		var db = Game.DB;
		// Each item must be registered in both places: as an ObjectDB item prefab carrying an
		// ItemDrop, and as a ZNetScene prefab.
		foreach (string name in new[] { "RD_sword_blooddrinker_04", "RD_repair_hammer", "RD_Aurar_ouro", "RD_capa_chuva" })
		{
			Assert.NotNull(db.GetItemPrefab(name)!.GetComponent<ItemDrop>());
			Assert.NotNull(ZNetScene.instance!.GetPrefab(name));
		}

		var sword = RecipeFor("RD_sword_blooddrinker_04");
		Assert.Equal("RD_forge_aurar_equip", sword.m_craftingStation!.name);
		// Same, not just an equal name: the recipe must point at the CraftingStation on the
		// registered forge prefab itself, not at another object with that name.
		Assert.Same(ZNetScene.instance!.GetPrefab("RD_forge_aurar_equip")!.GetComponent<CraftingStation>(), sword.m_craftingStation);
		Assert.Equal(1, sword.m_minStationLevel);
		// Upgrade cost is one previous-tier sword plus one trophy, with a per-level amount of 0
		// for both.
		Assert.Equal(new Dictionary<string, (int, int)> { ["RD_sword_blooddrinker_03"] = (1, 0), ["TrophySeekerQueen"] = (1, 0) }, Costs(sword));

		var hammer = RecipeFor("RD_repair_hammer");
		Assert.Equal("forge", hammer.m_craftingStation!.name);
		// Unlike the sword, both resources have a nonzero per-level amount (10 and 5).
		Assert.Equal(new Dictionary<string, (int, int)> { ["Wood"] = (20, 10), ["BronzeNails"] = (10, 5) }, Costs(hammer));

		Assert.Equal("piece_MeadCauldron", RecipeFor("RD_repair_potion").m_craftingStation!.name);
		Assert.Equal("RD_forge_aurar_armor", RecipeFor("RD_helmet_warrior_special_01").m_craftingStation!.name);
		// The item is registered above but must have no recipe at all, so it cannot be crafted.
		Assert.DoesNotContain(db.m_recipes, r => r.m_item != null && r.m_item.name == "RD_Aurar_ouro");
	}

	[Fact]
	public void BuildPiecesAreInTheirToolsPieceTables()
	{
		var db = Game.DB;
		// The PieceTable a tool offers is the m_buildPieces of its item's shared data.
		PieceTable Table(string tool) => db.GetItemPrefab(tool)!.GetComponent<ItemDrop>()!.m_itemData.m_shared.m_buildPieces!;
		var forge = ZNetScene.instance!.GetPrefab("RD_forge_aurar_equip")!;
		var totem = ZNetScene.instance.GetPrefab("RD_totem_mist")!;
		Assert.Contains(forge, Table("RD_hammer_admin").m_pieces);
		Assert.Contains(totem, Table("Hammer").m_pieces);
		// The totem goes on the regular Hammer and is kept off the admin hammer.
		Assert.DoesNotContain(totem, Table("RD_hammer_admin").m_pieces);
		Assert.NotEmpty(Table("RD_hammer_girls").m_pieces);

		var piece = forge.GetComponent<Piece>()!;
		Assert.Equal("piece_workbench", piece.m_craftingStation!.name);
		// The forge costs exactly one padlock, which is not returned when the piece is removed
		// (m_recover is false).
		var padlock = Assert.Single(piece.m_resources);
		Assert.Equal(("RD_PadlockItem", 1, false), (padlock.m_resItem!.name, padlock.m_amount, padlock.m_recover));
		Assert.All(totem.GetComponent<Piece>()!.m_resources, r => Assert.True(r.m_recover));
		var table = Table("RD_hammer_admin");
		// A piece's category is an index into the table's parallel m_categories and
		// m_categoryLabels lists; the forge's category must carry the custom label in the admin
		// hammer's table.
		Assert.Equal("Aurar", table.m_categoryLabels[table.m_categories.IndexOf(piece.m_category)]);
		Assert.Equal(Piece.PieceCategory.Crafting, totem.GetComponent<Piece>()!.m_category);

		Assert.DoesNotContain("[RD_", File.ReadAllText(Game.Plugin.Config.ConfigFilePath));
	}

	[Fact]
	public void AdminOnlyPiecesAreOfferedToAdminsAlone()
	{
		var server = ZNet.instance!;
		var player = GameHost.SpawnPlayer(7, Vector3.zero);
		var hammer = player.GetInventory().AddItem(ObjectDB.instance!.GetItemPrefab("RD_hammer_admin")!, 1)!;
		player.EquipItem(hammer);
		var forge = ZNetScene.instance!.GetPrefab("RD_forge_aurar_equip")!.GetComponent<Piece>();

		// While ZNet.instance is the local server, the admin-only forge is offered.
		player.UpdateAvailablePiecesList();
		Assert.Contains(forge, player.GetBuildPieces());

		// The new ZNet becomes ZNet.instance (the server is put back at the end), so its
		// m_localIsAdmin flag decides what the rebuilt list offers.
		var client = new GameObject("client").AddComponent<ZNet>();
		client.m_localIsAdmin = false;
		// The list is rebuilt after each flag change so GetBuildPieces reflects the new flag.
		player.UpdateAvailablePiecesList();
		Assert.DoesNotContain(forge, player.GetBuildPieces());
		client.m_localIsAdmin = true;
		player.UpdateAvailablePiecesList();
		Assert.Contains(forge, player.GetBuildPieces());

		// Teardown drops the client, makes the server the instance again for later tests, then
		// removes the player.
		Object.Destroy(client.gameObject);
		ZNet.instance = server;
		Object.Destroy(player.gameObject);
	}

	[Fact]
	public void EffectPrefabsAreInZNetScene()
	{
		// Reading Game.Plugin makes sure the one-time load that registers these prefabs has run.
		_ = Game.Plugin;
		foreach (string name in new[] { "vfx_blocked_rd_extras", "sfx_potion_repair_inventory_rd_extras", "vfx_bleeding_rd_extras", "vfx_walltorch_addFuel_rd_extras" })
			Assert.Equal(name, ZNetScene.instance!.GetPrefab(name)!.name);
	}

	[Fact]
	public void NamesAndTokensTranslate()
	{
		_ = Game.Plugin;
		var shared = Game.DB.GetItemPrefab("RD_sword_special_02")!.GetComponent<ItemDrop>()!.m_itemData.m_shared;
		var localization = Localization.instance;
		// English is active here; the localized name keeps its color markup.
		Assert.Equal("<color=#8A0303>Vorath, the Ravenous Blade</color>", localization.Localize(shared.m_name));
		try
		{
			// The finally block puts English back so later tests read English text.
			localization.SetLanguage("Portuguese_Brazilian");
			Assert.Equal("<color=#8A0303>Vorath, a Lâmina Faminta</color>", localization.Localize(shared.m_name));
			Assert.StartsWith("Dotada de consciência própria.", localization.Localize(shared.m_description));
			localization.SetLanguage("Swedish");
			// Swedish yields the English name, so a language without its own text falls back to
			// English.
			Assert.Equal("<color=#8A0303>Vorath, the Ravenous Blade</color>", localization.Localize(shared.m_name));
		}
		finally
		{
			localization.SetLanguage("English");
		}

		Assert.Equal("Admin Build Hammer.", localization.Localize(Game.DB.GetItemPrefab("RD_hammer_admin")!.GetComponent<ItemDrop>()!.m_itemData.m_shared.m_description));
		// Collects every $ve_ token used anywhere in the source files; Localize returns a
		// bracketed token when no translation exists, so no result may contain "[".
		string src = Path.Combine(FindRoot(), "src");
		var tokens = Directory.GetFiles(src, "*.cs").SelectMany(f => Regex.Matches(File.ReadAllText(f), @"\$ve_\w+")).Select(m => m.Value).Distinct().ToList();
		// Guards against the check passing when the path or pattern finds nothing.
		Assert.NotEmpty(tokens);
		Assert.All(tokens, token => Assert.DoesNotContain("[", localization.Localize(token)));
		Assert.Equal("Rainproof", localization.Localize("$ve_rainproof_name"));
	}

	[Fact]
	public void ShaderSwapGivesTheGamesShaderOnceTheGameIsUp()
	{
		_ = Game.Plugin;
		var prefab = ZNetScene.instance!.GetPrefab("RD_totem_mist")!;
		// A separate Shader object with the game shader's name is put on a renderer under the
		// totem prefab before ZNetScene.Awake runs again.
		var bundleShader = new Shader { name = "Custom/Piece" };
		var renderer = new GameObject("mesh").AddComponent<MeshRenderer>();
		renderer.transform.SetParent(prefab.transform);
		renderer.material = new Material(bundleShader);

		// Awake runs the swap pass again; afterwards the material must use the instance
		// Shader.Find returns, not the one it was built with.
		ZNetScene.instance.Awake();

		Assert.Same(Shader.Find("Custom/Piece"), renderer.material!.shader);
		Object.Destroy(renderer.gameObject);
	}

	[Fact]
	public void SpritesComeFromTheBundle()
	{
		_ = Game.Plugin;
		// Logged collects every message written while the lambda runs, so the single expected line
		// also proves the successful lookup logs nothing.
		var warnings = Game.Logged(() =>
		{
			Assert.Equal("rain_proof_ico", VE_AssetLoader.GetSprite("rain_proof_ico")!.name);
			Assert.Null(VE_AssetLoader.GetSprite("no_such_ico"));
		});
		Assert.Equal(new[] { "Sprite 'no_such_ico' not found in asset bundle 'rd_extras'." }, warnings);
	}

	internal static string FindRoot()
	{
		// Walks up from the test output folder to the one holding the solution file, so paths into
		// src work wherever the tests are built.
		var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(dir.FullName, "Vikings_Extras.slnx"))) dir = dir.Parent!;
		return dir.FullName;
	}
}
