/*
 * Computes a rest comfort level in which each listed decorative prefab counts at most once. A
 * Harmony prefix on SE_Rested.CalculateComfortLevel starts at 1 and adds 1 in shelter. It then
 * gathers nearby comfort pieces, through the game's own lookup if reflection finds it or else a
 * 10-unit radius search. The pieces are sorted by comfort group, then comfort descending, then
 * name. GetComfort is summed over pieces that pass two filters: a listed prefab counts once per
 * name, and an ordinary piece sharing a group or name with the preceding ordinary piece is
 * dropped. Any exception hands the call back to the original method.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras;

/// <summary>
/// Replaces the rest comfort calculation. Pieces listed here add comfort only once per prefab,
/// however many are placed. Not applied: ComfortStack_Patches replaces the same calculation.
/// </summary>
internal static class ComfortStackPatch
{
    /// <summary>
    /// Ordinal prefab names. A piece counts as listed when the name GetPrefabNameCompat returns for
    /// its GameObject is in this set.
    /// </summary>
    private static readonly HashSet<string> UniqueComfortPrefabs = new HashSet<string>(StringComparer.Ordinal)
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
        "RD_trophy_4temp_3place",
    };

    /// <summary>
    /// Cached reflection handle for SE_Rested.GetNearbyComfortPieces(Vector3). If the lookup finds
    /// nothing it stays null, so the lookup is retried on the next call.
    /// </summary>
    private static MethodInfo? _miGetNearbyComfortPieces;

    private static string GetPrefabNameCompat(GameObject go)
    {
        try
        {
            return Utils.GetPrefabName(go);
        }
        catch
        {
            // The fallback strips the "(Clone)" suffix Unity appends to instantiated objects; for
            // example, "RD_amo(Clone)" becomes "RD_amo".
            string n = go.name ?? string.Empty;
            if (n.EndsWith("(Clone)", StringComparison.Ordinal))
                n = n.Substring(0, n.Length - "(Clone)".Length);
            return n;
        }
    }

    /// <summary>
    /// Null pieces and any exception while reading the name count as not listed.
    /// </summary>
    private static bool IsUniqueComfortPiece(Piece p)
    {
        try
        {
            if (p == null || p.gameObject == null)
                return false;

            string pn = GetPrefabNameCompat(p.gameObject);
            return UniqueComfortPrefabs.Contains(pn);
        }
        catch
        {
            return false;
        }
    }

    private static List<Piece> GetNearbyComfortPiecesCompat(Vector3 point)
    {
        try
        {
            if (_miGetNearbyComfortPieces == null)
            {
                _miGetNearbyComfortPieces = AccessTools.Method(
                    typeof(SE_Rested),
                    "GetNearbyComfortPieces",
                    new Type[] { typeof(Vector3) }
                );
            }

            if (_miGetNearbyComfortPieces != null)
            {
                // Invoked with no instance. If the call throws or returns anything other than a
                // List<Piece>, the radius search below is used instead.
                object result = _miGetNearbyComfortPieces.Invoke(null, new object[] { point });
                if (result is List<Piece> list)
                    return list;
            }
        }
        catch
        {
        }

        var fallback = new List<Piece>(64);
        // Collects comfort pieces within 10 units of the point into a new list.
        Piece.GetAllComfortPiecesInRadius(point, 10f, fallback);
        return fallback;
    }

   
    /// <summary>
    /// Orders by comfort group ascending, then comfort descending, then m_name descending. Pieces
    /// of one group end up adjacent with the highest comfort first, so the neighbour filter keeps
    /// the first piece of each run.
    /// </summary>
    private static int PieceComfortSortCompat(Piece x, Piece y)
    {
        if (x.m_comfortGroup != y.m_comfortGroup)
            return x.m_comfortGroup.CompareTo(y.m_comfortGroup);

        float cx = x.GetComfort();
        float cy = y.GetComfort();
        if (cx != cy)
            return cy.CompareTo(cx);

        return y.m_name.CompareTo(x.m_name);
    }

    [HarmonyPrefix]
    [HarmonyPatch(typeof(SE_Rested), "CalculateComfortLevel", new Type[] { typeof(bool), typeof(Vector3) })]
    private static bool SE_Rested_CalculateComfortLevel_Prefix(bool inShelter, Vector3 position, ref int __result)
    {
        try
        {
            // Pieces count only inside shelter, so outside shelter the result is 1.
            int comfort = 1;

            if (inShelter)
            {
                comfort++;

                List<Piece> nearbyComfortPieces = GetNearbyComfortPiecesCompat(position);

                nearbyComfortPieces.Sort(PieceComfortSortCompat);

                var uniqueCounted = new HashSet<string>(StringComparer.Ordinal);

                int i = 0;
                while (i < nearbyComfortPieces.Count)
                {
                    Piece piece = nearbyComfortPieces[i];
                    if (piece == null)
                    {
                        i++;
                        continue;
                    }

                    bool curUnique = IsUniqueComfortPiece(piece);

                    // Se for única, conta apenas 1 vez
                    if (curUnique)
                    {
                        if (piece.gameObject == null)
                        {
                            i++;
                            continue;
                        }

                        string pn = GetPrefabNameCompat(piece.gameObject);
                        // HashSet.Add returns false for a prefab name already counted, so a second
                        // RD_amo in range adds nothing.
                        if (!uniqueCounted.Add(pn))
                        {
                            i++;
                            continue;
                        }
                    }

                    // Regra de dedupe entre pecas iguais vizinhas:
                    if (i > 0)
                    {
                        // The last ordinary piece before this one, past any unique pieces between.
                        int j = i - 1;
                        // Walks back over listed pieces, but stops at the first element even when
                        // that element is listed.
                        while (j > 0 && IsUniqueComfortPiece(nearbyComfortPieces[j]))
                            j--;
                        Piece prev = nearbyComfortPieces[j];
                        if (prev != null)
                        {
                            bool prevUnique = IsUniqueComfortPiece(prev);

                            // Worked example: sorted ordinary pieces A (group G, comfort 1), B
                            // (group G, comfort 1) and C (group None, name rug) give 1 + 1 + A + C
                            // = 4, with B skipped for sharing A's group.
                            bool shouldSkip =
                                !curUnique &&
                                !prevUnique &&
                                ((piece.m_comfortGroup != Piece.ComfortGroup.None && piece.m_comfortGroup == prev.m_comfortGroup) ||
                                 piece.m_name == prev.m_name);

                            if (shouldSkip)
                            {
                                i++;
                                continue;
                            }
                        }
                    }

                    comfort += piece.GetComfort();
                    i++;
                }
            }

            __result = comfort;
            return false; // impede o original no Valheim mais novo
        }
        catch
        {
            
            // Returning true lets the game's own calculation run when anything above throws.
            return true;
        }
    }
}
