/*
 * Adds extra item drops to creature prefabs from a fixed table of rules, once the network scene
 * has woken. The Harmony postfix on ZNetScene.Awake calls TryApplyAll. TryApplyAll checks each
 * rule and looks up the creature prefab in ZNetScene and the item prefab in ObjectDB. It then
 * either overwrites a matching drop entry on the creature's CharacterDrop or appends a new one,
 * with ApplyDrop normalising the values in both cases. Two static sets carry state between calls:
 * one records which creature and item pairs are done, the other which missing prefabs have already
 * been warned about.
 */
#nullable enable
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vikings_Extras;

namespace Vikings_Extras;

internal static class MobExtraDrops_Patches
{
	/// <summary>
	/// One configured drop; each field is copied or normalised onto a CharacterDrop.Drop by
	/// ApplyDrop.
	/// </summary>
	private sealed class DropRule
	{
		/// <summary>
		/// Looked up with ZNetScene.GetPrefab; a blank value makes the rule invalid.
		/// </summary>
		public string MobPrefabName = "";
		/// <summary>
		/// Looked up with ObjectDB.GetItemPrefab and also matched against existing drop prefab
		/// names; a blank value makes the rule invalid.
		/// </summary>
		public string ItemPrefabName = "";
		/// <summary>
		/// Raised to at least 1 when applied.
		/// </summary>
		public int AmountMin = 1;
		/// <summary>
		/// Inclusive as written here; ApplyDrop stores one more than this, after raising it to at
		/// least AmountMin.
		/// </summary>
		public int AmountMax = 1;
		/// <summary>
		/// Clamped to 0..1 when applied, so 1.5 becomes 1 and -0.2 becomes 0.
		/// </summary>
		public float Chance = 0.1f;
		public bool OnePerPlayer = false;
		/// <summary>
		/// Copied to the drop's m_levelMultiplier field.
		/// </summary>
		public bool ScaleByLevel = false;
		public bool DontScale = true;
		/// <summary>
		/// A disabled rule is skipped on every call and never recorded as applied.
		/// </summary>
		public bool Enabled = true;
	}

	/// <summary>
	/// Runs TryApplyAll after each ZNetScene.Awake, when both prefab registries it reads can exist.
	/// </summary>
	[HarmonyPatch(typeof(ZNetScene), "Awake")]
	private static class ZNetScene_Awake_Patch
	{
		private static void Postfix() => MobExtraDrops_Patches.TryApplyAll();
	}

