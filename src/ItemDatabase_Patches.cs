/*
 * Runs the mod's item-database registrations after both ObjectDB.Awake and ObjectDB.CopyOtherDB,
 * so they can run more than once per session. Each registration is wrapped on its own, so one
 * failure does not stop the later ones.
 */
using System;
using HarmonyLib;

namespace Vikings_Extras
{
    [HarmonyPatch]
    internal static class ItemDatabase_Patches
    {
        [HarmonyPatch(typeof(ObjectDB), nameof(ObjectDB.Awake))]
        [HarmonyPostfix]
        private static void Awake_Postfix(ObjectDB __instance) => OnObjectDBReady(__instance);

        [HarmonyPatch(typeof(ObjectDB), nameof(ObjectDB.CopyOtherDB))]
        [HarmonyPostfix]
        private static void CopyOtherDB_Postfix(ObjectDB __instance) => OnObjectDBReady(__instance);

        private static void OnObjectDBReady(ObjectDB db)
        {
            Run("PickaxeTerrainOp", () => Axe_Pickaxe_Registry.RegisterTerrainOp(db));
            Run("RepairHammer", () => RepairHammer_Behaviour.EnsureRepairOnlyPieceTable(db));
            Run("Bleeding", () => SE_Bleeding.RegisterBleedingDotStatusEffect(db));
            Run("StonecutterRecipes", () => StonecutterRecipes_Patches.TryRegisterAll(db));
            Run("MobExtraDrops", () => MobExtraDrops_Patches.TryApplyAll());
        }

        /// <summary>
        /// Catches and logs any exception under "ItemDatabase." plus the context, then returns so
        /// the next step still runs.
        /// </summary>
        private static void Run(string context, Action action)
        {
            try { action(); }
            catch (Exception e) { VELog.ExceptionOnce("ItemDatabase." + context, e); }
        }
    }
}
