using System;
using System.Collections.Generic;
using System.IO;
using BepInEx;
using BepInEx.Bootstrap;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vikings_Extras;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vikings_Extras.Tests;

/// <summary>
/// The one loaded plug-in that every test shares (its Awake runs once): the host loads the other
/// plug-ins first, then Vikings_Extras, starts a local server session and loads the "main" scene.
/// </summary>
internal static class Game
{
	private static Vikings_ExtrasPlugin? _plugin;

	public static UnityEngine.Audio.AudioMixer BundleMixer { get; private set; } = null!;

	public static Vikings_ExtrasPlugin Plugin
	{
		get
		{
			if (_plugin != null) return _plugin;
			Paths.ConfigPath = Path.Combine(Path.GetTempPath(), "vikings-extras-tests-" + Guid.NewGuid().ToString("N"));
			// The bundle's sounds point at the bundle's own mixer, as a built bundle's do.
			var bundle = AssetBundle.LoadFromStream(typeof(Vikings_ExtrasPlugin).Assembly.GetManifestResourceStream("Vikings_Extras.assets.rd_extras")!)!;
			BundleMixer = new UnityEngine.Audio.AudioMixer("rd_extras_mixer", "music", "SFX");
			bundle.LoadAsset<GameObject>("sfx_bow_draw_rd_extras")!.GetComponent<AudioSource>()!.outputAudioMixerGroup = BundleMixer.FindMatchingGroups("music")[0];
			Chainloader.LoadPlugin<Jewelcrafting.JewelcraftingPlugin>();
			Chainloader.LoadPlugin<Marketplace.MarketplacePlugin>();
			_plugin = Chainloader.LoadPlugin<Vikings_ExtrasPlugin>();
			GameHost.StartSession(server: true, dedicated: false);
			SceneManager.LoadScene("main");
			Host.Step();
			return _plugin;
		}
	}

	/// <summary>Runs a test with a local player in the world, who leaves it afterwards.</summary>
	public static void WithPlayer(Action<Player> test)
	{
		_ = Plugin;
		var player = GameHost.SpawnPlayer(42, Vector3.zero);
		try
		{
			test(player);
		}
		finally
		{
			UnityEngine.Object.Destroy(player.gameObject);
		}
	}

	/// <summary>Runs the action, which may read the lines logged so far; returns all the lines logged meanwhile.</summary>
	public static List<string> Logged(Action<List<string>> action)
	{
		var log = new List<string>();
		void Log(BepInEx.Logging.LogLevel level, string source, string message) => log.Add(message);
		BepInEx.Logging.Logger.LogWritten += Log;
		try
		{
			action(log);
		}
		finally
		{
			BepInEx.Logging.Logger.LogWritten -= Log;
		}

		return log;
	}

	public static List<string> Logged(Action action) => Logged(_ => action());

	/// <summary>Gives the player one of the item and equips it.</summary>
	public static ItemDrop.ItemData Equip(Player player, string prefab)
	{
		var item = player.GetInventory().AddItem(DB.GetItemPrefab(prefab)!, 1)!;
		Assert.True(player.EquipItem(item));
		return item;
	}

	public static ObjectDB DB
	{
		get
		{
			_ = Plugin;
			return ObjectDB.instance!;
		}
	}
}
