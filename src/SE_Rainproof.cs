/*
 * Keeps the Wet effect off a character that has the SE_Rainproof effect. RainproofLogic recognises
 * both effects and decides when Wet is blocked. Two AddStatusEffect prefixes, one per overload,
 * skip adding Wet in wet weather unless the character is swimming. The equip and water-exit
 * postfixes remove a Wet effect that is already present. The water-exit patch keeps a per-instance
 * swimming flag that the OnDestroy prefix clears.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;

namespace Vikings_Extras
{
    internal static class RainproofLogic
    {
        internal const string EffectName = "SE_Rainproof";
        internal static readonly int WetHash = StringExtensionMethods.GetStableHashCode("Wet");
        internal static readonly int RainproofHash = StringExtensionMethods.GetStableHashCode(EffectName);

        internal static bool IsWet(StatusEffect statusEffect)
        {
            if (statusEffect == null) return false;

            // Uses three checks so Wet is recognised by its object name, its NameHash() result or
            // its stored m_nameHash field.
            return statusEffect.name == "Wet"
                   || statusEffect.NameHash() == WetHash
                   || statusEffect.m_nameHash == WetHash;
        }

        internal static bool IsRainproof(StatusEffect statusEffect)
        {
            if (statusEffect == null) return false;

            return statusEffect.name == EffectName
                   || statusEffect.NameHash() == RainproofHash
                   || statusEffect.m_nameHash == RainproofHash;
        }

        /// <summary>
        /// Tries the hash lookup first, then scans every active effect with IsRainproof to catch a
        /// Rainproof effect that the hash lookup misses.
        /// </summary>
        internal static bool HasRainproof(SEMan seman)
        {
            if (seman == null) return false;
            if (seman.HaveStatusEffect(RainproofHash)) return true;

            List<StatusEffect> current = seman.GetStatusEffects();
            if (current == null) return false;

            for (int i = 0; i < current.Count; i++)
            {
                if (IsRainproof(current[i])) return true;
            }

            return false;
        }

        internal static bool ShouldBlockWet(SEMan seman)
        {
            // Without a character behind the status manager, Wet is never blocked.
            Character ch = seman != null ? seman.m_character : null;
            if (ch == null) return false;

            // No Wet SE in wet weather while the wearer is not swimming.
            return HasRainproof(seman) && EnvMan.IsWet() && !ch.IsSwimming();
        }

        /// <summary>
        /// Unlike ShouldBlockWet, this ignores the weather: any Wet is removed once the character
        /// is out of the water and has Rainproof.
        /// </summary>
        internal static void TryRemoveWetInstant(Character ch)
        {
            if (ch == null) return;
            if (ch.IsSwimming()) return;
            SEMan seman = ch.m_seman;
            if (seman == null) return;
            if (!HasRainproof(seman)) return;

            if (seman.HaveStatusEffect(WetHash))
                seman.RemoveStatusEffect(WetHash, false);
        }
    }

    // ---------------------------------------------------------------------
    // 1) Block Wet at the moment Valheim tries to apply it (rain ticks)
    // ---------------------------------------------------------------------
    [HarmonyPatch(typeof(SEMan), nameof(SEMan.AddStatusEffect), new Type[]
    {
        typeof(StatusEffect),
        typeof(bool),
        typeof(int),
        typeof(float),
        typeof(short)
    })]
    internal static class Patch_Rainproof_BlockWet
    {
        // Skip applying Wet in wet weather (not while swimming) if wearer has Rainproof.
        private static bool Prefix(SEMan __instance, StatusEffect statusEffect)
        {
            // Returning false makes Harmony skip the original AddStatusEffect, so the caller gets
            // the default return value instead of a new Wet effect.
            if (!RainproofLogic.IsWet(statusEffect)) return true;
            return !RainproofLogic.ShouldBlockWet(__instance);
        }
    }

    // Adds via the hash path are blocked too.
    [HarmonyPatch(typeof(SEMan), nameof(SEMan.AddStatusEffect), new Type[]
    {
        typeof(int),
        typeof(bool),
        typeof(int),
        typeof(float),
        typeof(short)
    })]
    internal static class Patch_Rainproof_BlockWet_HashOverload
    {
        // Applies the same rule to calls that name the effect by hash, comparing only against the
        // exact Wet hash.
        private static bool Prefix(SEMan __instance, int nameHash)
        {
            if (nameHash != RainproofLogic.WetHash) return true;
            return !RainproofLogic.ShouldBlockWet(__instance);
        }
    }

    // ---------------------------------------------------------------------
    // 2) Instantly remove Wet when an item granting Rainproof is equipped.
    // ---------------------------------------------------------------------
    [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.EquipItem))]
    internal static class Patch_Rainproof_InstantDry_OnEquip
    {
        private static void Postfix(Humanoid __instance, ItemDrop.ItemData item, bool __result)
        {
            // Only a successful equip counts, and only when the item's own equip effect is
            // Rainproof.
            if (!__result || __instance == null) return;
            if (item?.m_shared == null) return;
            if (!RainproofLogic.IsRainproof(item.m_shared.m_equipStatusEffect)) return;

            RainproofLogic.TryRemoveWetInstant(__instance);
        }
    }

    // ---------------------------------------------------------------------
    // 3) Also dry immediately after climbing out of a pool/puddle.
    // ---------------------------------------------------------------------
    [HarmonyPatch(typeof(Character), nameof(Character.UpdateWater))]
    internal static class Patch_Rainproof_InstantDry_OnExitWater
    {
        // Track swim -> dry transitions per character instance.
        private static readonly Dictionary<int, bool> WasSwimming = new Dictionary<int, bool>();

        /// <summary>
        /// Called from the OnDestroy prefix for every character, including non-players that are
        /// never tracked. A Remove on a missing key does nothing.
        /// </summary>
        internal static void RemoveTracking(Character character)
        {
            WasSwimming.Remove(character.GetInstanceID());
        }

        private static void Postfix(Character __instance)
        {
            // Only players are tracked.
            if (__instance == null || !__instance.IsPlayer()) return;

            int id = __instance.GetInstanceID();

            bool swimmingNow = __instance.IsSwimming();
            bool swam;
            // True only when the last recorded state was swimming, so a first call with no entry
            // counts as not swimming.
            bool hadPrev = WasSwimming.TryGetValue(id, out swam) && swam;
            WasSwimming[id] = swimmingNow;

            // Fires once on the change from swimming to not swimming. For example, the calls swim,
            // swim, dry remove Wet only on the third call.
            if (hadPrev && !swimmingNow)
                RainproofLogic.TryRemoveWetInstant(__instance);
        }
    }

    // Cleanup tracking on character destroy
    [HarmonyPatch(typeof(Character), nameof(Character.OnDestroy))]
    internal static class Patch_Rainproof_Cleanup
    {
        private static void Prefix(Character __instance)
        {
            if (__instance == null) return;
            Patch_Rainproof_InstantDry_OnExitWater.RemoveTracking(__instance);
        }
    }
}
