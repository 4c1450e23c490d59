// Stand-in for BepInEx.Configuration: a .cfg file of [Section] and "Key = Value" lines, with
// entries bound to it, saving and reloading.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BepInEx.Configuration
{
	public sealed class ConfigDefinition : IEquatable<ConfigDefinition>
	{
		public ConfigDefinition(string section, string key)
		{
			Section = section;
			Key = key;
		}

		public string Section { get; }
		public string Key { get; }

		public bool Equals(ConfigDefinition? other) => other != null && other.Section == Section && other.Key == Key;
		public override bool Equals(object? obj) => Equals(obj as ConfigDefinition);
		public override int GetHashCode() => HashCode.Combine(Section, Key);
		public override string ToString() => Section + "." + Key;
	}

	public class ConfigDescription
	{
		public ConfigDescription(string description, AcceptableValueBase? acceptableValues = null, params object[] tags)
		{
			Description = description ?? "";
			AcceptableValues = acceptableValues;
			Tags = tags ?? Array.Empty<object>();
		}

		public string Description { get; }
		public AcceptableValueBase? AcceptableValues { get; }
		public object[] Tags { get; }

		public static ConfigDescription Empty { get; } = new("");
	}

	public abstract class AcceptableValueBase
	{
		protected AcceptableValueBase(Type valueType) => ValueType = valueType;

		public Type ValueType { get; }
		public abstract object Clamp(object value);
		public abstract bool IsValid(object value);
		public abstract string ToDescriptionString();
	}

	public abstract class ConfigEntryBase
	{
		protected ConfigEntryBase(ConfigFile configFile, ConfigDefinition definition, Type settingType, object defaultValue, ConfigDescription? description)
		{
			ConfigFile = configFile;
			Definition = definition;
			SettingType = settingType;
			DefaultValue = defaultValue;
			Description = description ?? ConfigDescription.Empty;
		}

		public ConfigFile ConfigFile { get; }
		public ConfigDefinition Definition { get; }
		public ConfigDescription Description { get; }
		public Type SettingType { get; }
		public object DefaultValue { get; }
		public abstract object BoxedValue { get; set; }

		public string GetSerializedValue() => TomlTypeConverter.ConvertToString(BoxedValue, SettingType);

		public void SetSerializedValue(string value)
		{
			try
			{
				BoxedValue = TomlTypeConverter.ConvertToValue(value, SettingType);
			}
			catch (Exception e)
			{
				Logging.Logger.CreateLogSource("BepInEx").LogWarning($"Config value of setting \"{Definition}\" could not be parsed and will be ignored. Reason: {e.Message}; Value: {value}");
			}
		}

		protected T ClampValue<T>(T value) =>
			Description.AcceptableValues != null && value != null ? (T)Description.AcceptableValues.Clamp(value) : value;
	}

	public sealed class ConfigEntry<T> : ConfigEntryBase
	{
		private T m_value;

		internal ConfigEntry(ConfigFile configFile, ConfigDefinition definition, T defaultValue, ConfigDescription? description)
			: base(configFile, definition, typeof(T), defaultValue!, description)
		{
			m_value = defaultValue;
		}

		public event EventHandler? SettingChanged;

		public T Value
		{
			get => m_value;
			set
			{
				value = ClampValue(value);
				if (Equals(m_value, value)) return;
				m_value = value;
				SettingChanged?.Invoke(this, EventArgs.Empty);
				if (ConfigFile.SaveOnConfigSet) ConfigFile.Save();
			}
		}

		public override object BoxedValue { get => m_value!; set => Value = (T)value; }
	}

	public class ConfigFile
	{
		private readonly Dictionary<ConfigDefinition, ConfigEntryBase> m_entries = new();
		private readonly Dictionary<ConfigDefinition, string> m_orphans = new();
		private readonly object m_ioLock = new();

		public ConfigFile(string configPath, bool saveOnInit)
		{
			ConfigFilePath = Path.GetFullPath(configPath);
			if (File.Exists(ConfigFilePath)) Reload();
			else if (saveOnInit) Save();
		}

		public string ConfigFilePath { get; }
		public bool SaveOnConfigSet { get; set; } = true;
		public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) =>
			Bind(section, key, defaultValue, new ConfigDescription(description));

		public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription? configDescription = null)
		{
			if (!TomlTypeConverter.CanConvert(typeof(T)))
				throw new ArgumentException($"Type {typeof(T)} is not supported by the config system.");
			var definition = new ConfigDefinition(section, key);
			lock (m_ioLock)
			{
				if (m_entries.TryGetValue(definition, out var existing)) return (ConfigEntry<T>)existing;
				var entry = new ConfigEntry<T>(this, definition, defaultValue, configDescription);
				m_entries[definition] = entry;
				if (m_orphans.Remove(definition, out string? serialized)) entry.SetSerializedValue(serialized);
				if (SaveOnConfigSet) Save();
				return entry;
			}
		}

		/// <summary>Reads the file again: each bound entry takes the value written there.</summary>
		public void Reload()
		{
			lock (m_ioLock)
			{
				m_orphans.Clear();
				string section = "";
				foreach (string raw in File.ReadAllLines(ConfigFilePath))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					if (line.StartsWith("[") && line.EndsWith("]"))
					{
						section = line.Substring(1, line.Length - 2).Trim();
						continue;
					}

					int eq = line.IndexOf('=');
					if (eq < 0) continue;
					var definition = new ConfigDefinition(section, line.Substring(0, eq).Trim());
					string value = line.Substring(eq + 1).Trim();
					if (m_entries.TryGetValue(definition, out var entry)) entry.SetSerializedValue(value);
					else m_orphans[definition] = value;
				}
			}

		}

		public void Save()
		{
			lock (m_ioLock)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath)!);
				var text = new StringBuilder();
				var all = m_entries.Values.Select(e => (e.Definition, (ConfigEntryBase?)e, e.GetSerializedValue()))
					.Concat(m_orphans.Select(o => (o.Key, (ConfigEntryBase?)null, o.Value)));
				foreach (var section in all.GroupBy(e => e.Item1.Section).OrderBy(g => g.Key, StringComparer.Ordinal))
				{
					text.Append('[').Append(section.Key).Append("]\n\n");
					foreach (var (definition, entry, value) in section.OrderBy(e => e.Item1.Key, StringComparer.Ordinal))
					{
						if (entry != null)
						{
							if (entry.Description.Description.Length > 0)
								text.Append("## ").Append(entry.Description.Description.Replace("\n", "\n## ")).Append('\n');
							text.Append("# Setting type: ").Append(entry.SettingType.Name).Append('\n');
							text.Append("# Default value: ").Append(TomlTypeConverter.ConvertToString(entry.DefaultValue, entry.SettingType)).Append('\n');
							if (entry.Description.AcceptableValues != null)
								text.Append(entry.Description.AcceptableValues.ToDescriptionString()).Append('\n');
						}

						text.Append(definition.Key).Append(" = ").Append(value).Append("\n\n");
					}
				}

				File.WriteAllText(ConfigFilePath, text.ToString());
			}
		}
	}

	public static class TomlTypeConverter
	{
		/// <summary>
		/// Only strings, enums, primitives and decimal pass here, so Bind throws for UnityEngine
		/// types such as Vector3, Color or Quaternion, which BepInEx's converter supports.
		/// </summary>
		public static bool CanConvert(Type type) =>
			type == typeof(string) || type.IsEnum || type.IsPrimitive || type == typeof(decimal);

		public static string ConvertToString(object value, Type valueType) =>
			valueType == typeof(bool) ? value.ToString()!.ToLowerInvariant()
			: value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture)
			: value?.ToString() ?? "";

		public static object ConvertToValue(string value, Type valueType)
		{
			if (valueType == typeof(string)) return value;
			if (valueType.IsEnum) return Enum.Parse(valueType, value, true);
			return TypeDescriptor.GetConverter(valueType).ConvertFromString(null, CultureInfo.InvariantCulture, value)!;
		}
	}
}
