/*
 * After ObjectDB.Awake, passes the database to RepairHammer_Behaviour.EnsureRepairOnlyPieceTable.
 */
using HarmonyLib;

namespace Vikings_Extras;

[HarmonyPatch(typeof(ObjectDB), "Awake")]
internal static class RepairHammer_ObjectDB_Awake_Patch
{
    private static void Postfix(ObjectDB __instance)
    {
        RepairHammer_Behaviour.EnsureRepairOnlyPieceTable(__instance);
    }
}
