// Stand-in for the PieceManager library (not served anywhere): written from the plug-in's calls.
// Build pieces load from the plug-in's embedded asset bundle; when the game wakes they go into
// ZNetScene and into their tools' piece tables with their costs, station and category.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using HarmonyLib;
using UnityEngine;

namespace PieceManager
{
	public enum CraftingTable
	{
		None,
		Inventory,
		Workbench,
		Cauldron,
		Forge,
		ArtisanTable,
		StoneCutter,
		MageTable,
		BlackForge
	}

	public class RequiredResourcesList
	{
		public readonly List<(string item, int amount, bool recover)> Requirements = new();

		public void Add(string item, int amount, bool recover) => Requirements.Add((item, amount, recover));
	}

	public class CraftingStationList
	{
		public CraftingTable Table { get; private set; } = CraftingTable.None;

		public void Set(CraftingTable table) => Table = table;
	}

	public class BuildingPieceCategory
	{
		public string Name { get; private set; } = "Misc";

		public void Set(string category) => Name = category;
	}

	public class PieceTool
	{
		public readonly List<string> Tools = new();

		public void Add(string tool) => Tools.Add(tool);
	}

	public class SpecialProperties
	{
		public bool AdminOnly;
		public bool NoConfig;
	}

	public class BuildPiece
	{
		internal static readonly List<BuildPiece> s_pieces = new();
		private static readonly Dictionary<string, Piece.PieceCategory> s_customCategories = new();
		private static Harmony? s_harmony;

		/// <summary>When false, no config entries are made for pieces.</summary>
		public static bool ConfigurationEnabled = true;

		public readonly GameObject Prefab;
		public readonly RequiredResourcesList RequiredItems = new();
		public readonly CraftingStationList Crafting = new();
		public readonly BuildingPieceCategory Category = new();
		public readonly PieceTool Tool = new();
		public readonly SpecialProperties SpecialProperties = new();
		private readonly Assembly m_owner;

		public BuildPiece(string assetBundleFileName, string prefabName, string folderName = "assets")
		{
			m_owner = Assembly.GetCallingAssembly();
			var bundle = ItemManager.PrefabManager.LoadBundle(assetBundleFileName, folderName, m_owner);
			Prefab = bundle.LoadAsset<GameObject>(prefabName)
			         ?? throw new InvalidOperationException($"The prefab {prefabName} is not in {assetBundleFileName}.");
			if (Prefab.GetComponent<Piece>() == null) throw new InvalidOperationException($"{prefabName} has no Piece.");
			s_pieces.Add(this);
			Patch();
		}

		private static void Patch()
		{
			if (s_harmony != null) return;
			s_harmony = new Harmony("org.bepinex.helpers.PieceManager");
			s_harmony.Patch(AccessTools.Method(typeof(ZNetScene), nameof(ZNetScene.Awake)),
				postfix: new HarmonyMethod(typeof(BuildPiece), nameof(ZNetSceneAwake)));
			s_harmony.Patch(AccessTools.Method(typeof(ObjectDB), nameof(ObjectDB.Awake)),
				postfix: new HarmonyMethod(typeof(BuildPiece), nameof(ObjectDBAwake)));
			s_harmony.Patch(AccessTools.Method(typeof(PieceTable), nameof(PieceTable.UpdateAvailable)),
				postfix: new HarmonyMethod(typeof(BuildPiece), nameof(HideAdminPieces)));
		}

		private static void ZNetSceneAwake(ZNetScene __instance)
		{
			foreach (var piece in s_pieces)
			{
				if (!__instance.m_prefabs.Contains(piece.Prefab)) __instance.m_prefabs.Add(piece.Prefab);
				__instance.m_namedPrefabs[piece.Prefab.name.GetStableHashCode()] = piece.Prefab;
			}

			MaterialReplacer.Apply();
		}

