/*
 * On each player spawn, a Harmony postfix restores the cooldown icon if a stored cooldown is still
 * running, so the timer shows again after a reload. It skips players with no cooldown or with the
 * icon already active, and it sets the icon's duration to the remaining whole seconds, for example
 * 150 for a use 450 s earlier.
 */
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras
{
    [HarmonyPatch(typeof(Player), nameof(Player.OnSpawned))]
    internal static class RepairPotion_Player_OnSpawned_Patch
    {
        private static void Postfix(Player __instance)
        {
            if (!RepairPotion_Helper.IsOnCooldown(__instance, out int remainingSeconds))
            {
                return;
            }

            SEMan sem = __instance.GetSEMan();
            if (sem == null)
            {
                return;
            }

            // Skip if the cooldown effect is already active.
            if (sem.GetStatusEffect(RepairPotion_Helper.CooldownEffectHash) != null)
            {
                return;
            }

            Sprite icon = RepairPotion_Helper.GetPotionIcon(null);
            RepairPotion_Helper.ApplyCooldownStatusEffect(__instance, icon, remainingSeconds);
        }
    }
}
