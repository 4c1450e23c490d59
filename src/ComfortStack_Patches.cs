/*
 * A Harmony prefix that computes the rested comfort level itself and returns false, so the game's
 * own SE_Rested.CalculateComfortLevel runs only if this code throws. It walks the game's nearby
 * comfort pieces in the game's sort order and adds up GetComfort for each piece that passes its
 * rule.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras
{
    /// <summary>
    /// Replaces the rested comfort-level calculation. Pieces are still deduplicated by
    /// comfort group and by name, except for a whitelist of decorative prefabs (matched via
    /// Utils.GetPrefabName): each of those counts once per prefab name, outside that deduplication.
    /// </summary>
    [HarmonyPatch]
    internal static class ComfortStack_Patches
    {
        /// <summary>
        /// Matched with ordinal comparison against Utils.GetPrefabName, so entries must match the
        /// prefab name exactly, including case.
        /// </summary>
        private static readonly HashSet<string> StackingPrefabs = new HashSet<string>(StringComparer.Ordinal)
        {
            "RD_mia_dancing",
            "RD_mia_excited",
            "RD_angel_dancing",
            "RD_amo",
            "RD_lust",
            "RD_sayuri",
            "RD_trophy_3temp_1place",
            "RD_trophy_3temp_2place",
            "RD_trophy_3temp_3place",
            "RD_trophy_4temp_1place",
            "RD_trophy_4temp_2place",
            "RD_trophy_4temp_3place"
        };

        [HarmonyPatch(typeof(SE_Rested), nameof(SE_Rested.CalculateComfortLevel), typeof(bool), typeof(Vector3))]
        [HarmonyPrefix]
        private static bool SE_Rested_CalculateComfortLevel_Prefix(bool inShelter, Vector3 position, ref int __result)
        {
            try
            {
                // Comfort starts at 1, and shelter adds 1 before any piece is counted, so a
                // sheltered spot with no pieces yields 2 and an unsheltered one yields 1.
                int comfort = 1;
                if (inShelter)
                {
                    comfort++;
                    List<Piece> pieces = SE_Rested.GetNearbyComfortPieces(position);
                    // The first piece seen in a comfort group or with a given name is the one that
                    // counts, so this sort decides whose GetComfort value is added when pieces
                    // collide.
                    pieces.Sort(SE_Rested.PieceComfortSort);
                    HashSet<string> stackedPrefabNames = new HashSet<string>(StringComparer.Ordinal);
                    HashSet<Piece.ComfortGroup> usedComfortGroups = new HashSet<Piece.ComfortGroup>();
                    HashSet<string> usedPieceNames = new HashSet<string>(StringComparer.Ordinal);
                    foreach (Piece piece in pieces)
                    {
                        if (piece == null || piece.gameObject == null)
                            continue;

                        string prefabName = Utils.GetPrefabName(piece.gameObject);
                        if (StackingPrefabs.Contains(prefabName))
                        {
                            // Add returns false for a repeat, so two RD_amo pieces count once,
                            // while RD_amo and RD_lust both count. These pieces never claim a
                            // comfort group or name, so later ordinary pieces are not blocked by
                            // them.
                            if (!stackedPrefabNames.Add(prefabName))
                                continue;
                        }
                        else
                        {
                            // A piece is skipped if its group is already taken or its m_name was
                            // already counted. Pieces with ComfortGroup.None are deduplicated by
                            // name only. Example: two different pieces in the same group count
                            // once, and two copies of a group-less piece also count once.
                            if (piece.m_comfortGroup != Piece.ComfortGroup.None && usedComfortGroups.Contains(piece.m_comfortGroup))
                                continue;
                            if (usedPieceNames.Contains(piece.m_name))
                                continue;
                            if (piece.m_comfortGroup != Piece.ComfortGroup.None)
                                usedComfortGroups.Add(piece.m_comfortGroup);
                            usedPieceNames.Add(piece.m_name);
                        }

                        comfort += piece.GetComfort();
                    }
                }
                __result = comfort;
                // Returning false skips the game's method, so __result is the final value.
                return false;
            }
            catch (Exception ex)
            {
                VELog.ExceptionOnce("Comfort.SE_Rested_CalculateComfortLevel_Prefix", ex);
                // Returning true lets the game's method compute comfort after the error is logged
                // under this context key.
                return true;
            }
        }
    }
}
