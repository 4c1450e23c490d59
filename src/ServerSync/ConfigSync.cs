using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using JetBrains.Annotations;
using UnityEngine;

namespace ServerSync
{
	[PublicAPI]
	internal abstract class OwnConfigEntryBase
	{
		public abstract ConfigEntryBase BaseConfig { get; }
		/// <summary>
		/// Entries are synchronised unless this is cleared.
		/// </summary>
		public bool SynchronizedConfig = true;
		public object? LocalBaseValue;
	}

	// ReSharper disable once ClassNeverInstantiated.Global
	// ReSharper disable once InconsistentNaming
	[PublicAPI]
	internal class SyncedConfigEntry<T> : OwnConfigEntryBase
	{
		public readonly ConfigEntry<T> SourceConfig;

		public SyncedConfigEntry(ConfigEntry<T> sourceConfig) => SourceConfig = sourceConfig;

		public override ConfigEntryBase BaseConfig => SourceConfig;

		// ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
		public T Value
		{
			get => SourceConfig.Value;
			set => SourceConfig.Value = value;
		}

		/// <summary>
		/// While LocalBaseValue holds a value, the live value stays the same and only the stored
		/// local value changes.
		/// </summary>
		public void AssignLocalValue(T value)
		{
			if (LocalBaseValue == null)
				Value = value;
			else
				LocalBaseValue = value;
		}
	}

	internal class ConfigurationManagerAttributes
	{
		[UsedImplicitly] public bool? ReadOnly = false;
	}

	/// <summary>
	/// Sends the server's synchronized entries to each client that connects, with whether that
	/// client is an admin. A client keeps its own values aside while connected and gets them back
	/// when it disconnects. With the locking entry on, a non-admin client's synchronized entries are
	/// read-only. A client older than MinimumRequiredVersion, or one that requires a newer server, is dropped.
	/// </summary>
	[PublicAPI]
	internal class ConfigSync
	{
		private static readonly List<ConfigSync> Instances = new();
		private static readonly AccessTools.FieldRef<ConfigDescription, object[]> DescriptionTags =
			AccessTools.FieldRefAccess<ConfigDescription, object[]>("<Tags>k__BackingField");

		public readonly string Name;
		public string? DisplayName;
		public string? CurrentVersion;
		public string? MinimumRequiredVersion;

		public bool IsAdmin { get; private set; }
		public bool IsSourceOfTruth { get; private set; } = true;
		public bool IsLocked => LockOn && !IsSourceOfTruth && !IsAdmin;

		/// <summary>The locking entry's value: on a client, the server's.</summary>
		private bool LockOn => _lockingEntry != null && Convert.ToBoolean(!IsSourceOfTruth && _serverValues.TryGetValue(_lockingEntry, out string? server)
			? server
			: _lockingEntry.BaseConfig.BoxedValue);

		/// <summary>The session this instance syncs in; ZNet.instance when unset.</summary>
		internal ZNet? Network;

		private readonly List<OwnConfigEntryBase> _entries = new();
		private OwnConfigEntryBase? _lockingEntry;
		private ZRpc? _serverRpc;
		private bool _applying;
		private readonly Dictionary<OwnConfigEntryBase, string> _serverValues = new();

		public ConfigSync(string name)
		{
			Name = name;
			Instances.Add(this);
		}

		private static IEnumerable<ConfigSync> InstancesOf(ZNet znet) => Instances.Where(s => (s.Network ?? ZNet.instance) == znet);

		[HarmonyPatch(typeof(ZNet), nameof(ZNet.OnNewConnection))]
		private static class RegisterRpcPatch
		{
			[UsedImplicitly]
			private static void Postfix(ZNet __instance, ZNetPeer peer)
			{
				foreach (var sync in InstancesOf(__instance)) sync.OnNewConnection(__instance, peer);
			}
		}

		/// <summary>The game shuts its ZNet down when a session ends, a client leaving its server among them.</summary>
		[HarmonyPatch(typeof(ZNet), nameof(ZNet.Shutdown))]
		private static class ResetOnShutdownPatch
		{
			[UsedImplicitly]
			private static void Postfix(ZNet __instance)
			{
				foreach (var sync in InstancesOf(__instance)) sync.OnDisconnected();
			}
		}

