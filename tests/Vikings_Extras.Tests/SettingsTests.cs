/*
 * Checks server-synced settings, reloading and first saving of the config file, and the Quick Join
 * main-menu button. Client builds a second ServerSync ConfigSync under the plug-in's id on its own
 * ZNet and config file, binds the lock and leaderboard keys with other defaults and connects to
 * the server, so the client's values show what the server sent; Dispose disconnects and restores
 * ZNet.instance. Other tests step the host loop while capturing the log to watch reloads, or build
 * a FejdStartup menu and click its first entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BepInEx.Configuration;
using ServerSync;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Vikings_Extras.Tests;

public class SettingsTests
{
	private const string AdminId = "76561198000000001";

	private sealed class Client : IDisposable
	{
		public readonly ZNet Net;
		public readonly ConfigSync Sync;
		public readonly ConfigEntry<bool> Lock, Leaderboard;
		public readonly ConfigEntry<int> Unsynced;
		public readonly SyncedConfigEntry<bool> LeaderboardSynced;
		public readonly ConfigFile File;
		private readonly ZNet _server;

		public Client(string hostName, string version = "1.5.6")
		{
			_server = ZNet.instance!;
			Net = new GameObject("client").AddComponent<ZNet>();
			Net.m_hostName = hostName;
			// Adding the client ZNet replaced ZNet.instance; the server is put back before
			// anything else reads it.
			ZNet.instance = _server;
			File = new ConfigFile(Path.Combine(BepInEx.Paths.ConfigPath, "client-" + Guid.NewGuid().ToString("N") + ".cfg"), false);
			Sync = new ConfigSync("caldebex.Vikings_Extras") { DisplayName = "Vikings_Extras", CurrentVersion = version, MinimumRequiredVersion = version, Network = Net };
			Lock = File.Bind("01 - General", "LockConfiguration", false);
			Sync.AddLockingConfigEntry(Lock);
			Leaderboard = File.Bind("Compatibility", "MarketplaceLeaderboard", false);
			LeaderboardSynced = Sync.AddConfigEntry(Leaderboard);
			Unsynced = File.Bind("Test", "Unsynced", 2);
			// Same key name as the server's unsynced entry, so the client keeps its own 2 while
			// the server holds 7.
			Sync.AddConfigEntry(Unsynced).SynchronizedConfig = false;
			ZNet.Connect(_server, Net);
		}

		public void Dispose()
		{
			foreach (var peer in Net.GetPeers()) Net.Disconnect(peer);
			UnityEngine.Object.Destroy(Net.gameObject);
			ZNet.instance = _server;
		}
	}

	private static ConfigEntry<int> ServerUnsynced()
	{
		var file = new ConfigFile(Path.Combine(BepInEx.Paths.ConfigPath, "server-extra.cfg"), false);
		var entry = file.Bind("Test", "Unsynced", 7);
		Vikings_ExtrasPlugin.ConfigSync!.AddConfigEntry(entry).SynchronizedConfig = false;
		return entry;
	}

	/// <summary>
	/// Reads the ReadOnly flag on the entry's ConfigurationManagerAttributes tag, which follows the
	/// lock state.
	/// </summary>
	private static bool ReadOnly(ConfigEntryBase entry) => entry.Description.Tags.OfType<ConfigurationManagerAttributes>().Single().ReadOnly == true;

	[Fact]
	public void ServerSendsSyncedEntriesAndLocksNonAdmins()
	{
		_ = Game.Plugin;
		ServerUnsynced();
		ZNet.instance!.m_adminList.Add(AdminId);
		var pluginSync = Vikings_ExtrasPlugin.ConfigSync!;
		try
		{
			using (var client = new Client("76561198000000002"))
			{
				// Synced entries take the server's values while the unsynced one keeps the
				// client's; LocalBaseValue and the file keep the client's own false.
				Assert.Equal((true, true, 2), (client.Lock.Value, client.Leaderboard.Value, client.Unsynced.Value));
				Assert.Equal(false, client.LeaderboardSynced.LocalBaseValue);
				Assert.False(client.Sync.IsAdmin);
				Assert.True(ReadOnly(client.Leaderboard));
				string file = File.ReadAllText(client.File.ConfigFilePath);
				Assert.Contains("LockConfiguration = false", file);
				Assert.Contains("MarketplaceLeaderboard = false", file);
				// While locked, a non-admin's writes are ignored.
				client.Lock.Value = false;
				client.Leaderboard.Value = false;
				Assert.Equal((true, true), (client.Lock.Value, client.Leaderboard.Value));

				// IsLocalPlayerAdmin reads the plug-in's ConfigSync, so it is swapped for the
				// client's to ask from the client's side, then swapped back.
				Vikings_ExtrasPlugin.ConfigSync = client.Sync;
				Assert.False(Vikings_ExtrasPlugin.IsLocalPlayerAdmin());
				Vikings_ExtrasPlugin.ConfigSync = pluginSync;

				// Once disconnected, the client falls back to its local values and the entry
				// becomes editable again.
				client.Net.Disconnect(client.Net.GetServerPeer()!);
				Assert.Equal((false, false), (client.Lock.Value, client.Leaderboard.Value));
				Assert.False(ReadOnly(client.Leaderboard));
			}

			using (var admin = new Client(AdminId))
			{
				Assert.True(admin.Sync.IsAdmin);
				Assert.False(ReadOnly(admin.Leaderboard));
				Vikings_ExtrasPlugin.ConfigSync = admin.Sync;
				Assert.True(Vikings_ExtrasPlugin.IsLocalPlayerAdmin());
				Vikings_ExtrasPlugin.ConfigSync = pluginSync;
				// An admin may write through the lock, and the change reaches the server's entry.
				admin.Leaderboard.Value = false;
				Assert.False(admin.Leaderboard.Value);
				Assert.False(Vikings_ExtrasPlugin.CE_ExcludeAdminsFromMarketplaceLeaderboard.Value);
				admin.Net.Disconnect(admin.Net.GetServerPeer()!);
				// The admin's own file still holds its local lock value.
				Assert.Contains("LockConfiguration = false", File.ReadAllText(admin.File.ConfigFilePath));
			}
		}
		finally
		{
			Vikings_ExtrasPlugin.ConfigSync = pluginSync;
			Vikings_ExtrasPlugin.CE_ExcludeAdminsFromMarketplaceLeaderboard.Value = true;
			ZNet.instance!.m_adminList.Remove(AdminId);
		}
	}

	[Fact]
	public void OlderClientsAreRefused()
	{
		_ = Game.Plugin;
		// Both versions differ from 1.5.6 and are refused: no peer on either side, values stay
		// local, and a warning names the mod and both versions.
		foreach (string version in new[] { "1.0.0", "1.6.0" })
		{
			var warnings = Game.Logged(() =>
			{
				using var client = new Client("76561198000000003", version);
				Assert.Empty(client.Net.GetPeers());
				Assert.DoesNotContain(ZNet.instance!.GetPeers(), p => p.m_uid == client.Net.GetUID());
				Assert.Equal((false, false), (client.Lock.Value, client.Leaderboard.Value));
			});

			Assert.Contains(warnings, w => w.Contains("Vikings_Extras") && w.Contains(version) && w.Contains("1.5.6"));
		}
	}

	/// <summary>
	/// Steps the host in wall-clock time with 20 ms sleeps for the given seconds, so file changes
	/// can be noticed, and returns the lines logged meanwhile.
	/// </summary>
	private static List<string> StepWhileLogging(float seconds) => Game.Logged(() =>
	{
		var watch = Stopwatch.StartNew();
		while (watch.Elapsed.TotalSeconds < seconds)
		{
			Host.Step();
			Thread.Sleep(20);
		}
	});

	private static void Edit(string path, string from, string to) => File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));

	[Fact]
	public void EditingTheFileReloadsItOnTheServer()
	{
		var config = Game.Plugin.Config;
		var entry = Vikings_ExtrasPlugin.CE_ExcludeAdminsFromMarketplaceLeaderboard;
		// Lets any reload left from earlier tests finish before editing.
		StepWhileLogging(1.2f);
		try
		{
			Edit(config.ConfigFilePath, "MarketplaceLeaderboard = true", "MarketplaceLeaderboard = false");
			// Two edits 100 ms apart must produce a single reload.
			Thread.Sleep(100);
			Edit(config.ConfigFilePath, "Port = 2456", "Port = 2457");
			var log = StepWhileLogging(2f);
			Assert.False(entry.Value);
			Assert.Equal(2457, MenuQuickJoin.Port.Value);
			Assert.Single(log, l => l == "Configuration reloaded.");

			var server = ZNet.instance!;
			// With a non-server ZNet as instance, edits are not reloaded.
			ZNet.instance = new GameObject("client").AddComponent<ZNet>();
			Edit(config.ConfigFilePath, "MarketplaceLeaderboard = false", "MarketplaceLeaderboard = true");
			log = StepWhileLogging(1.5f);
			UnityEngine.Object.Destroy(ZNet.instance.gameObject);
			ZNet.instance = server;
			Assert.False(entry.Value);
			Assert.DoesNotContain("Configuration reloaded.", log);

			Edit(config.ConfigFilePath, "Port = 2457", "Port = 2458");
			// Deleting the file makes reading fail; the reload gives up after three tries with one
			// message.
			File.Delete(config.ConfigFilePath);
			log = StepWhileLogging(4f);
			Assert.Single(log, l => l.StartsWith("Configuration could not be read after 3 attempts"));
		}
		finally
		{
			// Restores the values, writes the file back and waits for the reload to settle.
			entry.Value = true;
			MenuQuickJoin.Port.Value = 2456;
			config.Save();
			StepWhileLogging(1.2f);
		}
	}

	[Fact]
	public void TheFirstSaveIsOnTheServerInTheMainScene()
	{
		var config = Game.Plugin.Config;
		var saved = typeof(Vikings_ExtrasPlugin).GetField("_initialConfigSaved", BindingFlags.NonPublic | BindingFlags.Static)!;
		var server = ZNet.instance!;
		// Clearing the private flag lets the first-save path run again.
		saved.SetValue(null, false);
		try
		{
			File.Delete(config.ConfigFilePath);
			// Loading main as a client or loading start writes nothing; only main on the server
			// writes the file, and only once, since the flag then stays set.
			ZNet.instance = new GameObject("client").AddComponent<ZNet>();
			SceneManager.LoadScene("main");
			UnityEngine.Object.Destroy(ZNet.instance.gameObject);
			ZNet.instance = server;
			Assert.False(File.Exists(config.ConfigFilePath));

			SceneManager.LoadScene("start");
			Assert.False(File.Exists(config.ConfigFilePath));
			SceneManager.LoadScene("main");
			Assert.Contains("MarketplaceLeaderboard = true", File.ReadAllText(config.ConfigFilePath));

			File.Delete(config.ConfigFilePath);
			SceneManager.LoadScene("main");
			Assert.False(File.Exists(config.ConfigFilePath));
		}
		finally
		{
			ZNet.instance = server;
			config.Save();
			StepWhileLogging(1.2f);
		}
	}

	private static (FejdStartup menu, Transform entries) Menu()
	{
		var menu = new GameObject("FejdStartup").AddComponent<FejdStartup>();
		// SetupGui builds the menu entries the Quick Join button is inserted into.
		menu.SetupGui();
		return (menu, menu.m_menuList!.transform.Find("MenuEntries")!);
	}

	private static void Close(FejdStartup menu)
	{
		UnityEngine.Object.Destroy(menu.m_menuList!);
		UnityEngine.Object.Destroy(menu.gameObject);
	}

	[Fact]
	public void QuickJoinButtonQueuesTheConfiguredServer()
	{
		_ = Game.Plugin;
		var (menu, entries) = Menu();
		try
		{
			// A second SetupGui must not add a second button.
			menu.SetupGui();
			var button = entries.GetChild(0);
			Assert.Equal("RD_QuickJoinButton", button.name);
			Assert.Single(entries.Cast<Transform>(), t => t.name == "RD_QuickJoinButton");
			var text = button.Find("Text")!.GetComponent<UnityEngine.UI.Text>()!;
			Assert.Equal(("Conectar Fjordheim", new Color(0x8C / 255f, 1f, 0x8C / 255f)), (text.text, text.color));

			MenuQuickJoin.Password.Value = "secret";
			// Clicking stores the configured password, queues the configured server and switches
			// to character select.
			button.GetComponent<UnityEngine.UI.Button>()!.onClick.Invoke();
			Assert.Equal("secret", FejdStartup.ServerPassword);
			var join = menu.GetQueuedJoinServer().m_dedicated!;
			Assert.Equal(("127.0.0.1", (ushort)2456), (join.m_host, join.m_port));
			Assert.True(menu.m_characterSelectShown);
			Assert.False(menu.m_mainMenuShown);
		}
		finally
		{
			MenuQuickJoin.Password.Value = "";
			Close(menu);
		}
	}

	[Fact]
	public void QuickJoinIgnoresBadSettings()
	{
		_ = Game.Plugin;
		try
		{
			// An unparsable colour falls back to a fixed default colour, and a port beyond the
			// ushort range queues no server.
			MenuQuickJoin.ButtonColor.Value = "not a colour";
			MenuQuickJoin.Port.Value = 70000;
			var (menu, entries) = Menu();
			var text = entries.GetChild(0).Find("Text")!.GetComponent<UnityEngine.UI.Text>()!;
			Assert.Equal(new Color(1f, 0.8f, 0.4f), text.color);
			entries.GetChild(0).GetComponent<UnityEngine.UI.Button>()!.onClick.Invoke();
			Assert.Null(menu.GetQueuedJoinServer().m_dedicated);

			MenuQuickJoin.Port.Value = 2456;
			// A blank IP also queues nothing.
			MenuQuickJoin.IP.Value = " ";
			entries.GetChild(0).GetComponent<UnityEngine.UI.Button>()!.onClick.Invoke();
			Assert.Null(menu.GetQueuedJoinServer().m_dedicated);
			Close(menu);

			// When disabled, no button is added and the menu's own first entry comes first.
			MenuQuickJoin.Enabled.Value = false;
			(menu, entries) = Menu();
			Assert.Equal("Start game", entries.GetChild(0).name);
			Close(menu);
		}
		finally
		{
			// Restores every Quick Join setting to its default for later tests.
			MenuQuickJoin.ButtonColor.Value = "#8CFF8CFF";
			MenuQuickJoin.Port.Value = 2456;
			MenuQuickJoin.IP.Value = "127.0.0.1";
			MenuQuickJoin.Enabled.Value = true;
		}
	}
}
