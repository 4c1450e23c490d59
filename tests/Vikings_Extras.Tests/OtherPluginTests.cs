/*
 * Checks how the plug-in works with the Jewelcrafting and Marketplace plug-ins the Game host loads
 * before it, and how its audio fix moves bundle sounds onto the game mixer. Craft drives real
 * crafting through InventoryGui; the leaderboard test adds extra ZNet objects as connected clients
 * and sends events through the Marketplace server RPC; the audio test steps the host loop and
 * reads the fix's log lines.
 */
using System.Collections.Generic;
using System.Linq;
using BepInEx.Bootstrap;
using Marketplace.Modules.Leaderboard;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Vikings_Extras.Tests;

public class OtherPluginTests
{
	/// <summary>
	/// Adds the recipe's resources, crafts through InventoryGui.DoCrafting, and returns the one new
	/// item whose drop prefab matches, or null if none was made; diffing against the list taken
	/// before crafting separates it from an older copy of the same item.
	/// </summary>
	private static ItemDrop.ItemData? Craft(Player player, string item)
	{
		var recipe = Game.DB.m_recipes.Single(r => r.m_item != null && r.m_item.name == item);
		foreach (var resource in recipe.m_resources)
			player.GetInventory().AddItem(resource.m_resItem!.gameObject, resource.m_amount);
		var before = player.GetInventory().GetAllItems().ToList();
		InventoryGui.instance!.m_craftRecipe = recipe;
		InventoryGui.instance.DoCrafting(player);
		return player.GetInventory().GetAllItems().Except(before).SingleOrDefault(i => i.m_dropPrefab!.name == item);
	}

	[Fact]
	public void CraftedListedItemsGetThreeEmptySockets()
	{
		Game.WithPlayer(player =>
		{
			var old = player.GetInventory().AddItem(Game.DB.GetItemPrefab("RD_sword_blooddrinker_01")!, 1)!;
			// An older sword already holding one gem shows that crafting a new one leaves gems on
			// existing copies untouched.
			Jewelcrafting.API.SetGems(old, new List<Jewelcrafting.API.GemInfo?> { new("Uncut_Red_Stone") });

			var sword = Craft(player, "RD_sword_blooddrinker_01")!;
			Assert.Equal(new Jewelcrafting.API.GemInfo?[] { null, null, null }, Jewelcrafting.API.GetGems(sword));
			Assert.Equal("Uncut_Red_Stone", Assert.Single(Jewelcrafting.API.GetGems(old)!)!.gemPrefabName);
			// The repair hammer is not one of the listed items, so it gets no sockets.
			Assert.Null(Jewelcrafting.API.GetGems(Craft(player, "RD_repair_hammer")!));

			var info = Chainloader.PluginInfos[Jewelcrafting.JewelcraftingPlugin.GUID];
			// With Jewelcrafting removed from Chainloader.PluginInfos the crafted sword gets no
			// sockets; the entry is put back in finally so later tests still find it.
			Chainloader.PluginInfos.Remove(Jewelcrafting.JewelcraftingPlugin.GUID);
			try
			{
				Assert.Null(Jewelcrafting.API.GetGems(Craft(player, "RD_sword_blooddrinker_01")!));
			}
			finally
			{
				Chainloader.PluginInfos[Jewelcrafting.JewelcraftingPlugin.GUID] = info;
			}
		});
	}

	/// <summary>
	/// Leaderboard event payload: the player name, then an int.
	/// </summary>
	private static ZPackage Event(string player)
	{
		var pkg = new ZPackage();
		pkg.Write(player);
		pkg.Write(1);
		return pkg;
	}

