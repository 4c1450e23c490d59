/*
 * Adds the repair potion's cooldown to the game's consume check as a Harmony postfix: only when
 * the game already allows the repair potion, a running cooldown flips the answer to false and
 * shows the can't-consume message.
 */
using HarmonyLib;

namespace Vikings_Extras
{
    [HarmonyPatch(typeof(Player), nameof(Player.CanConsumeItem))]
    internal static class RepairPotion_CanConsumeItem_Patch
    {
        private static void Postfix(Player __instance, ItemDrop.ItemData item, bool checkWorldLevel, ref bool __result)
        {
            if (!__result)
            {
                return;
            }

            if (!RepairPotion_Helper.IsRepairPotion(item))
            {
                return;
            }

            // The remaining seconds are thrown away; the consume patch calls CanConsumeItem
            // itself, so this check and its message also guard that path.
            if (RepairPotion_Helper.IsOnCooldown(__instance, out int _))
            {
                __result = false;
                __instance.Message(MessageHud.MessageType.Center, "$msg_cantconsume");
            }
        }
    }
}
