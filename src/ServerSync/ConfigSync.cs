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
}
