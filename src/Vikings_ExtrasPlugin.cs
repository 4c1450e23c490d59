/*
 * Binds this plugin's settings into a ConfigSync named by its GUID, registers the mod's content
 * and applies its Harmony patches once. A locking entry is bound first while file saving is
 * paused. Saving is turned back on after all entries are bound, and a file watcher is started
 * then. On a server in the "main" scene the file is saved once. Outside edits to the file are
 * reloaded after a quiet period, except on a connected client.
 */
global using BepInEx.Configuration;
global using ServerSync;

using BepInEx;
using HarmonyLib;
using System;
using System.Collections;
using LocalizationManager;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Diagnostics;

namespace Vikings_Extras
{
	[BepInDependency("org.bepinex.plugins.jewelcrafting", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("MarketplaceAndServerNPCs", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInPlugin(ModGUID, ModName, ModVersion)]
	public class Vikings_ExtrasPlugin : BaseUnityPlugin
	{
		internal const string ModName = "Vikings_Extras";
		internal const string ModVersion = "1.5.6";
		internal const string Author = "caldebex";
		private const string ModGUID = Author + "." + ModName;
		
		private static bool _bootstrapped = false;

		internal static bool ConfigBindsReady = false;
		
		private readonly Harmony _harmony = new(ModGUID);
	
		private static bool _initialConfigSaved = false;

		public static ConfigEntry<bool> CE_ExcludeAdminsFromMarketplaceLeaderboard = null!;

		internal static ConfigSync? ConfigSync;
		private static ConfigEntry<bool>? _serverConfigLocked;

		public static bool IsLocalPlayerAdmin()
		{
			return ConfigSync != null && ConfigSync.IsAdmin;
		}

		private static bool IsMarketplaceLoaded()
		{
			try { return BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("MarketplaceAndServerNPCs"); }
			catch { return false; }
		}

		void Awake()
		{
			Localizer.Load();
			// The static flag means a second plugin instance still loads localization in its Awake
			// but skips all setup below.
			if (_bootstrapped) return;

			_bootstrapped = true;

			// Must run before any Cfg call, since config throws while ConfigSync is null.
			SetupServerSyncAndWatcher();
			MenuQuickJoin.Register(Config);
			
			CE_ExcludeAdminsFromMarketplaceLeaderboard = Cfg(
				"Compatibility",
				"MarketplaceLeaderboard",
				true,
				"If true, admins do not gain points and are removed from the Marketplace leaderboard.",
				synced: true
			);	
			
			SceneManager.sceneLoaded += OnSceneLoaded;

			StatusEffects_Registry.RegisterStatusEffects();
			Effect_Registry.RegisterEffects();
			Weapons_Registry.RegisterWeapons();
			Armor_Registry.RegisterArmor();
			SpecialArmor_Registry.RegisterSpecialArmor();
			Axe_Pickaxe_Registry.RegisterAxe_Pickaxe();
			Coins_Registry.RegisterCoins();
			Padlock_Registry.RegisterPadlock();
			ItemMissions_Registry.RegisterItemMissions();
			Runes_Registry.RegisterRunes();
			Gems_Registry.RegisterGems();
			Scrolls_Registry.RegisterScrolls();
			Lantern_Registry.RegisterLantern();
			PergaminhoMatricula_Registry.RegisterPergaminhoMatricula();
			Trinket_Registry.RegisterTrinket();
			RepairHammer_Registry.RegisterRepairHammer();
			RepairPotion_Registry.RegisterRepairPotion();
			Trophy_Registry.RegisterTrophy();
			Girls_Registry.RegisterGirls();
			Models_Registry.RegisterModels();
			Admin_Registry.RegisterAdmin();
			RecipeBackpack_Registry.RegisterRecipeBackpack();
			Bancadas_Registry.RegisterBancadas();
			LightCrystal_Registry.RegisterLightCrystal();
			MistTotem_Registry.RegisterTotemMist();

			VE_AudioMixerFix.Initialize(this);

			// ConfigBindsReady must be set before TryInitialConfigSave, which returns early while
			// it is false.
			ConfigBindsReady = true;
			CompleteConfigSetup();
			TryInitialConfigSave();
			
			_harmony.PatchAll();
			// The leaderboard patch is attempted only when that plugin appears in the chainloader,
			// so the soft dependency stays optional.
			if (IsMarketplaceLoaded()) MarketplaceLeaderboardPatch.TryPatch(_harmony);
		}
		
		private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
		{
			TryInitialConfigSave();
		}

		/// <summary>
		/// Saves the file once per process, and only on a server whose active scene is "main".
		/// Awake and every scene load call it, so it stays pending on clients and in the menu.
		/// </summary>
		private void TryInitialConfigSave()
		{
			if (_initialConfigSaved) return;
			if (!ConfigBindsReady)                   return;
			if (ZNet.instance == null)              return;
			if (!ZNet.instance.IsServer())          return;
			if (SceneManager.GetActiveScene().name != "main") return;

			_initialConfigSaved = true;
			Config.Save();
		}


		void OnDestroy()
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
			// Clearing this makes a running reload coroutine stop at its next check.
			_watcherReady = false;
			if (_configWatcher is not null)
			{
				try
				{
					_configWatcher.EnableRaisingEvents = false;
					_configWatcher.Dispose();
				}
				catch
				{
				}

				_configWatcher = null;
			}

			_reloadScheduled = false;
		}
		
		public void SetupServerSyncAndWatcher()
		{
			// Stays paused until CompleteConfigSetup, so each Bind during registration does not
			// write the file.
			_configSaveWasEnabled = Config.SaveOnConfigSet;
			Config.SaveOnConfigSet = false;

			// Because the minimum equals the current version, parsable versions must match
			// exactly. A 1.5.5 client on a 1.5.6 server is older than required. A 1.5.7 client
			// requires 1.5.7, which the server is older than, so both are dropped.
			ConfigSync = new ConfigSync(Info.Metadata.GUID)
			{
				DisplayName = Info.Metadata.Name,
				CurrentVersion = Info.Metadata.Version.ToString(),
				MinimumRequiredVersion = Info.Metadata.Version.ToString()
			};

			// Bound directly rather than through config, so its description gets no synced suffix.
			// It is hidden by Browsable. The nested attributes class is a different type from
			// ServerSync's, so AddConfigEntry still appends ServerSync's attributes to this entry.
			_serverConfigLocked = Config.Bind(
				"01 - General",
				"LockConfiguration",
				true,
				new ConfigDescription(
					"If true, the server locks synchronized configs.",
					null,
					[new ConfigurationManagerAttributes { Browsable = false }]));

			ConfigSync.AddLockingConfigEntry(_serverConfigLocked);
		}
		
		private bool _configSaveWasEnabled;

		internal void CompleteConfigSetup()
		{
			Config.SaveOnConfigSet = _configSaveWasEnabled;
			SetupConfigWatcher();
		}

		#region Config

		/// <summary>
		/// Appends the sync suffix to the description, binds the entry and registers it. Binding
		/// the same entry twice returns the same wrapper from AddConfigEntry, so the last call's
		/// synchronizedSetting wins.
		/// </summary>
		private ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description,
			bool synchronizedSetting = true)
		{
			ConfigDescription extendedDescription =
				new(
					description.Description +
					(synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"),
					description.AcceptableValues, description.Tags);
			ConfigEntry<T> configEntry = Config.Bind(group, name, value, extendedDescription);

			if (ConfigSync is null)
				throw new InvalidOperationException("ServerSync has not been initialized.");
			
			var syncedConfigEntry = ConfigSync.AddConfigEntry(configEntry);
			syncedConfigEntry.SynchronizedConfig = synchronizedSetting;

			return configEntry;
		}

		private ConfigEntry<T> config<T>(string group, string name, T value, string description,
			bool synchronizedSetting = true) =>
			config(group, name, value, new ConfigDescription(description), synchronizedSetting);

		protected ConfigEntry<T> Cfg<T>(string section, string key, T defaultValue, string description, bool synced = true) => config(section, key, defaultValue, description, synced);
		#endregion

		#region ConfigurationManager
		private class ConfigurationManagerAttributes
		{
			public bool? Browsable = false;
		}

		private FileSystemWatcher? _configWatcher;
		/// <summary>
		/// Stopwatch timestamp of the latest file event, compared against Stopwatch.Frequency to
		/// get seconds.
		/// </summary>
		private long _lastCfgWrite;
		private bool _reloadScheduled, _watcherReady;

		private void SetupConfigWatcher()
		{
			try
			{
				_watcherReady = false;
				_configWatcher?.Dispose();

				string? dir  = Path.GetDirectoryName(Config.ConfigFilePath);
				string  name = Path.GetFileName(Config.ConfigFilePath);

				// Watches only the config file itself. The synchronizing object hands events to
				// the Unity main thread, where StartCoroutine can be called.
				_configWatcher = new FileSystemWatcher(dir!, name)
				{
					IncludeSubdirectories = false,
					NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite,
					SynchronizingObject = ThreadingHelper.SynchronizingObject
				};

				_configWatcher.Changed += OnConfigFileChanged;
				_configWatcher.Created += OnConfigFileChanged;
				_configWatcher.Renamed += (sender, args) => OnConfigFileChanged(sender, args);
				_configWatcher.Error   += (_, args) => Logger.LogWarning($"Configuration watcher failed: {args.GetException()}");
				_watcherReady = true;
				_configWatcher.EnableRaisingEvents = true;
			}
			catch (Exception error)
			{
				_watcherReady = false;
				_configWatcher?.Dispose();
				_configWatcher = null;
				Logger.LogWarning($"Automatic configuration reload is unavailable: {error}");
			}
		}

		/// <summary>
		/// Every event restarts the quiet timer. The scheduled flag keeps a single reload coroutine
		/// running at a time.
		/// </summary>
		private void OnConfigFileChanged(object sender, FileSystemEventArgs args)
		{
			if (!_watcherReady) return;
			_lastCfgWrite = Stopwatch.GetTimestamp();
			if (_reloadScheduled) return;

			_reloadScheduled = true;
			StartCoroutine(ReloadConfigAfterQuietPeriod());
		}

		private IEnumerator ReloadConfigAfterQuietPeriod()
		{
			try
			{
				for (int attempt = 0; attempt < 3 && _watcherReady; attempt++)
				{
					// Waits until 0.75 s pass with no new event. With events at 0 s and 0.5 s, the
					// reload runs at about 1.25 s.
					while (_watcherReady && (Stopwatch.GetTimestamp() - _lastCfgWrite) / (double)Stopwatch.Frequency < 0.75)
						yield return null;

					if (!_watcherReady) yield break;
					// A connected client skips reloading. With no ZNet, as in the menu, the file
					// is still reloaded.
					if (ZNet.instance is not null && !ZNet.instance.IsServer()) yield break;

					bool saveOnSet = Config.SaveOnConfigSet;
					bool retry = false;
				
					try
					{
						// Saving is paused so values set by the reload are not written back to the
						// file.
						Config.SaveOnConfigSet = false;
						Config.Reload();

						Logger.LogInfo("Configuration reloaded.");
					}
					catch (IOException error)
					{
						// An IOException, such as the file still being written, gets another
						// attempt after a fresh 0.75 s wait, up to three attempts. Other errors
						// end the coroutine.
						retry = true;
						if (attempt == 2) Logger.LogWarning($"Configuration could not be read after 3 attempts: {error}");

					}
					catch (System.Exception error)
					{
						Logger.LogError($"Configuration reload failed: {error}");

					}
					finally
					{
						Config.SaveOnConfigSet = saveOnSet;
					}

					if (!retry) yield break;

					_lastCfgWrite = Stopwatch.GetTimestamp();
				}
			}
			finally
			{
				// Cleared even when the coroutine breaks early, so the next file event can
				// schedule a new reload.
				_reloadScheduled = false;
			}
		}
		#endregion
	}
}
