/*
 * Checks what loading the plug-in leaves behind: a config file at the BepInEx config path with the
 * expected sections and keys, and Harmony patches owned by the plug-in's id on every game method
 * its [HarmonyPatch] classes name. PatchTargets rebuilds that list of methods by reflection,
 * merging class and method attributes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using Xunit;

namespace Vikings_Extras.Tests;

public class LoadTests
{
	[Fact]
	public void LoadingWritesTheConfigFileAndPatchesTheGame()
	{
		var plugin = Game.Plugin;
		Assert.Equal(Path.Combine(BepInEx.Paths.ConfigPath, "caldebex.Vikings_Extras.cfg"), plugin.Config.ConfigFilePath);
		string cfg = File.ReadAllText(plugin.Config.ConfigFilePath);
		Assert.Contains("[01 - General]", cfg);
		Assert.Contains("LockConfiguration = true", cfg);
		// The exact text, newlines included, checks the section, type, default and value lines
		// BepInEx writes for this entry, in order.
		Assert.Contains("[Synced with Server]\n# Setting type: Boolean\n# Default value: true\nMarketplaceLeaderboard = true", cfg);
		foreach (string key in new[] { "Enabled", "ButtonText", "ButtonColor", "IP", "Port", "Password" })
			Assert.Contains($"\n{key} = ", cfg.Substring(cfg.IndexOf("[02 - Quick Join]")));

		var targets = PatchTargets().ToList();
		Assert.True(targets.Count > 20);
		foreach (var target in targets)
			Assert.Contains("caldebex.Vikings_Extras", Harmony.GetPatchInfo(target)?.Owners ?? new List<string>().AsReadOnly());
	}

	/// <summary>The game methods that the plug-in's [HarmonyPatch] classes name.</summary>
	private static IEnumerable<MethodBase> PatchTargets()
	{
		foreach (var type in typeof(Vikings_ExtrasPlugin).Assembly.GetTypes())
		{
			// Class attributes give shared parts such as the declaring type, and each method's
			// attributes add the rest; a class with no method naming a target yields one empty
			// HarmonyMethod, so the class info alone is used.
			var classInfo = HarmonyMethod.Merge(type.GetCustomAttributes<HarmonyPatch>().Select(a => a.info).ToList());
			var methodInfos = type.GetMethods(AccessTools.all)
				.Select(m => HarmonyMethod.Merge(m.GetCustomAttributes<HarmonyPatch>().Select(a => a.info).ToList()))
				.Where(i => i.methodName != null).DefaultIfEmpty(new HarmonyMethod());
			foreach (var info in methodInfos.Select(classInfo.Merge))
				if (info.declaringType != null && info.methodName != null)
					yield return AccessTools.Method(info.declaringType, info.methodName, info.argumentTypes);
		}
	}
}