		private string ConfigRpc => Name + " ConfigSync";
		private string VersionRpc => Name + " VersionCheck";
		private string ChangeRpc => Name + " ConfigChange";

		public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry)
		{
			if (_entries.FirstOrDefault(e => e.BaseConfig == configEntry) is SyncedConfigEntry<T> existing) return existing;
			var synced = new SyncedConfigEntry<T>(configEntry);
			var tags = configEntry.Description.Tags ?? Array.Empty<object>();
			if (!tags.OfType<ConfigurationManagerAttributes>().Any())
				DescriptionTags(configEntry.Description) = tags.Append(new ConfigurationManagerAttributes()).ToArray();
			configEntry.SettingChanged += (_, _) => OnLocalChange(synced);
			_entries.Add(synced);
			return synced;
		}

		public SyncedConfigEntry<T> AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig) where T : IConvertible
		{
			var synced = AddConfigEntry(lockingConfig);
			_lockingEntry = synced;
			return synced;
		}

		private void OnNewConnection(ZNet znet, ZNetPeer peer)
		{
			if (znet.IsServer())
			{
				peer.m_rpc.Register<ZPackage>(VersionRpc, (rpc, pkg) => OnClientVersion(znet, peer, pkg));
				peer.m_rpc.Register<ZPackage>(ChangeRpc, (rpc, pkg) => OnClientChange(znet, peer, pkg));
				return;
			}

			_serverRpc = peer.m_rpc;
			peer.m_rpc.Register<ZPackage>(ConfigRpc, (rpc, pkg) => OnServerConfig(pkg));
			var version = new ZPackage();
			version.Write(CurrentVersion ?? "");
			version.Write(MinimumRequiredVersion ?? "");
			peer.m_rpc.Invoke(VersionRpc, version);
		}

		private void OnClientVersion(ZNet znet, ZNetPeer peer, ZPackage pkg)
		{
			string clientVersion = pkg.ReadString();
			string clientMinimum = pkg.ReadString();
			string? refusal = IsOlder(clientVersion, MinimumRequiredVersion)
				? $"{DisplayName ?? Name} {clientVersion} is older than the required version {MinimumRequiredVersion}"
				: IsOlder(CurrentVersion ?? "", clientMinimum) ? $"it requires {DisplayName ?? Name} {clientMinimum}, newer than the server's {CurrentVersion}" : null;
			if (refusal != null)
			{
				BepInEx.Logging.Logger.CreateLogSource("ServerSync").LogWarning($"Disconnecting {peer.m_socket.GetHostName()}: {refusal}.");
				znet.Disconnect(peer);
				return;
			}

			peer.m_rpc.Invoke(ConfigRpc, Package(IsAdminPeer(znet, peer)));
		}

		private static bool IsAdminPeer(ZNet znet, ZNetPeer peer) => znet.ListContainsId(znet.m_adminList, peer.m_socket.GetHostName());

		private static bool IsOlder(string version, string? minimum)
		{
			if (string.IsNullOrEmpty(minimum)) return false;
			if (Version.TryParse(version, out var v) && Version.TryParse(minimum, out var min)) return v < min;
			return string.CompareOrdinal(version, minimum) < 0;
		}

		private ZPackage Package(bool isAdmin)
		{
			var pkg = new ZPackage();
			pkg.Write(isAdmin);
			var synced = _entries.Where(e => e.SynchronizedConfig).ToList();
			pkg.Write(synced.Count);
			foreach (var entry in synced) WriteEntry(pkg, entry);
			return pkg;
		}

		private static void WriteEntry(ZPackage pkg, OwnConfigEntryBase entry)
		{
			pkg.Write(entry.BaseConfig.Definition.Section);
			pkg.Write(entry.BaseConfig.Definition.Key);
			pkg.Write(entry.BaseConfig.GetSerializedValue());
		}

		/// <summary>Reads one entry's section, key and value: the synchronized entry it names, if any.</summary>
		private OwnConfigEntryBase? ReadEntry(ZPackage pkg, out string value)
		{
			var definition = new ConfigDefinition(pkg.ReadString(), pkg.ReadString());
			value = pkg.ReadString();
			return _entries.FirstOrDefault(e => e.SynchronizedConfig && e.BaseConfig.Definition.Equals(definition));
		}

		private void OnServerConfig(ZPackage pkg)
		{
			IsSourceOfTruth = false;
			IsAdmin = pkg.ReadBool();
			int count = pkg.ReadInt();
			Apply(() =>
			{
				for (int i = 0; i < count; i++)
				{
					var entry = ReadEntry(pkg, out string value);
					if (entry == null) continue;
					entry.LocalBaseValue ??= entry.BaseConfig.BoxedValue;
					_serverValues[entry] = value;
					entry.BaseConfig.SetSerializedValue(value);
				}
			});

			UpdateReadOnly();
		}

		/// <summary>Back to the client's own values; a client that held the server's saves them to its files once.</summary>
		private void OnDisconnected()
		{
			bool heldServerValues = !IsSourceOfTruth;
			_serverRpc = null;
			IsSourceOfTruth = true;
			IsAdmin = false;
			_serverValues.Clear();
			Apply(() =>
			{
				foreach (var entry in _entries.Where(e => e.LocalBaseValue != null))
				{
					entry.BaseConfig.BoxedValue = entry.LocalBaseValue!;
					entry.LocalBaseValue = null;
				}
			});

			if (heldServerValues)
				foreach (var file in Files.Where(f => f.SaveOnConfigSet)) file.Save();
			UpdateReadOnly();
		}

		private void UpdateReadOnly()
		{
			foreach (var entry in _entries.Where(e => e.SynchronizedConfig))
			foreach (var attributes in entry.BaseConfig.Description.Tags.OfType<ConfigurationManagerAttributes>())
				attributes.ReadOnly = IsLocked;
		}

		/// <summary>
		/// A change made here. On a locked client the live value goes back to the server's and the
		/// change is kept as the local value; on another client it is sent to the server; on the
		/// server it is sent to every client.
		/// </summary>
		private void OnLocalChange<T>(SyncedConfigEntry<T> entry)
		{
			if (_applying || !entry.SynchronizedConfig) return;
			if (!IsSourceOfTruth)
			{
				if (!IsLocked)
				{
					var change = new ZPackage();
					WriteEntry(change, entry);
					_serverRpc?.Invoke(ChangeRpc, change);
					return;
				}

				if (!_serverValues.TryGetValue(entry, out string? serverValue)) return;
				T local = entry.Value;
				Apply(() => entry.BaseConfig.SetSerializedValue(serverValue));
				entry.AssignLocalValue(local);
				return;
			}

			var znet = Network ?? ZNet.instance;
			if (znet == null || !znet.IsServer()) return;
			foreach (var peer in znet.GetPeers().Where(p => !p.m_server))
				peer.m_rpc.Invoke(ConfigRpc, Package(IsAdminPeer(znet, peer)));
		}

		/// <summary>A client's change: taken from an admin, or from anyone while the configuration is unlocked.</summary>
		private void OnClientChange(ZNet znet, ZNetPeer peer, ZPackage pkg)
		{
			var entry = ReadEntry(pkg, out string value);
			if (LockOn && !IsAdminPeer(znet, peer)) return;
			entry?.BaseConfig.SetSerializedValue(value);
		}

		private IEnumerable<ConfigFile> Files => _entries.Select(e => e.BaseConfig.ConfigFile).Distinct();

		/// <summary>Runs a change that is not the user's: it is neither handled as a local change nor saved to the file.</summary>
		private void Apply(Action action)
		{
			_applying = true;
			var saving = Files.ToDictionary(f => f, f => f.SaveOnConfigSet);
			foreach (var file in saving.Keys) file.SaveOnConfigSet = false;
			try
			{
				action();
			}
			finally
			{
				_applying = false;
				foreach (var file in saving) file.Key.SaveOnConfigSet = file.Value;
			}
		}
	}
}
