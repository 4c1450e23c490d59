// Stand-in for BepInEx, the plug-in loader: plug-in attributes and base class, the chainloader
// that loads a plug-in type, paths, logging to the console, .cfg configuration files and the
// main-thread synchronizing object.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BepInPlugin : Attribute
	{
		public BepInPlugin(string GUID, string Name, string Version)
		{
			this.GUID = GUID;
			this.Name = Name;
			this.Version = System.Version.Parse(Version);
		}

		public string GUID { get; }
		public string Name { get; }
		public Version Version { get; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class BepInDependency : Attribute
	{
		[Flags]
		public enum DependencyFlags
		{
			HardDependency = 1,
			SoftDependency = 2
		}

		public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
		{
			this.DependencyGUID = DependencyGUID;
			this.Flags = Flags;
		}

		public string DependencyGUID { get; }
		public DependencyFlags Flags { get; }
	}

	public sealed class PluginInfo
	{
		public BepInPlugin Metadata { get; internal set; } = null!;
		public BaseUnityPlugin Instance { get; internal set; } = null!;
		public string Location { get; internal set; } = "";
	}

	public static class Paths
	{
		/// <summary>The folder of the plug-ins' .cfg files; the host sets it.</summary>
		public static string ConfigPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "BepInEx", "config");
	}

	public static class ThreadingHelper
	{
		/// <summary>Invokes on the main thread: the work runs on the next frame step.</summary>
		public static ISynchronizeInvoke SynchronizingObject => Host.MainThread;
	}

	public abstract class BaseUnityPlugin : MonoBehaviour
	{
		protected BaseUnityPlugin()
		{
			var metadata = GetType().GetCustomAttribute<BepInPlugin>()
			               ?? throw new InvalidOperationException($"{GetType()} has no BepInPlugin attribute.");
			if (!Bootstrap.Chainloader.PluginInfos.TryGetValue(metadata.GUID, out var info))
				info = new PluginInfo { Metadata = metadata };
			info.Instance = this;
			Info = info;
			Logger = Logging.Logger.CreateLogSource(metadata.Name);
			Config = new ConfigFile(Path.Combine(Paths.ConfigPath, metadata.GUID + ".cfg"), false);
		}

		public PluginInfo Info { get; }
		public ConfigFile Config { get; }
		protected ManualLogSource Logger { get; }
	}
}

namespace BepInEx.Bootstrap
{
	public static class Chainloader
	{
		private static GameObject? s_manager;

		public static Dictionary<string, PluginInfo> PluginInfos { get; } = new();

		/// <summary>
		/// Loads a plug-in type as the loader does: its BepInPlugin attribute becomes Info, its
		/// ConfigFile is &lt;config dir&gt;/&lt;GUID&gt;.cfg, it gets a Logger, then it is added to
		/// the manager object, which runs its Awake.
		/// </summary>
		public static T LoadPlugin<T>() where T : BaseUnityPlugin => (T)LoadPlugin(typeof(T));

		public static BaseUnityPlugin LoadPlugin(Type pluginType)
		{
			var metadata = pluginType.GetCustomAttribute<BepInPlugin>()
			               ?? throw new InvalidOperationException($"{pluginType} has no BepInPlugin attribute.");
			if (PluginInfos.TryGetValue(metadata.GUID, out var loaded) && loaded.Instance) return loaded.Instance;
			foreach (var dependency in pluginType.GetCustomAttributes<BepInDependency>())
				if (dependency.Flags.HasFlag(BepInDependency.DependencyFlags.HardDependency) && !PluginInfos.ContainsKey(dependency.DependencyGUID))
					throw new InvalidOperationException($"{metadata.Name} needs {dependency.DependencyGUID}, which is not loaded.");

			Directory.CreateDirectory(Paths.ConfigPath);
			var info = new PluginInfo { Metadata = metadata, Location = pluginType.Assembly.Location };
			PluginInfos[metadata.GUID] = info;
			if (!s_manager)
			{
				s_manager = new GameObject("BepInEx_Manager");
				UnityEngine.Object.DontDestroyOnLoad(s_manager);
			}

			s_manager!.AddComponent(pluginType);
			return info.Instance;
		}
	}
}

namespace BepInEx.Logging
{
	public enum LogLevel
	{
		Fatal = 1,
		Error = 2,
		Warning = 4,
		Message = 8,
		Info = 16,
		Debug = 32
	}

	public sealed class ManualLogSource
	{
		public ManualLogSource(string sourceName) => SourceName = sourceName;

		public string SourceName { get; }

		public void Log(LogLevel level, object data) => Logger.Write(level, SourceName, data);
		public void LogError(object data) => Log(LogLevel.Error, data);
		public void LogWarning(object data) => Log(LogLevel.Warning, data);
		public void LogInfo(object data) => Log(LogLevel.Info, data);
	}

	public static class Logger
	{
		/// <summary>Raised for every line logged, after it is written to the console.</summary>
		public static event Action<LogLevel, string, string>? LogWritten;

		public static ManualLogSource CreateLogSource(string sourceName) => new(sourceName);

		internal static void Write(LogLevel level, string source, object data)
		{
			string message = data?.ToString() ?? "";
			Console.WriteLine($"[{level,-7}:{source,10}] {message}");
			LogWritten?.Invoke(level, source, message);
		}
	}
}