	[Fact]
	public void AdminsAreLeftOffTheMarketplaceLeaderboard()
	{
		_ = Game.Plugin;
		var server = ZNet.instance!;
		// Host name 11 is on the admin list, so the client named admin counts as an admin and the
		// one named 22 does not.
		server.m_adminList.Add("11");
		var admin = new GameObject("admin").AddComponent<ZNet>();
		admin.m_hostName = "11";
		var player = new GameObject("player").AddComponent<ZNet>();
		player.m_hostName = "22";
		// Adding the ZNet components replaced ZNet.instance; the server is restored before
		// connecting them.
		ZNet.instance = server;
		ZNet.Connect(server, admin);
		ZNet.Connect(server, player);
		var board = Leaderboard_Server_Main.ServerLeaderboard;
		var synced = Leaderboard_DataTypes.SyncedClientLeaderboard;
		try
		{
			Leaderboard_Server_Main.RPC_ReceiveLeaderboardEvent(admin.GetUID(), 1, Event("Odin"));
			Leaderboard_Server_Main.RPC_ReceiveLeaderboardEvent(player.GetUID(), 1, Event("Ragnar"));
			// Server entries are keyed host name, underscore, player name; the admin's event is
			// dropped before it is stored.
			Assert.Equal(new[] { "22_Ragnar" }, board.Keys);

			// Keys close to the admin's form: only 11_Odin is filtered from what is sent, while
			// "11", "_11" and the host's entry pass through.
			foreach (string key in new[] { "11_Odin", "0_Host", "11", "_11" }) board[key] = new LeaderboardEntry();
			int sent = synced.SentCount;
			Leaderboard_Server_Main.SendToPlayers();
			Assert.Equal(new[] { "0_Host", "11", "22_Ragnar", "_11" }.OrderBy(k => k, System.StringComparer.Ordinal), synced.Value.Keys.OrderBy(k => k, System.StringComparer.Ordinal));
			Assert.Equal(sent + 2, synced.SentCount);
			board.Remove("11_Odin");
			Leaderboard_Server_Main.SendToPlayers();
			Assert.Equal(sent + 3, synced.SentCount);

			// With exclusion turned off, the admin's event is stored and synced like any other.
			Vikings_ExtrasPlugin.CE_ExcludeAdminsFromMarketplaceLeaderboard.Value = false;
			Leaderboard_Server_Main.RPC_ReceiveLeaderboardEvent(admin.GetUID(), 1, Event("Odin"));
			Leaderboard_Server_Main.SendToPlayers();
			Assert.Contains("11_Odin", synced.Value.Keys);
		}
		finally
		{
			// Restores the default and clears the shared leaderboard and connections for other
			// tests.
			Vikings_ExtrasPlugin.CE_ExcludeAdminsFromMarketplaceLeaderboard.Value = true;
			board.Clear();
			foreach (var peer in server.GetPeers()) server.Disconnect(peer);
			Object.Destroy(admin.gameObject);
			Object.Destroy(player.gameObject);
			ZNet.instance = server;
			server.m_adminList.Remove("11");
		}
	}

	[Fact]
	public void BundleSoundsMoveToTheGameMixer()
	{
		_ = Game.Plugin;
		var bow = ZNetScene.instance!.GetPrefab("sfx_bow_draw_rd_extras")!.GetComponent<AudioSource>()!;
		var swing = ZNetScene.instance.GetPrefab("sfx_sword_swing_rd_extras")!.GetComponent<AudioSource>()!;
		// A clone placed in the scene must be rerouted along with the prefabs.
		var placed = Object.Instantiate(bow.gameObject).GetComponent<AudioSource>()!;
		var audio = new GameObject("_AudioMan").AddComponent<AudioMan>();
		Game.Logged(log =>
		{
			// With no master mixer on AudioMan yet, the fix does nothing and logs nothing.
			Host.Step();
			Assert.Empty(log);
			var master = new AudioMixer("Master", "SFX", "Music", "Ambient");
			audio.m_masterMixer = master;
			Host.Step();
			// Expected count: every non-clone source whose object name starts with sfx_, plus the
			// one placed clone.
			int bundleSources = Resources.FindObjectsOfTypeAll<AudioSource>().Count(s => s.gameObject.name.StartsWith("sfx_") && !s.gameObject.name.EndsWith("(Clone)"));
			Assert.Equal($"[VE_AudioMixerFix] Routed {bundleSources + 1} audio sources to the game mixer.", Assert.Single(log));
			// Sources keep their group's role: the bow, set to the bundle mixer's music group,
			// moves to the game's Music group, and the swing goes to SFX.
			Assert.Same(master.FindMatchingGroups("Music")[0], bow.outputAudioMixerGroup);
			Assert.Same(master.FindMatchingGroups("Music")[0], placed.outputAudioMixerGroup);
			Assert.Same(master.FindMatchingGroups("SFX")[0], swing.outputAudioMixerGroup);

			var next = new AudioMixer("Master", "SFX", "Music");
			audio.m_masterMixer = next;
			// A new master mixer is picked up only on a later check: after 0.5 s there is still
			// one log line, after another 0.6 s there are two.
			Host.Run(0.5f);
			Assert.Single(log);
			Host.Run(0.6f);
			Assert.Equal(2, log.Count);
			Assert.Same(next.FindMatchingGroups("Music")[0], bow.outputAudioMixerGroup);
		});

		// Resets the private _started flag by reflection so Initialize runs its start check again;
		// in batch mode it must leave the flag false.
		var started = typeof(VE_AudioMixerFix).GetField("_started", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!;
		started.SetValue(null, false);
		Application.isBatchMode = true;
		try
		{
			VE_AudioMixerFix.Initialize(Game.Plugin);
			Assert.False((bool)started.GetValue(null)!);
		}
		finally
		{
			Application.isBatchMode = false;
		}
	}
}
