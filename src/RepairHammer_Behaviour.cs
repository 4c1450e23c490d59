#nullable enable
using HarmonyLib;
using System.Collections.Generic;
using UnityEngine;

namespace Vikings_Extras;

/// <summary>
/// RD_repair_hammer behaviour:
/// - Its piece table can be limited to repair pieces only.
/// - The build / upgrade HUD input is blocked while it is equipped.
/// </summary>
internal static class RepairHammer_Behaviour
{
	internal const string RepairHammerPrefabName = "RD_repair_hammer";

	/// <summary>
	/// Limit the piece table to the hammer's repair entries only.
	/// </summary>
	internal static void EnsureRepairOnlyPieceTable(ObjectDB objectDB)
	{
		if (objectDB == null)
		{
			return;
		}

		var hammerPrefab = objectDB.GetItemPrefab(RepairHammerPrefabName);
		if (hammerPrefab == null)
		{
			return;
		}

		var itemDrop = hammerPrefab.GetComponent<ItemDrop>();
		if (itemDrop == null || itemDrop.m_itemData == null || itemDrop.m_itemData.m_shared == null)
		{
			return;
		}

		var shared = itemDrop.m_itemData.m_shared;
		var table = shared.m_buildPieces;
		if (table == null || table.m_pieces == null)
		{
			return;
		}

		var repairOnly = new List<GameObject>();
		foreach (var pieceGo in table.m_pieces)
		{
			if (pieceGo == null) continue;

			var piece = pieceGo.GetComponent<Piece>();
			if (piece != null && piece.m_repairPiece)
			{
				repairOnly.Add(pieceGo);
			}
		}

		// When no repair piece is found, the table is left as it is rather than emptied.
		if (repairOnly.Count == 0)
		{
			return;
		}

		table.m_pieces = repairOnly;
		// Removal through this table is turned off for both pieces and feasts.
		table.m_canRemovePieces = false;
		table.m_canRemoveFeasts = false;
	}

	internal static bool IsRepairHammerEquipped(Player player)
	{
		if (player == null)
		{
			return false;
		}

		var item = player.GetRightItem();
		if (item == null || item.m_dropPrefab == null)
		{
			return false;
		}

		// Comparison uses the prefab name, with any clone suffix removed, rather than the instance
		// name.
		string prefabName = Utils.GetPrefabName(item.m_dropPrefab);
		return prefabName == RepairHammerPrefabName;
	}
}

/// <summary>
/// Block the build/upgrade HUD input while RD_repair_hammer is equipped.
/// </summary>
[HarmonyPatch(typeof(Player), "UpdateBuildGuiInput")]
internal static class RepairHammer_UpdateBuildGuiInput_Patch
{
	/// <summary>
	/// Returning false skips the game's method, so build and upgrade input is ignored only while
	/// the hammer is held.
	/// </summary>
	private static bool Prefix(Player __instance)
	{
		if (!RepairHammer_Behaviour.IsRepairHammerEquipped(__instance))
		{
			return true;
		}

		return false;
	}
}

/// <summary>
/// Always allow the piece removal check while RD_repair_hammer is equipped.
/// </summary>
[HarmonyPatch(typeof(Player), "CheckCanRemovePiece")]
internal static class RepairHammer_CheckCanRemovePiece_Patch
{
	/// <summary>
	/// Skipping the original with __result set to true makes the removal check pass without running
	/// the game's own checks.
	/// </summary>
	private static bool Prefix(Player __instance, ref bool __result)
	{
		if (!RepairHammer_Behaviour.IsRepairHammerEquipped(__instance))
		{
			return true;
		}

		__result = true;
		return false;
	}
}
