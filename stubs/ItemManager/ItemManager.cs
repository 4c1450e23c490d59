// Stand-in for the ItemManager library (not served anywhere): written from the plug-in's calls.
// Items and prefabs load from the plug-in's embedded asset bundle; when the game wakes, items go
// into ObjectDB and ZNetScene with their recipes, and their names and descriptions are translated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace ItemManager
{
	[Flags]
	public enum Configurability
	{
		Disabled = 0,
		Recipe = 1,
		Stats = 2,
		Drop = 4,
		Trader = 8,
		Full = Recipe | Drop | Stats | Trader
	}

	public enum CraftingTable
	{
		Disabled,
		Inventory,
		Workbench,
		Cauldron,
		MeadCauldron,
		Forge,
		ArtisanTable,
		StoneCutter,
		MageTable,
		BlackForge,
		Custom
	}

	public class RequiredResourceList
	{
		public readonly List<(string item, int amount, int quality, bool recover)> Requirements = new();

		public void Add(string itemName, int amount, int quality = 0) => Requirements.Add((itemName, amount, quality, true));

		/// <summary>A requirement whose resources are (or are not) given back when the item is deconstructed.</summary>
		public void Add(string itemName, int amount, bool recover) => Requirements.Add((itemName, amount, 0, recover));
	}

	public class CraftingStationList
	{
		public readonly List<(CraftingTable table, string? custom, int level)> Stations = new();

		public void Add(CraftingTable table, int level) => Stations.Add((table, null, level));

		public void Add(string customTable, int level) => Stations.Add((CraftingTable.Custom, customTable, level));
	}

	/// <summary>Text for one token, per language.</summary>
	public class LocalizeKey
	{
		private readonly string m_key;

		public LocalizeKey(string key) => m_key = key.TrimStart('$');

		public string Key => "$" + m_key;

		public LocalizeKey English(string text) => Translations.Add(m_key, "English", text, this);
		public LocalizeKey Portuguese_Brazilian(string text) => Translations.Add(m_key, "Portuguese_Brazilian", text, this);
	}

	/// <summary>Words added to the game's Localization whenever a language is selected: its own, English where it has none.</summary>
	internal static class Translations
	{
		private static readonly Dictionary<string, Dictionary<string, string>> s_words = new();

		static Translations()
		{
			Localization.OnLanguageChange += Apply;
		}

		internal static LocalizeKey Add(string key, string language, string text, LocalizeKey result)
		{
			if (!s_words.TryGetValue(language, out var words)) s_words[language] = words = new Dictionary<string, string>();
			words[key] = text;
			Apply();
			return result;
		}

		private static void Apply()
		{
			var localization = Localization.instance;
			foreach (string language in new[] { "English", localization.GetSelectedLanguage() })
				if (s_words.TryGetValue(language, out var words))
					foreach (var word in words) localization.AddWord(word.Key, word.Value);
		}
	}

	public static class PrefabManager
	{
		internal static readonly List<GameObject> s_prefabs = new();
		private static Harmony? s_harmony;

		/// <summary>The bundle by name if loaded, else from the calling plug-in's resource &lt;Assembly&gt;.&lt;folder&gt;.&lt;file&gt;.</summary>
		public static AssetBundle RegisterAssetBundle(string assetBundleFileName, string folderName = "assets") =>
			LoadBundle(assetBundleFileName, folderName, Assembly.GetCallingAssembly());

		internal static AssetBundle LoadBundle(string assetBundleFileName, string folderName, Assembly assembly)
		{
			var loaded = AssetBundle.GetAllLoadedAssetBundles().FirstOrDefault(b => b.name == assetBundleFileName);
			if (loaded != null) return loaded;
			string resource = $"{assembly.GetName().Name}.{folderName}.{assetBundleFileName}";
			using var stream = assembly.GetManifestResourceStream(resource)
			                   ?? throw new InvalidOperationException($"The asset bundle resource {resource} is missing.");
			return AssetBundle.LoadFromStream(stream)!;
		}

		/// <summary>A prefab from the bundle that goes into ZNetScene when the game wakes.</summary>
		public static GameObject RegisterPrefab(string assetBundleFileName, string prefabName, string folderName = "assets") =>
			RegisterPrefab(LoadBundle(assetBundleFileName, folderName, Assembly.GetCallingAssembly()).LoadAsset<GameObject>(prefabName)
			               ?? throw new InvalidOperationException($"The prefab {prefabName} is not in {assetBundleFileName}."));

		public static GameObject RegisterPrefab(GameObject prefab)
		{
			if (!s_prefabs.Contains(prefab)) s_prefabs.Add(prefab);
			Patch();
			return prefab;
		}

		internal static void Patch()
		{
			if (s_harmony != null) return;
			s_harmony = new Harmony("org.bepinex.helpers.ItemManager");
			s_harmony.Patch(AccessTools.Method(typeof(ZNetScene), nameof(ZNetScene.Awake)),
				postfix: new HarmonyMethod(typeof(PrefabManager), nameof(ZNetSceneAwake)) { priority = Priority.First });
			s_harmony.Patch(AccessTools.Method(typeof(ObjectDB), nameof(ObjectDB.Awake)),
				postfix: new HarmonyMethod(typeof(PrefabManager), nameof(ObjectDBAwake)) { priority = Priority.First });
			s_harmony.Patch(AccessTools.Method(typeof(ObjectDB), nameof(ObjectDB.CopyOtherDB)),
				postfix: new HarmonyMethod(typeof(PrefabManager), nameof(ObjectDBAwake)) { priority = Priority.First });
		}

		private static void ZNetSceneAwake(ZNetScene __instance)
		{
			foreach (var prefab in s_prefabs.Concat(Item.s_items.Select(i => i.Prefab)))
			{
				if (!__instance.m_prefabs.Contains(prefab)) __instance.m_prefabs.Add(prefab);
				__instance.m_namedPrefabs[prefab.name.GetStableHashCode()] = prefab;
			}
		}

		private static void ObjectDBAwake(ObjectDB __instance)
		{
			foreach (var item in Item.s_items)
				if (!__instance.m_items.Contains(item.Prefab)) __instance.m_items.Add(item.Prefab);
			__instance.UpdateRegisters();
			foreach (var item in Item.s_items) item.AddRecipes(__instance);
		}
	}

	public class Item
	{
		internal static readonly List<Item> s_items = new();
		private static readonly Dictionary<CraftingTable, string> VanillaStations = new()
		{
			[CraftingTable.Workbench] = "piece_workbench",
			[CraftingTable.Cauldron] = "piece_cauldron",
			[CraftingTable.MeadCauldron] = "piece_MeadCauldron",
			[CraftingTable.Forge] = "forge",
			[CraftingTable.ArtisanTable] = "piece_artisanstation",
			[CraftingTable.StoneCutter] = "piece_stonecutter",
			[CraftingTable.MageTable] = "piece_magetable",
			[CraftingTable.BlackForge] = "blackforge"
		};

		public readonly GameObject Prefab;
		public readonly RequiredResourceList RequiredItems = new();
		public readonly RequiredResourceList RequiredUpgradeItems = new();
		public readonly CraftingStationList Crafting = new();
		/// <summary>
		/// Nothing in this code reads this value, so no recipe, stat, drop or trader settings are
		/// bound to a config file, whereas ItemManager creates config entries for the parts these
		/// flags name.
		/// </summary>
		public Configurability Configurable = Configurability.Full;
		public readonly LocalizeKey Name;
		public readonly LocalizeKey Description;

		public Item(string assetBundleFileName, string prefabName, string folderName = "assets")
			: this(PrefabManager.LoadBundle(assetBundleFileName, folderName, Assembly.GetCallingAssembly()), prefabName) { }

		public Item(AssetBundle bundle, string prefabName)
		{
			Prefab = bundle.LoadAsset<GameObject>(prefabName)
			         ?? throw new InvalidOperationException($"The prefab {prefabName} is not in {bundle.name}.");
			var shared = (Prefab.GetComponent<ItemDrop>() ?? throw new InvalidOperationException($"{prefabName} has no ItemDrop.")).m_itemData.m_shared;
			if (!shared.m_name.StartsWith("$")) shared.m_name = "$item_" + prefabName.ToLowerInvariant();
			if (!shared.m_description.StartsWith("$")) shared.m_description = shared.m_name + "_description";
			// A tool's piece table lies on its own prefab.
			shared.m_buildPieces ??= Prefab.GetComponent<PieceTable>();
			Name = new LocalizeKey(shared.m_name);
			Description = new LocalizeKey(shared.m_description);
			s_items.Add(this);
			PrefabManager.Patch();
		}

		/// <summary>One recipe per station: the item's resources (amount, and per upgrade level).</summary>
		internal void AddRecipes(ObjectDB db)
		{
			for (int i = 0; i < Crafting.Stations.Count; i++)
			{
				var (table, custom, level) = Crafting.Stations[i];
				string recipeName = $"Recipe_{Prefab.name}" + (i > 0 ? "_" + i : "");
				db.m_recipes.RemoveAll(r => r && r.name == recipeName);
				var recipe = ScriptableObject.CreateInstance<Recipe>();
				recipe.name = recipeName;
				recipe.m_item = Prefab.GetComponent<ItemDrop>();
				recipe.m_amount = 1;
				recipe.m_minStationLevel = level;
				recipe.m_enabled = table != CraftingTable.Disabled;
				recipe.m_craftingStation = table is CraftingTable.Inventory or CraftingTable.Disabled ? null
					: FindStation(custom ?? VanillaStations[table]);
				recipe.m_resources = GetRequirements(db);
				db.m_recipes.Add(recipe);
			}
		}

		private Piece.Requirement[] GetRequirements(ObjectDB db)
		{
			var requirements = new Dictionary<string, Piece.Requirement>();
			foreach (var (name, amount, _, recover) in RequiredItems.Requirements)
				if (Requirement(db, requirements, name) is { } requirement) (requirement.m_amount, requirement.m_recover) = (amount, recover);
			foreach (var (name, amount, _, _) in RequiredUpgradeItems.Requirements)
				if (Requirement(db, requirements, name) is { } requirement) requirement.m_amountPerLevel = amount;
			return requirements.Values.ToArray();
		}

		private static Piece.Requirement? Requirement(ObjectDB db, Dictionary<string, Piece.Requirement> requirements, string name)
		{
			if (requirements.TryGetValue(name, out var existing)) return existing;
			var itemDrop = db.GetItemPrefab(name)?.GetComponent<ItemDrop>();
			if (itemDrop == null)
			{
				Debug.LogWarning($"The required item '{name}' does not exist.");
				return null;
			}

			return requirements[name] = new Piece.Requirement { m_resItem = itemDrop, m_amount = 0, m_amountPerLevel = 0, m_recover = true };
		}

		/// <summary>A station piece by prefab name: from ZNetScene, else among the loaded prefabs.</summary>
		internal static CraftingStation? FindStation(string prefabName)
		{
			var prefab = ZNetScene.instance?.GetPrefab(prefabName);
			if (prefab != null) return prefab.GetComponent<CraftingStation>();
			return Resources.FindObjectsOfTypeAll<CraftingStation>().FirstOrDefault(s => !s.gameObject.activeInHierarchy && s.gameObject.name == prefabName);
		}
	}
}