	/// <summary>
	/// Rules are processed in list order. A creature can appear in several rules with different
	/// items, such as Eikthyr with RD_escudoragnar and RD_soul_monster, and each becomes its own
	/// drop entry. If two rules share the same creature and item pair, only the first is used,
	/// because the pair is marked as applied.
	/// </summary>
	private static readonly List<DropRule> Rules = new()
	{
		new DropRule
		{
			MobPrefabName = "Eikthyr",
			ItemPrefabName = "RD_escudoragnar",
			AmountMin = 1,
			AmountMax = 1,
			Chance = 0.1f,
			OnePerPlayer = false,
			ScaleByLevel = false,
			DontScale = true,
			Enabled = true
		},
		new DropRule
		{
			MobPrefabName = "gd_king",
			ItemPrefabName = "RD_EspadaRagnar",
			AmountMin = 1,
			AmountMax = 1,
			Chance = 0.1f,
			OnePerPlayer = false,
			ScaleByLevel = false,
			DontScale = true,
			Enabled = true
		},
		new DropRule
		{
			MobPrefabName = "Wraith",
			ItemPrefabName = "RD_MoedaAntiga",
			AmountMin = 1,
			AmountMax = 1,
			Chance = 0.1f,
			OnePerPlayer = false,
			ScaleByLevel = false,
			DontScale = true,
			Enabled = true
		},
		new DropRule
		{
			MobPrefabName = "Bonemass",
			ItemPrefabName = "RD_FrascoPequeno",
			AmountMin = 1,
			AmountMax = 1,
			Chance = 0.1f,
			OnePerPlayer = false,
			ScaleByLevel = false,
			DontScale = true,
			Enabled = true
		},
		new DropRule
		{
			MobPrefabName = "StoneGolem",
			ItemPrefabName = "RD_FrascoSimples",
			AmountMin = 1,
			AmountMax = 1,
			Chance = 0.1f,
			OnePerPlayer = false,
			ScaleByLevel = false,
			DontScale = true,
			Enabled = true
		},
		new DropRule
		{
			MobPrefabName = "Dragon",
			ItemPrefabName = "RD_LivroAlquimia",
			AmountMin = 1,
			AmountMax = 1,
			Chance = 0.1f,
			OnePerPlayer = false,
			ScaleByLevel = false,
			DontScale = true,
			Enabled = true
		},
		new DropRule
		{
			MobPrefabName = "GoblinShaman",
			ItemPrefabName = "RD_Pergaminho",
			AmountMin = 1,
			AmountMax = 1,
			Chance = 0.1f,
			OnePerPlayer = false,
			ScaleByLevel = false,
			DontScale = true,
			Enabled = true
		},
		new DropRule
		{
			MobPrefabName = "GoblinKing",
			ItemPrefabName = "RD_SacoMoedas",
			AmountMin = 1,
			AmountMax = 1,
			Chance = 0.1f,
			OnePerPlayer = false,
			ScaleByLevel = false,
			DontScale = true,
			Enabled = true
		},
		// Souls
		new DropRule { MobPrefabName = "Eikthyr", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "gd_king", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Bonemass", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Dragon", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "GoblinKing", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "SeekerQueen", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Fader", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Abomination", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Asksvin", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Blob", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "BlobElite", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "BlobLava", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "BlobTar", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "BonemawSerpent", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Deathsquito", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Fenring", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "StoneGolem", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Fenring_Cultist", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Fenring_Cultist_Hildir", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Fenring_Cultist_Hildir_nochest", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Ghost", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Gjall", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "GoblinArcher", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "GoblinBrute", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "GoblinShaman", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Troll", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Wolf", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Wraith", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_fox", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_rabbit", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_Bee", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_minotaur", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_Genganger", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_crocodile", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_Wendigo", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_lizardwarrior", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_Werewolf", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_graywolf", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_lion", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_Smadrek", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_white_shark", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_turtle", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_Goblin_Treasure", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_Goblin_Treasure_red", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "RDB_Goblin_Treasure_blue", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Greydwarf", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Greydwarf_Elite", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Greydwarf_Shaman", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Greyling", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Draugr", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Draugr_Elite", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		new DropRule { MobPrefabName = "Draugr_Ranged", AmountMin = 1, AmountMax = 1, Chance = 0.05f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "RD_soul_monster" },
		// Materials
		new DropRule { MobPrefabName = "Goblin", AmountMin = 1, AmountMax = 2, Chance = 0.15f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "JuteBlue" },
		new DropRule { MobPrefabName = "Lox", AmountMin = 3, AmountMax = 5, Chance = 1f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "LoxPelt" },
		// Trophies
		new DropRule { MobPrefabName = "StoneGolem", AmountMin = 1, AmountMax = 1, Chance = 0.25f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "TrophySGolem" },
		new DropRule { MobPrefabName = "Fenring_Cultist", AmountMin = 1, AmountMax = 1, Chance = 0.25f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "TrophyCultist" },
		new DropRule { MobPrefabName = "Skeleton_Poison", AmountMin = 1, AmountMax = 1, Chance = 0.5f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "TrophySkeletonPoison" },
		new DropRule { MobPrefabName = "Bjorn", AmountMin = 1, AmountMax = 1, Chance = 0.5f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "TrophyBjorn" },
		new DropRule { MobPrefabName = "Ghost", AmountMin = 1, AmountMax = 1, Chance = 0.5f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "TrophyGhost" },
		new DropRule { MobPrefabName = "Unbjorn", AmountMin = 1, AmountMax = 1, Chance = 0.5f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "TrophyBjornUndead" },
		// Ancient seed
		new DropRule { MobPrefabName = "Greydwarf_Elite", AmountMin = 1, AmountMax = 1, Chance = 0.5f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "AncientSeed" },
		new DropRule { MobPrefabName = "Greydwarf_Shaman", AmountMin = 1, AmountMax = 1, Chance = 0.4f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "AncientSeed" },
		new DropRule { MobPrefabName = "Greydwarf", AmountMin = 1, AmountMax = 1, Chance = 0.15f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "AncientSeed" },
		// Ectoplasm
		new DropRule { MobPrefabName = "RDB_Genganger", AmountMin = 1, AmountMax = 1, Chance = 0.5f, OnePerPlayer = false, ScaleByLevel = false, DontScale = true, Enabled = true, ItemPrefabName = "Ectoplasm" },
	};

	/// <summary>
	/// Holds "mob|item" keys of rules already written to a prefab, so a pair is applied at most
	/// once for as long as this static set lives.
	/// </summary>
	private static readonly HashSet<string> AppliedRules = [];
	/// <summary>
	/// Holds "kind|name" keys so each missing prefab is logged only once, even though the rule is
	/// retried on later calls.
	/// </summary>
	private static readonly HashSet<string> WarnedMissing = [];

	/// <summary>
	/// Applies every valid, not yet applied rule to its creature's CharacterDrop. Rules that fail a
	/// lookup are left unmarked, so a later call, for example from the next ZNetScene.Awake, tries
	/// them again.
	/// </summary>
	internal static void TryApplyAll()
	{
		// Item prefabs come from ObjectDB and creature prefabs from ZNetScene, so nothing can be
		// applied until both instances exist; returning early marks no rule as applied.
		if (ObjectDB.instance == null) return;
		if (ZNetScene.instance == null) return;

		for (int i = 0; i < Rules.Count; i++)
		{
			var rule = Rules[i];
			// Invalid rules are skipped silently, with no warning and no key recorded.
			if (!IsRuleValid(rule)) continue;

			// The key pairs the creature and item names, so "Lox" with "LoxPelt" gives
			// "Lox|LoxPelt".
			string key = $"{rule.MobPrefabName}|{rule.ItemPrefabName}";
			if (AppliedRules.Contains(key)) continue;

			// A null result means the creature prefab is not registered in this scene.
			GameObject mobPrefab = ZNetScene.instance.GetPrefab(rule.MobPrefabName);
			if (mobPrefab == null)
			{
				// Warned once per name, but not marked as applied, so the lookup is repeated on
				// every call.
				WarnMissingOnce("mob", rule.MobPrefabName);
				continue;
			}

			// A creature prefab without a CharacterDrop component cannot carry drops; it is
			// skipped without a warning and retried on later calls.
			CharacterDrop characterDrop = mobPrefab.GetComponent<CharacterDrop>();
			if (characterDrop == null) continue;

			// A null result means no item prefab is registered under this name.
			GameObject itemPrefab = ObjectDB.instance.GetItemPrefab(rule.ItemPrefabName);
			if (itemPrefab == null)
			{
				WarnMissingOnce("item", rule.ItemPrefabName);
				continue;
			}

			// A prefab without an ItemDrop component is skipped silently and left unmarked.
			if (itemPrefab.GetComponent<ItemDrop>() == null) continue;

			// Matching uses the item prefab's object name, so if the creature already drops this
			// item, that entry is overwritten instead of a second one being added.
			var existing = FindDrop(characterDrop, itemPrefab.name);
			if (existing != null) ApplyDrop(existing, rule);
			else characterDrop.m_drops.Add(CreateDrop(itemPrefab, rule));

			// The key is recorded only after the drop list has been changed, so every skip above
			// leaves the rule eligible on the next call.
			AppliedRules.Add(key);
		}
	}

	/// <summary>
	/// Logs a missing creature or item prefab through VELog, at most once per kind and name.
	/// </summary>
	private static void WarnMissingOnce(string kind, string prefabName)
	{
		string key = $"{kind}|{prefabName}";
		// HashSet.Add returns false when the key is already present, which suppresses repeat
		// warnings.
		if (!WarnedMissing.Add(key)) return;

		VELog.Warning($"[MobExtraDrops_Patches] {kind} prefab not found: {prefabName}");
	}

	/// <summary>
	/// A rule passes only if it is enabled and both prefab names contain a non-whitespace
	/// character; null, empty or all-space names fail.
	/// </summary>
	private static bool IsRuleValid(DropRule rule)
	{
		if (!rule.Enabled) return false;
		if (string.IsNullOrWhiteSpace(rule.MobPrefabName)) return false;
		if (string.IsNullOrWhiteSpace(rule.ItemPrefabName)) return false;
		return true;
	}

	/// <summary>
	/// Builds a new drop entry for the given item prefab with the rule's normalised values.
	/// </summary>
	private static CharacterDrop.Drop CreateDrop(GameObject itemPrefab, DropRule rule)
	{
		var drop = new CharacterDrop.Drop
		{
			m_prefab = itemPrefab
		};

		// Reuses ApplyDrop so new entries and overwritten existing entries get exactly the same
		// clamping.
		ApplyDrop(drop, rule);
		return drop;
	}

	/// <summary>
	/// Copies a rule onto a drop entry, replacing all six of the fields it sets.
	/// </summary>
	private static void ApplyDrop(CharacterDrop.Drop drop, DropRule rule)
	{
		// Values below 1 become 1, so AmountMin 0 is stored as 1.
		drop.m_amountMin = Mathf.Max(1, rule.AmountMin);
		// The maximum is first raised to the stored minimum, then increased by one. Lox with 3..5
		// becomes m_amountMin 3 and m_amountMax 6, and a rule of 1..1 becomes 1 and 2. A rule of
		// 4..2 becomes 4 and 5.
		drop.m_amountMax = Mathf.Max(drop.m_amountMin, rule.AmountMax) + 1;
		// Mathf.Clamp01 limits the chance to 0..1, so 0.15 stays 0.15.
		drop.m_chance = Mathf.Clamp01(rule.Chance);
		drop.m_onePerPlayer = rule.OnePerPlayer;
		// The rule's ScaleByLevel flag is the value stored in m_levelMultiplier.
		drop.m_levelMultiplier = rule.ScaleByLevel;
		drop.m_dontScale = rule.DontScale;
	}

	/// <summary>
	/// Returns the first drop entry whose prefab name equals the given name, or null if there is
	/// none.
	/// </summary>
	private static CharacterDrop.Drop? FindDrop(CharacterDrop characterDrop, string itemPrefabName)
	{
		// A null or empty drop list has no entry to match.
		if (characterDrop.m_drops == null || characterDrop.m_drops.Count == 0) return null;

		for (int i = 0; i < characterDrop.m_drops.Count; i++)
		{
			var drop = characterDrop.m_drops[i];
			// Null entries and entries without a prefab are passed over instead of being
			// dereferenced.
			if (drop == null) continue;
			if (drop.m_prefab == null) continue;
			// The comparison is an exact, case-sensitive string match on the prefab object's name.
			if (drop.m_prefab.name != itemPrefabName) continue;

			// Later entries for the same item are ignored, so only the first match is updated.
			return drop;
		}

		return null;
	}
}
