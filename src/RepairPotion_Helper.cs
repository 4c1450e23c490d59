/*
 * Holds the repair potion logic shared by the three Player patches. It identifies the potion by
 * prefab name, restores worn repairable items to full durability, tracks a per-player cooldown and
 * plays the effects. The cooldown is kept as UTC seconds in a static dictionary keyed by player ID
 * and mirrored as a string in the player's customData so it survives a reload. Reads go through
 * TryGetLastUseTime, which fills the dictionary from customData on first use and discards values
 * outside the plausibility window, while RegisterUse writes both stores. The status effect only
 * shows a timer; blocking use depends on the stored timestamp.
 */
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Vikings_Extras
{
    internal static class RepairPotion_Helper
    {
        /// <summary>
        /// Compared with Utils.GetPrefabName of the item's drop prefab, and also used to fetch the
        /// potion prefab from ObjectDB when the icon has to come from there.
        /// </summary>
        private const string RepairPotionPrefabName = "RD_repair_potion";

        /// <summary>
        /// Cooldown length in seconds, ten minutes; it bounds the elapsed-time check and is the
        /// status effect's full duration.
        /// </summary>
        internal const float CooldownSeconds = 600f;
        /// <summary>
        /// Given as the name of each cooldown status effect created in ApplyCooldownStatusEffect.
        /// </summary>
        private const string CooldownEffectName = "SE_RD_Repair_Potion_Cooldown";
        /// <summary>
        /// Key under which RegisterUse stores the last use time, as a round-trip string, in
        /// player.m_customData.
        /// </summary>
        private const string CooldownCustomDataKey = "rd_repair_potion_lastuse";
        /// <summary>
        /// The spawn patch looks the active icon up by this hash, so it does not add a duplicate
        /// icon on every spawn.
        /// </summary>
        internal static readonly int CooldownEffectHash = CooldownEffectName.GetStableHashCode();

        private const string RepairPotionVfxName = "vfx_potion_repair_inventory_rd_extras";
        private const string RepairPotionSfxName = "sfx_potion_repair_inventory_rd_extras";

        /// <summary>
        /// Localization tokens passed as-is to Player.Message and to the status effect's display
        /// name.
        /// </summary>
        private const string TokenRepairPotionName = "$ve_repair_potion_name";
        private const string TokenItemsRepaired = "$ve_repair_potion_items_repaired";
        private const string TokenNothingToRepair = "$ve_repair_potion_nothing_to_repair";

        /// <summary>
        /// Seconds before the spawned visual effect is destroyed, applied only when its prefab has
        /// no TimedDestruction of its own.
        /// </summary>
        private const float RepairVfxLifetime = 5.0f;

        // Anti-cheat tolerances (in seconds)
        // ~5 minutes clock-drift allowance into the future before we refuse to trust the
        // stored timestamp and treat it as tampering rather than clock noise.
        private const double MaxFutureDriftSeconds = 300.0;
        // Maximum plausible difference between a stored timestamp and "now". If a player
        // manually edits a save to a different time, we ignore it.
        private const double MaxReasonableStoredAgeSeconds = 3600.0;

        /// <summary>
        /// Cache of last use time per player ID; it is static, so it is shared by every Player in
        /// the process and entries leave only through ClearCooldown.
        /// </summary>
        private static readonly Dictionary<long, double> LastUseTime = new Dictionary<long, double>();
        /// <summary>
        /// Reused buffer for GetWornItems so each repair does not allocate a new list; it is
        /// cleared before every fill.
        /// </summary>
        private static readonly List<ItemDrop.ItemData> TempWornItems = new List<ItemDrop.ItemData>();

        internal static bool IsRepairPotion(ItemDrop.ItemData item)
        {
            if (item == null || item.m_dropPrefab == null)
            {
                return false;
            }

            // Matching by prefab name means any item whose drop prefab is RD_repair_potion counts
            // as the potion.
            string prefabName = Utils.GetPrefabName(item.m_dropPrefab);
            return prefabName == RepairPotionPrefabName;
        }

        internal static bool RepairAllItems(Player player)
        {
            if (player == null)
            {
                return false;
            }

            Inventory inventory = player.GetInventory();
            if (inventory == null)
            {
                return false;
            }

            TempWornItems.Clear();
            inventory.GetWornItems(TempWornItems);

            bool anythingRepaired = false;
            foreach (ItemDrop.ItemData worn in TempWornItems)
            {
                if (worn == null || worn.m_shared == null)
                {
                    continue;
                }

                // Items whose shared data says they cannot be repaired are left alone and do not
                // count toward the result.
                if (!worn.m_shared.m_canBeReparied)
                {
                    continue;
                }

                float maxDurability = worn.GetMaxDurability();
                // Only items below full durability are raised to the maximum: an item at 40 of 100
                // becomes 100 and makes the method return true, while one already at 100 changes
                // nothing.
                if (worn.m_durability < maxDurability)
                {
                    worn.m_durability = maxDurability;
                    anythingRepaired = true;
                }
            }

            // One message is shown per call, either the repaired notice or the nothing-to-repair
            // notice.
            if (anythingRepaired)
            {
                player.Message(MessageHud.MessageType.Center, TokenItemsRepaired);
            }
            else
            {
                player.Message(MessageHud.MessageType.Center, TokenNothingToRepair);
            }

            return anythingRepaired;
        }

        /// <summary>
        /// Returns true with the remaining whole seconds while the cooldown runs; each path that
        /// finds it absent, invalid or over returns false with zero, clearing stale entries along
        /// the way.
        /// </summary>
        internal static bool IsOnCooldown(Player player, out int remainingSeconds)
        {
            remainingSeconds = 0;

            if (player == null)
            {
                return false;
            }

            long playerId = player.GetPlayerID();
            // A player ID of 0 never has a cooldown here, and RegisterUse stores nothing for it
            // either, so such a player is never blocked.
            if (playerId == 0)
            {
                return false;
            }

            if (!TryGetLastUseTime(player, playerId, out double lastUseUtc))
            {
                return false;
            }

            double now = GetNow();

            // Anti-cheat: if the stored timestamp is in the future (client clock tampered
            // or the stored value is bogus), only trust it within a small drift tolerance.
            // Beyond that, treat the entry as invalid and clear it.
            if (now < lastUseUtc)
            {
                // Example: a stored value 120 s ahead of now is within the 300 s drift, so now is
                // moved up to it and the full 600 s remain; one 400 s ahead passes the validity
                // check but is cleared here.
                double drift = lastUseUtc - now;
                if (drift > MaxFutureDriftSeconds)
                {
                    ClearCooldown(player, playerId);
                    return false;
                }

                // Small drift: assume last use was "now".
                now = lastUseUtc;
            }

            // Example: a use 450 s ago gives elapsed 450, below 600, so 150 s remain.
            double elapsed = now - lastUseUtc;
            if (elapsed >= CooldownSeconds)
            {
                // Cooldown already expired: make sure we also wipe the persisted value
                // so the local cache doesn't linger past the next restart.
                ClearCooldown(player, playerId);
                return false;
            }

            double remaining = CooldownSeconds - elapsed;
            if (remaining <= 0)
            {
                ClearCooldown(player, playerId);
                return false;
            }

            // Rounded up, so 149.2 s remaining reports 150 and any positive fraction still counts
            // as on cooldown.
            remainingSeconds = Mathf.CeilToInt((float)remaining);
            return remainingSeconds > 0;
        }

        /// <summary>
        /// Writes the current time to both the cache and customData, replacing any earlier use; the
        /// consume patch calls it only after a successful repair.
        /// </summary>
        internal static void RegisterUse(Player player)
        {
            if (player == null)
            {
                return;
            }

            long playerId = player.GetPlayerID();
            if (playerId == 0)
            {
                return;
            }

            double now = GetNow();
            LastUseTime[playerId] = now;

            // Persist via the player's customData dictionary so the value survives logout/login.
            if (player.m_customData != null)
            {
                // The R format keeps the full double, so TryGetLastUseTime parses back the same
                // value with the invariant culture.
                player.m_customData[CooldownCustomDataKey] = now.ToString("R", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Restores the cooldown timestamp into the in-memory cache from the player's
        /// customData (if present). Returns true when a valid, still-relevant timestamp
        /// was loaded. Invalid/tampered timestamps are discarded.
        /// </summary>
        private static bool TryGetLastUseTime(Player player, long playerId, out double lastUseUtcSeconds)
        {
            lastUseUtcSeconds = 0;

            // The cache takes priority over customData, so once an entry is loaded the stored
            // string is not read again for that player ID.
            if (LastUseTime.TryGetValue(playerId, out double cached))
            {
                if (IsValidStoredTimestamp(cached))
                {
                    lastUseUtcSeconds = cached;
                    return true;
                }

                // Cached value looks tampered: drop it.
                ClearCooldown(player, playerId);
                return false;
            }

            if (player.m_customData == null ||
                !player.m_customData.TryGetValue(CooldownCustomDataKey, out string raw) ||
                string.IsNullOrWhiteSpace(raw))
            {
                return false;
            }

            // An unparsable string is removed from customData so it is not parsed again on every
            // check.
            if (!double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
            {
                ClearCooldown(player, playerId);
                return false;
            }

            if (!IsValidStoredTimestamp(parsed))
            {
                ClearCooldown(player, playerId);
                return false;
            }

            // Hydrate the in-memory cache from persistence.
            LastUseTime[playerId] = parsed;
            lastUseUtcSeconds = parsed;
            return true;
        }

        /// <summary>
        /// Accepts only finite positive values within 3600 s on either side of now: with now at T,
        /// T-3000 passes and T-4000 fails. This window is wider than the 600 s cooldown, so a
        /// rejected old value would have expired anyway.
        /// </summary>
        private static bool IsValidStoredTimestamp(double utcSeconds)
        {
            if (double.IsNaN(utcSeconds) || double.IsInfinity(utcSeconds))
            {
                return false;
            }

            if (utcSeconds <= 0)
            {
                return false;
            }

            double now = GetNow();

            // Reject timestamps in the far past or absurd future (edited saves).
            if (utcSeconds > now + MaxReasonableStoredAgeSeconds)
            {
                return false;
            }

            if (utcSeconds < now - MaxReasonableStoredAgeSeconds)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the entry from both stores together, so the cache and customData agree after a
        /// clear.
        /// </summary>
        private static void ClearCooldown(Player player, long playerId)
        {
            LastUseTime.Remove(playerId);

            if (player != null && player.m_customData != null)
            {
                player.m_customData.Remove(CooldownCustomDataKey);
            }
        }

        private static double GetNow()
        {
            // Seconds since DateTime's zero tick as a double, taken from UTC so the value does not
            // shift with the local time zone; it is only compared with other values from this
            // method.
            return DateTime.UtcNow.Ticks / (double)TimeSpan.TicksPerSecond;
        }

        internal static void PlayForgeDoneEffect(Player player)
        {
            if (player == null)
            {
                return;
            }

            // Prefer the player's current crafting station.
            Vector3 position = player.transform.position;
            // The first source whose effect list has prefabs is played at the player's position,
            // and the method then returns, so only one effect plays.
            CraftingStation station = player.GetCurrentCraftingStation();

            if (station != null && station.m_craftItemDoneEffects != null &&
                station.m_craftItemDoneEffects.m_effectPrefabs.Length > 0)
            {
                station.m_craftItemDoneEffects.Create(position, Quaternion.identity, null, 1f);
                return;
            }

            // Fallback: the inventory GUI's own effect.
            if (InventoryGui.instance != null &&
                InventoryGui.instance.m_craftItemDoneEffects != null &&
                InventoryGui.instance.m_craftItemDoneEffects.m_effectPrefabs.Length > 0)
            {
                InventoryGui.instance.m_craftItemDoneEffects.Create(position, Quaternion.identity, null, 1f);
                return;
            }

            // Second fallback: look the forge prefab up in the ZNetScene and reuse its
            // effect list, so the sound still plays even when nothing is currently open.
            var forgePrefab = ZNetScene.instance != null ? ZNetScene.instance.GetPrefab("forge") : null;
            CraftingStation forgeStation = forgePrefab != null ? forgePrefab.GetComponent<CraftingStation>() : null;
            if (forgeStation != null && forgeStation.m_craftItemDoneEffects != null)
            {
                forgeStation.m_craftItemDoneEffects.Create(position, Quaternion.identity, null, 1f);
            }
        }

        internal static void PlayRepairVfx(Player player)
        {
            if (player == null)
            {
                return;
            }

            GameObject vfxPrefab = null;
            if (ZNetScene.instance != null)
            {
                vfxPrefab = ZNetScene.instance.GetPrefab(RepairPotionVfxName);
            }

            if (vfxPrefab == null)
            {
                return;
            }

            Transform playerTransform = player.transform;
            // Parenting to the player makes the effect follow them, placed one unit above the
            // player's origin.
            GameObject vfx = UnityEngine.Object.Instantiate(vfxPrefab, playerTransform);
            vfx.transform.localPosition = new Vector3(0f, 1f, 0f);
            vfx.transform.localRotation = Quaternion.identity;

            TimedDestruction timed = vfx.GetComponent<TimedDestruction>();
            // A TimedDestruction already on the prefab is left as it is and not triggered here;
            // only one added here gets the 5 s lifetime.
            if (timed == null)
            {
                timed = vfx.AddComponent<TimedDestruction>();
                timed.Trigger(RepairVfxLifetime);
            }
        }

        internal static void PlayRepairSfx(Player player)
        {
            if (player == null)
            {
                return;
            }

            GameObject sfxPrefab = null;
            if (ZNetScene.instance != null)
            {
                sfxPrefab = ZNetScene.instance.GetPrefab(RepairPotionSfxName);
            }

            if (sfxPrefab == null)
            {
                return;
            }

            Vector3 position = player.transform.position;
            Quaternion rotation = Quaternion.identity;
            // The sound is spawned at the player's position with no parent, so it stays where the
            // player was standing.
            UnityEngine.Object.Instantiate(sfxPrefab, position, rotation);
        }

        /// <summary>
        /// Prefers the consumed item's first icon. A null item, as the spawn patch passes, goes
        /// straight to the potion prefab in ObjectDB, and null comes back when neither source has
        /// an icon.
        /// </summary>
        internal static Sprite GetPotionIcon(ItemDrop.ItemData item)
        {
            if (item != null && item.m_shared != null && item.m_shared.m_icons != null && item.m_shared.m_icons.Length > 0)
            {
                return item.m_shared.m_icons[0];
            }

            if (ObjectDB.instance != null)
            {
                GameObject itemPrefab = ObjectDB.instance.GetItemPrefab(RepairPotionPrefabName);
                if (itemPrefab != null)
                {
                    ItemDrop itemDrop = itemPrefab.GetComponent<ItemDrop>();
                    if (itemDrop != null && itemDrop.m_itemData != null && itemDrop.m_itemData.m_shared != null)
                    {
                        Sprite[] icons = itemDrop.m_itemData.m_shared.m_icons;
                        if (icons != null && icons.Length > 0)
                        {
                            return icons[0];
                        }
                    }
                }
            }

            return null;
        }

        internal static void ApplyCooldownStatusEffect(Player player, Sprite icon, float durationSeconds)
        {
            if (player == null)
            {
                return;
            }

            var sem = player.GetSEMan();
            if (sem == null)
            {
                return;
            }

            // A fresh SE_Stats is built on each call with only its name, display token, icon and
            // time-to-live set; its name is what CooldownEffectHash is derived from.
            SE_Stats effect = ScriptableObject.CreateInstance<SE_Stats>();
            effect.name = CooldownEffectName;
            effect.m_name = TokenRepairPotionName;
            effect.m_icon = icon;
            effect.m_ttl = durationSeconds;
            sem.AddStatusEffect(effect, true);
        }
    }
}
