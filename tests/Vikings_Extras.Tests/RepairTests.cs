/*
 * Checks the repair hammer and the repair potion. The hammer's piece table is filtered down to
 * repair pieces when ObjectDB wakes, and holding the hammer lets the player remove pieces
 * otherwise marked unremovable. Drinking the potion repairs worn repairable gear to full, starts a
 * 600-second cooldown status effect and stores the use time in the player's custom data, which is
 * checked for plausibility and turned back into a cooldown on spawn. Each potion test sets a
 * distinct m_playerID.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Vikings_Extras.Tests;

public class RepairTests
{
	/// <summary>
	/// Status effects are looked up by the stable hash of their name.
	/// </summary>
	private static readonly int Cooldown = "SE_RD_Repair_Potion_Cooldown".GetStableHashCode();
	private const string LastUse = "rd_repair_potion_lastuse";

	private static PieceTable RepairHammerTable =>
		Game.DB.GetItemPrefab("RD_repair_hammer")!.GetComponent<ItemDrop>()!.m_itemData.m_shared.m_buildPieces!;

	/// <summary>
	/// A bare Piece whose only set flags are m_repairPiece and m_canBeRemoved.
	/// </summary>
	private static GameObject NewPiece(string name, bool repair, bool removable = true)
	{
		var go = new GameObject(name);
		var piece = go.AddComponent<Piece>();
		piece.m_repairPiece = repair;
		piece.m_canBeRemoved = removable;
		return go;
	}

	[Fact]
	public void RepairHammerTableKeepsOnlyRepairPieces()
	{
		var table = RepairHammerTable;
		var build = NewPiece("piece_wall", false);
		table.m_pieces = new() { build };
		table.m_canRemovePieces = true;
		// CopyOtherDB leaves the table alone: the build piece and the remove flag stay.
		Game.DB.CopyOtherDB(Game.DB);
		Assert.Equal(new[] { build }, table.m_pieces);
		Assert.True(table.m_canRemovePieces);

		var repair = NewPiece("piece_repair", true);
		table.m_pieces = new() { build, repair };
		// Awake filters it: only the repair piece remains, and removing pieces and feasts is
		// turned off on this table.
		Game.DB.Awake();
		Assert.Equal(new[] { repair }, table.m_pieces);
		Assert.False(table.m_canRemovePieces);
		Assert.False(table.m_canRemoveFeasts);
	}

	[Fact]
	public void RepairHammerInHandSkipsBuildInputAndAllowsRemoval()
	{
		Game.WithPlayer(player =>
		{
			var fixedPiece = NewPiece("piece_fixed", false, removable: false).GetComponent<Piece>()!;
			Game.Equip(player, "Hammer");
			Host.Step();
			Assert.Equal(1, player.m_buildGuiInputs);
			// The ordinary Hammer cannot remove a piece marked not removable; with the repair
			// hammer equipped, the same check passes.
			Assert.False(player.CheckCanRemovePiece(fixedPiece));

			Game.Equip(player, "RD_repair_hammer");
			Host.Step();
			Assert.Equal(1, player.m_buildGuiInputs);
			Assert.True(player.CheckCanRemovePiece(fixedPiece));
		});
	}

	private static ItemDrop.ItemData Potion(Player player, int count = 2) =>
		player.GetInventory().AddItem(Game.DB.GetItemPrefab("RD_repair_potion")!, count)!;

	/// <summary>
	/// Gear with a 200 maximum and the given current durability; repairable decides whether the
	/// potion restores it.
	/// </summary>
	private static ItemDrop.ItemData Worn(Player player, bool repairable, float durability)
	{
		var item = new ItemDrop.ItemData
		{
			m_durability = durability,
			m_shared = new ItemDrop.SharedData { m_name = "$item_gear", m_useDurability = true, m_canBeReparied = repairable, m_maxDurability = 200f }
		};
		player.GetInventory().AddItem(item);
		return item;
	}

	[Fact]
	public void PotionRepairsWornGear()
	{
		var forge = ZNetScene.instance!.GetPrefab("forge")!.GetComponent<CraftingStation>()!;
		// A marker prefab on the forge's craft-done effects shows whether the potion plays those
		// effects: exactly one clone must appear.
		forge.m_craftItemDoneEffects.m_effectPrefabs = new[] { new EffectList.EffectData { m_prefab = new GameObject("forge_done_marker") } };
		Game.WithPlayer(player =>
		{
			player.m_playerID = 1001;
			var gear = Worn(player, true, 40f);
			var broken = Worn(player, false, 30f);
			var potion = Potion(player);
			var icon = new Sprite();
			potion.m_shared.m_icons = new[] { icon };

			Assert.True(player.ConsumeItem(player.GetInventory(), potion));

			// Repairable gear goes from 40 to its 200 maximum, the unrepairable one stays at 30,
			// and one of the two potions is used.
			Assert.Equal(200f, gear.m_durability);
			Assert.Equal(30f, broken.m_durability);
			Assert.Equal(1, potion.m_stack);
			Assert.Equal("Your equipment has been repaired.", MessageHud.instance!.m_shown.Last());
			var cooldown = player.GetSEMan().GetStatusEffect(Cooldown)!;
			// The cooldown lasts 600 s and shows the potion's own icon.
			Assert.Equal((600f, icon), (cooldown.m_ttl, cooldown.m_icon));
			Assert.True(player.m_customData.ContainsKey(LastUse));
			Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "forge_done_marker(Clone)");
			var vfx = player.transform.Find("vfx_potion_repair_inventory_rd_extras(Clone)")!;
			// The effect is spawned as a child of the player, one unit up.
			Assert.Equal(new Vector3(0, 1, 0), vfx.localPosition);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.name == "sfx_potion_repair_inventory_rd_extras(Clone)");
			Host.Run(5.1f);
			// After 5.1 s the effect clone is gone; a destroyed Unity object compares as false.
			Assert.False(vfx);
		});
		forge.m_craftItemDoneEffects.m_effectPrefabs = Array.Empty<EffectList.EffectData>();
	}

	[Fact]
	public void PotionWithNothingWornStaysAndOtherItemsAreConsumedAsUsual()
	{
		Game.WithPlayer(player =>
		{
			player.m_playerID = 1002;
			var potion = Potion(player);
			// With nothing worn, ConsumeItem returns false, keeps both potions and starts no
			// cooldown; ordinary items such as Wood are still consumed.
			Assert.False(player.ConsumeItem(player.GetInventory(), potion));
			Assert.Equal(2, potion.m_stack);
			Assert.Equal("Nothing to repair.", MessageHud.instance!.m_shown.Last());
			Assert.False(player.GetSEMan().HaveStatusEffect(Cooldown));

			var wood = player.GetInventory().AddItem(Game.DB.GetItemPrefab("Wood")!, 1)!;
			Assert.True(player.ConsumeItem(player.GetInventory(), wood));
			Assert.DoesNotContain(wood, player.GetInventory().GetAllItems());
		});
	}

	/// <summary>The player, wearing worn gear, drinks one of two potions.</summary>
	private static ItemDrop.ItemData UsedPotion(Player player)
	{
		Worn(player, true, 10f);
		var potion = Potion(player);
		Assert.True(player.ConsumeItem(player.GetInventory(), potion));
		return potion;
	}

	/// <summary>
	/// Seconds since DateTime's zero tick plus the offset, in round-trip format and invariant
	/// culture; Stamp(-100) is a use 100 s ago.
	/// </summary>
	private static string Stamp(double secondsFromNow) =>
		(DateTime.UtcNow.Ticks / (double)TimeSpan.TicksPerSecond + secondsFromNow).ToString("R", CultureInfo.InvariantCulture);

	[Fact]
	public void CooldownBlocksUseFor600Seconds()
	{
		Game.WithPlayer(player =>
		{
			player.m_playerID = 1003;
			var potion = UsedPotion(player);
			Worn(player, true, 10f);
			Assert.False(player.CanConsumeItem(potion));
			Assert.False(player.ConsumeItem(player.GetInventory(), potion));
			Assert.Equal(1, potion.m_stack);
			Assert.Equal("You can't consume this now", MessageHud.instance!.m_shown.Last());
		});
	}

	/// <summary>
	/// Stamps 100 s ago or 120 s ahead are kept and block use; 601 s ago is past the 600 s
	/// cooldown, while 4000 s either way and 1200 s ahead are rejected, and all four are dropped
	/// with the potion usable.
	/// </summary>
	[Theory]
	[InlineData(-601, false, false)]
	[InlineData(-4000, false, false)]
	[InlineData(4000, false, false)]
	[InlineData(1200, false, false)]
	[InlineData(120, true, true)]
	[InlineData(-100, true, true)]
	public void StoredUseTimesAreTrustedOnlyWhenPlausible(double secondsFromNow, bool onCooldown, bool kept)
	{
		Game.WithPlayer(player =>
		{
			// Distinct id per case derived from the offset, e.g. -100 gives 1900.
			player.m_playerID = 2000 + (long)secondsFromNow;
			player.m_customData[LastUse] = Stamp(secondsFromNow);
			Assert.Equal(!onCooldown, player.CanConsumeItem(Potion(player)));
			Assert.Equal(kept, player.m_customData.ContainsKey(LastUse));
		});
	}

	[Fact]
	public void PlayerZeroIsNeverTracked()
	{
		Game.WithPlayer(player =>
		{
			// Player id 0 never gets a stored use time, and the potion is usable again right after
			// drinking.
			player.m_playerID = 0;
			var potion = UsedPotion(player);
			Assert.False(player.m_customData.ContainsKey(LastUse));
			Assert.True(player.CanConsumeItem(potion));
		});
	}

	[Fact]
	public void RespawnRestoresTheCooldownWithTheTimeLeft()
	{
		Game.WithPlayer(player =>
		{
			player.m_playerID = 1004;
			player.m_customData[LastUse] = Stamp(-100);
			// Spawning twice must still leave one cooldown; a stamp 100 s old leaves 600 − 100 =
			// 500 s, and the range allows for time passing.
			player.OnSpawned(false);
			player.OnSpawned(false);
			var cooldown = Assert.Single(player.GetSEMan().GetStatusEffects(), se => se.NameHash() == Cooldown);
			Assert.InRange(cooldown.m_ttl, 499f, 500f);
		});
	}
}
