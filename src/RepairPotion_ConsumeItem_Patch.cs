/*
 * Replaces Player.ConsumeItem for the repair potion with a Harmony prefix that returns false, so
 * the game's own method is skipped and __result carries the outcome. Every other item returns true
 * and passes through untouched.
 */
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras
{
    [HarmonyPatch(typeof(Player), nameof(Player.ConsumeItem))]
    internal static class RepairPotion_ConsumeItem_Patch
    {
        private static bool Prefix(Player __instance, Inventory inventory, ItemDrop.ItemData item, bool checkWorldLevel, ref bool __result)
        {
            if (!RepairPotion_Helper.IsRepairPotion(item))
            {
                return true;
            }

            // Going through CanConsumeItem runs the cooldown postfix, and with it the message
            // shown while on cooldown.
            if (!__instance.CanConsumeItem(item, checkWorldLevel))
            {
                __result = false;
                return false;
            }

            // Repair runs before the potion is removed, so if no worn item needed repair the
            // potion stays in the inventory and no cooldown starts.
            bool repaired = RepairPotion_Helper.RepairAllItems(__instance);
            if (!repaired)
            {
                __result = false;
                return false;
            }

            inventory.RemoveOneItem(item);
            // The use time is recorded only after a successful repair and removal; then the
            // effects play and the cooldown icon is added with the full CooldownSeconds.
            RepairPotion_Helper.RegisterUse(__instance);
            RepairPotion_Helper.PlayForgeDoneEffect(__instance);
            RepairPotion_Helper.PlayRepairVfx(__instance);
            RepairPotion_Helper.PlayRepairSfx(__instance);

            Sprite icon = RepairPotion_Helper.GetPotionIcon(item);
            RepairPotion_Helper.ApplyCooldownStatusEffect(__instance, icon, RepairPotion_Helper.CooldownSeconds);

            __result = true;
            return false;
        }
    }
}