		/// <summary>Each piece gets its costs, station and category, and joins its tools' piece tables.</summary>
		private static void ObjectDBAwake(ObjectDB __instance)
		{
			foreach (var buildPiece in s_pieces)
			{
				var piece = buildPiece.Prefab.GetComponent<Piece>()!;
				piece.m_resources = buildPiece.RequiredItems.Requirements
					.Select(r => (r, drop: __instance.GetItemPrefab(r.item)?.GetComponent<ItemDrop>()))
					.Where(r => r.drop != null)
					.Select(r => new Piece.Requirement { m_resItem = r.drop, m_amount = r.r.amount, m_recover = r.r.recover })
					.ToArray();
				piece.m_craftingStation = StationPrefab(buildPiece.Crafting.Table) is { } station ? ItemManager.Item.FindStation(station) : null;
				piece.m_category = GetCategory(buildPiece.Category.Name);
				if (ConfigurationEnabled && !buildPiece.SpecialProperties.NoConfig) buildPiece.BindConfig();

				foreach (string tool in buildPiece.Tool.Tools.DefaultIfEmpty("Hammer"))
				{
					var toolPrefab = __instance.GetItemPrefab(tool);
					var shared = toolPrefab?.GetComponent<ItemDrop>()?.m_itemData.m_shared;
					if (shared == null) continue;
					var table = shared.m_buildPieces ??= toolPrefab!.GetComponent<PieceTable>();
					if (table == null) continue;
					if (!table.m_pieces.Contains(buildPiece.Prefab)) table.m_pieces.Add(buildPiece.Prefab);
					if (!table.m_categories.Contains(piece.m_category))
					{
						table.m_categories.Add(piece.m_category);
						table.m_categoryLabels.Add(buildPiece.Category.Name);
					}
				}
			}
		}

		private static string? StationPrefab(CraftingTable table) => table switch
		{
			CraftingTable.Workbench => "piece_workbench",
			CraftingTable.Cauldron => "piece_cauldron",
			CraftingTable.Forge => "forge",
			CraftingTable.ArtisanTable => "piece_artisanstation",
			CraftingTable.StoneCutter => "piece_stonecutter",
			CraftingTable.MageTable => "piece_magetable",
			CraftingTable.BlackForge => "blackforge",
			_ => null
		};

		/// <summary>The game's category of that name, else a new category after the game's own.</summary>
		private static Piece.PieceCategory GetCategory(string name)
		{
			if (Enum.TryParse(name, out Piece.PieceCategory category) && category < Piece.PieceCategory.Max) return category;
			if (!s_customCategories.TryGetValue(name, out category))
				s_customCategories[name] = category = Piece.PieceCategory.All + 1 + s_customCategories.Count;
			return category;
		}

		/// <summary>
		/// Entries are only bound here, so a changed value never reaches the piece. In
		/// PieceManager, editing these entries changes the piece's station and category.
		/// </summary>
		private void BindConfig()
		{
			var plugin = Chainloader.PluginInfos.Values.FirstOrDefault(p => p.Instance && p.Instance.GetType().Assembly == m_owner)?.Instance;
			if (plugin == null) return;
			plugin.Config.Bind(Prefab.name, "Crafting Station", Crafting.Table, "Crafting station where " + Prefab.name + " is available.");
			plugin.Config.Bind(Prefab.name, "Build Table Category", Category.Name, "Build category where " + Prefab.name + " is available.");
		}

		/// <summary>Admin-only pieces are offered only to an admin (or the host).</summary>
		private static void HideAdminPieces(PieceTable __instance)
		{
			if (ZNet.instance != null && ZNet.instance.LocalPlayerIsAdminOrHost()) return;
			var adminOnly = s_pieces.Where(p => p.SpecialProperties.AdminOnly).Select(p => p.Prefab.GetComponent<Piece>()).ToHashSet();
			__instance.m_availablePieces.RemoveAll(adminOnly.Contains);
		}
	}

	public static class MaterialReplacer
	{
		public enum ShaderType
		{
			PieceShader,
			VegetationShader,
			RockShader,
			RugShader,
			GrassShader,
			CustomCreature,
			UseUnityShader
		}

		private static readonly Dictionary<GameObject, ShaderType> s_registered = new();

		public static void RegisterGameObjectForShaderSwap(GameObject go, ShaderType type) => s_registered[go] = type;

		/// <summary>Once the game is up, each registered prefab's materials take the game's shader.</summary>
		internal static void Apply()
		{
			foreach (var (go, type) in s_registered)
			foreach (var renderer in go.GetComponentsInChildren<Renderer>(true))
			foreach (var material in renderer.sharedMaterials)
			{
				if (material == null || material.shader == null) continue;
				material.shader = Shader.Find(type switch
				{
					ShaderType.PieceShader => "Custom/Piece",
					ShaderType.VegetationShader => "Custom/Vegetation",
					ShaderType.RockShader => "Custom/StaticRock",
					ShaderType.RugShader => "Custom/Rug",
					ShaderType.GrassShader => "Custom/Grass",
					ShaderType.CustomCreature => "Custom/Creature",
					_ => material.shader.name
				});
			}
		}
	}
}
