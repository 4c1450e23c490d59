/*
 * Adds a chance-based bleed to hits by the local player, split between the attacking client and
 * the client that owns the target. The attacker's Character.Damage prefix picks the best active
 * buff tier, rolls its ProcChance and sends the tier index over the target's network view.
 * OnBleedProc on the owner stores it in PendingProcs. The owner's RPC_Damage prefix snapshots
 * health, and the postfix consumes the entry and calls AddBleedDamage, which attaches or refreshes
 * the DoT effect. RegisterBleedingDotStatusEffect must have put that effect into ObjectDB
 * beforehand.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using ItemManager;
using UnityEngine;

namespace Vikings_Extras;

/// <summary>
/// Bleeding buff: when the local player damages a non-player character, runs a Bernoulli trial
/// (ProcChance). On a hit a DoT is applied on the target's owner: 10% of target HP spread over 10s.
///
/// Proc detection:
///   1. The attacker sends the proc RPC to the target; its owner records a pending proc.
///   2. RPC_Damage Postfix on the owner is the post-hit observer.
///   3. Missed/event/PvP-blocked hits are rejected by health delta or 2s timeout.
///
/// DoT:
///   Self-registered StatusEffect in ObjectDB.
///   SE forces m_character.ApplyDamage on its local 1s tick timer.
/// </summary>
internal static class SE_Bleeding
{
    internal const string EffectName01 = "SE_Bleeding_01";
    internal const string EffectName02 = "SE_Bleeding_02";
    internal const string EffectName03 = "SE_Bleeding_03";
    internal const string EffectName04 = "SE_Bleeding_04";
    internal const string DotEffectName = "SE_Bleeding_DOT";

    private static readonly int BleedingBuffHash01 = StringExtensionMethods.GetStableHashCode(EffectName01);
    private static readonly int BleedingBuffHash02 = StringExtensionMethods.GetStableHashCode(EffectName02);
    private static readonly int BleedingBuffHash03 = StringExtensionMethods.GetStableHashCode(EffectName03);
    private static readonly int BleedingBuffHash04 = StringExtensionMethods.GetStableHashCode(EffectName04);
    private static readonly int BleedingDotHash = StringExtensionMethods.GetStableHashCode(DotEffectName);

    // DOT model: 10s duration, 1s interval, drain = 1% max HP/s.
    private static readonly BleedProfile Profile01 = new BleedProfile(
        0.10f,
        duration: 10f,
        tickInterval: 1f,
        maxHpPercentPerSecond: 0.01f,
        minimumDamageTick: 0.2f);
    /// <summary>
    /// The tiers differ only in proc chance. Every tier uses the same 10s duration, 1s interval and
    /// 1% max HP per second, so a proc deals equal damage at any tier.
    /// </summary>
    private static readonly BleedProfile Profile02 = new BleedProfile(
        0.12f, 10f, 1f, 0.01f, 0.2f);
    private static readonly BleedProfile Profile03 = new BleedProfile(
        0.15f, 10f, 1f, 0.01f, 0.2f);
    private static readonly BleedProfile Profile04 = new BleedProfile(
        0.20f, 10f, 1f, 0.01f, 0.2f);

    /// <summary>
    /// Indexed in step with BuffHashes. The index found for a buff hash selects its profile and is
    /// also the value sent in the RPC.
    /// </summary>
    private static readonly BleedProfile[] Profiles =
    {
        Profile01,
        Profile02,
        Profile03,
        Profile04
    };

    private static readonly int[] BuffHashes =
    {
        BleedingBuffHash01,
        BleedingBuffHash02,
        BleedingBuffHash03,
        BleedingBuffHash04
    };

    // VFX prefab name in our own AssetBundle.
    // If it does not exist, the DoT runs without VFX (m_startEffects empty).
    private const string VfxPrefabName = "vfx_bleeding_rd_extras";

    /// <summary>
    /// Registered on each non-player character's network view in the Awake patch and invoked from
    /// the Damage prefix. Both sides must use this string and an int payload.
    /// </summary>
    private const string BleedRpc = "VE_BleedProc";

    private readonly struct BleedProfile
    {
        internal readonly float ProcChance;
        internal readonly float Duration;
        internal readonly float TickInterval;
        internal readonly float MaxHpPercentPerSecond;
        internal readonly float MinimumDamageTick;

        internal BleedProfile(
            float procChance,
            float duration,
            float tickInterval,
            float maxHpPercentPerSecond,
            float minimumDamageTick)
        {
            ProcChance = procChance;
            Duration = duration;
            TickInterval = tickInterval;
            MaxHpPercentPerSecond = maxHpPercentPerSecond;
            MinimumDamageTick = minimumDamageTick;
        }
    }

    // ----------------------------------------------------------------
    // Pending proc detection on owner client
    // ----------------------------------------------------------------
    private readonly struct PendingProc
    {
        /// <summary>
        /// Index into Profiles, chosen on the attacking client.
        /// </summary>
        internal readonly int ProfileIndex;
        /// <summary>
        /// Time.time when the owner received the proc, compared against PendingProcTimeout.
        /// </summary>
        internal readonly float Time;

        internal PendingProc(int profileIndex, float time)
        {
            ProfileIndex = profileIndex;
            Time = time;
        }
    }

    /// <summary>
    /// A pending proc older than this when the next RPC_Damage arrives gives no bleed. For example,
    /// one recorded at 10.0s and consumed at 12.5s is 2.5s old, which exceeds 2.
    /// </summary>
    private const float PendingProcTimeout = 2f;

    /// <summary>
    /// Holds at most one pending proc per target character, and a later proc overwrites an earlier
    /// one.
    /// </summary>
    private static readonly Dictionary<Character, PendingProc> PendingProcs
        = new Dictionary<Character, PendingProc>();

    // ----------------------------------------------------------------
    // Proc RPC
    // ----------------------------------------------------------------
    [HarmonyPatch(typeof(Character), nameof(Character.Awake))]
    private static class Character_Awake_Patch
    {
        /// <summary>
        /// Players and characters without a network view or ZDO are skipped, so only networked
        /// non-player characters can receive the proc RPC. The lambda captures the character so the
        /// handler knows its target.
        /// </summary>
        private static void Postfix(Character __instance)
        {
            if (__instance.IsPlayer() || __instance.m_nview == null
                || __instance.m_nview.GetZDO() == null) return;

            Character target = __instance;
            __instance.m_nview.Register<int>(BleedRpc, (_, profileIndex) =>
                OnBleedProc(target, profileIndex));
        }
    }

    [HarmonyPatch(typeof(Character), nameof(Character.OnDestroy))]
    private static class Character_OnDestroy_Patch
    {
        /// <summary>
        /// Drops any pending proc so a destroyed character does not stay as a dictionary key.
        /// </summary>
        private static void Prefix(Character __instance)
        {
            PendingProcs.Remove(__instance);
        }
    }

    [HarmonyPatch(typeof(Character), nameof(Character.Damage))]
    private static class Character_Damage_Patch
    {
        /// <summary>
        /// Runs on the attacking client before the original Damage, so the proc RPC is sent ahead
        /// of the hit itself. Exceptions are logged once per key and swallowed, so the hit still
        /// goes on.
        /// </summary>
        private static void Prefix(Character __instance, HitData hit)
        {
            try
            {
                if (hit == null || hit.m_hitType != HitData.HitType.PlayerHit) return;
                if (!__instance || __instance.IsPlayer() || __instance.IsDead()) return;
                if (__instance.m_nview == null || !__instance.m_nview.IsValid()) return;
                if (hit.GetTotalDamage() <= 0f) return;

                Player localPlayer = Player.m_localPlayer;
                if (localPlayer == null || hit.GetAttacker() != localPlayer) return;

                int profileIndex;
                if (!TryGetBleedingProfile(localPlayer, out profileIndex)) return;
                // Random.value lies in [0, 1], and the proc happens when it is at most ProcChance.
                // For example, a roll of 0.14 procs for the third tier (0.15) but not the second
                // (0.12).
                if (UnityEngine.Random.value > Profiles[profileIndex].ProcChance) return;

                __instance.m_nview.InvokeRPC(BleedRpc, profileIndex);
            }
            catch (Exception ex) { VELog.ExceptionOnce("Bleeding.Damage.Prefix", ex); }
        }
    }

    [HarmonyPatch(typeof(Character), nameof(Character.RPC_Damage))]
    private static class Character_RPC_Damage_Patch
    {
        /// <summary>
        /// Health before the hit is applied, passed to the postfix through __state, or 0 when the
        /// instance is gone.
        /// </summary>
        private static void Prefix(Character __instance, out float __state)
        {
            __state = __instance ? __instance.GetHealth() : 0f;
        }

        private static void Postfix(Character __instance, float __state)
        {
            try
            {
                PendingProc pending;
                if (!__instance || !PendingProcs.TryGetValue(__instance, out pending)) return;

                // The entry is removed before the owner, timeout and health checks. Any damage
                // event therefore consumes a pending proc, even one that ends up not bleeding.
                PendingProcs.Remove(__instance);
                if (!__instance.m_nview.IsOwner()) return;
                if (Time.time - pending.Time > PendingProcTimeout) return;
                // If health did not drop, as with a missed or blocked hit, no bleed is applied.
                if (__instance.GetHealth() >= __state) return;

                AddBleedDamage(__instance, Profiles[pending.ProfileIndex]);
            }
            catch (Exception ex) { VELog.ExceptionOnce("Bleeding.RPC_Damage.Postfix", ex); }
        }
    }

    /// <summary>
    /// Owner-side RPC handler. It ignores calls on non-owners and out-of-range indices, because the
    /// index comes from another client and later indexes Profiles.
    /// </summary>
    private static void OnBleedProc(Character target, int profileIndex)
    {
        if (!target || target.m_nview == null || !target.m_nview.IsOwner()) return;
        if (profileIndex < 0 || profileIndex >= Profiles.Length) return;
        PendingProcs[target] = new PendingProc(profileIndex, Time.time);
    }

    /// <summary>
    /// Scans from the last tier down, so with several buffs active the highest index wins: having
    /// both 01 and 03 yields index 2.
    /// </summary>
    private static bool TryGetBleedingProfile(Player player, out int profileIndex)
    {
        profileIndex = -1;
        SEMan? se = player.m_seman;
        if (se == null) return false;

        for (int i = BuffHashes.Length - 1; i >= 0; i--)
        {
            if (!se.HaveStatusEffect(BuffHashes[i])) continue;
            profileIndex = i;
            return true;
        }

        return false;
    }

    // ----------------------------------------------------------------
    // DoT — self-registered StatusEffect with 1s tick + rolling damage
    // ----------------------------------------------------------------
    internal static void RegisterBleedingDotStatusEffect(ObjectDB objectDb)
    {
        // Returns early when the effect is already registered, so repeated calls add it only once.
        if (objectDb == null) return;
        if (objectDb.GetStatusEffect(BleedingDotHash) != null) return;

        GameObject? vfxPrefab = PrefabManager.RegisterAssetBundle("rd_extras", "assets")
            .LoadAsset<GameObject>(VfxPrefabName);
        if (vfxPrefab == null)
            VELog.Warning($"[Bleeding] VFX prefab '{VfxPrefabName}' not found; bleeding runs without visual.");

        var se = ScriptableObject.CreateInstance<BleedingDotStatusEffect>();
        se.name = DotEffectName;
        se.m_name = "$ve_bleeding_name";
        se.m_tooltip = "$ve_bleeding_tooltip";
        se.m_category = "Damage";
        // These values are only defaults, since ApplyBleed overwrites m_ttl and m_damageInterval
        // on every application.
        se.m_ttl = Profile01.Duration;
        se.m_startMessageType = MessageHud.MessageType.Center;
        se.m_startMessage = "";
        se.m_stopMessageType = MessageHud.MessageType.Center;
        se.m_stopMessage = "";
        se.m_flashIcon = false;
        se.m_cooldownIcon = false;
        se.m_icon = null;
        se.m_damageInterval = Profile01.TickInterval;

        se.m_tickEffect = new EffectList();
        se.m_startEffects = vfxPrefab == null ? new EffectList()
            : new EffectList { m_effectPrefabs = new[]
            {
                new EffectList.EffectData { m_prefab = vfxPrefab, m_enabled = true,
                    m_attach = true, m_follow = false, m_scale = true }
            } };

        // Adding the effect here lets later lookups by BleedingDotHash find it, such as the check
        // above and the add in AddBleedDamage.
        objectDb.m_StatusEffects.Add(se);
    }

    // ----------------------------------------------------------------
    // Apply-DoT helpers
    // ----------------------------------------------------------------
    private static void AddBleedDamage(Character target, BleedProfile profile)
    {
        if (target == null || target.IsDead()) return;

        SEMan? se = target.m_seman;
        if (se == null) return;

        // Max HP times the per-second fraction times the duration. For example, 500 × 0.01 × 10 =
        // 50 in total, later split into 10 ticks of 5.
        float totalDamage = target.GetMaxHealth() * profile.MaxHpPercentPerSecond * profile.Duration;
        if (totalDamage <= 0f) return;

        // Records whether this call created the effect. A rejected ApplyBleed then removes only an
        // effect added here and leaves an already running bleed alone.
        bool addedNew = false;
        var dot = se.GetStatusEffect(BleedingDotHash) as BleedingDotStatusEffect;
        if (dot == null)
        {
            dot = se.AddStatusEffect(BleedingDotHash, false, 0, 0f) as BleedingDotStatusEffect;
            addedNew = true;
        }
        if (dot == null) return;

        if (!dot.ApplyBleed(totalDamage, profile.Duration, profile.TickInterval, profile.MinimumDamageTick))
        {
            if (addedNew) se.RemoveStatusEffect(BleedingDotHash);
            return;
        }
    }

    /// <summary>
    /// Deals its own damage: each update counts down a timer, and every m_damageInterval it applies
    /// one hit until m_bleedDamageLeft is used up. ApplyBleed sets the amounts.
    /// </summary>
    private sealed class BleedingDotStatusEffect : StatusEffect
    {
        public float m_damageInterval = 1f;
        public EffectList m_tickEffect = new EffectList();
        private float m_timer;
        private float m_bleedDamageLeft;
        private float m_bleedDamagePerHit;

        /// <summary>
        /// Only living non-player characters can take the bleed.
        /// </summary>
        public override bool CanAdd(Character character)
        {
            return character != null && !character.IsDead() && !character.IsPlayer();
        }

        public override void Setup(Character character)
        {
            base.Setup(character);
            // The timer starts at zero, so the first tick lands on the first update rather than
            // one interval later.
            m_timer = 0f;
        }

        public override void UpdateStatusEffect(float dt)
        {
            base.UpdateStatusEffect(dt);
            if (m_character == null) return;
            if (m_character.IsDead()) return;

            // When the countdown reaches zero or below, it is reset to the interval before the
            // damage checks. The cadence therefore continues even while no damage is left.
            m_timer -= dt;
            if (m_timer > 0f) return;
            m_timer = m_damageInterval;

            if (m_bleedDamagePerHit <= 0f) return;
            if (m_bleedDamageLeft <= 0f) return;

            // Sent as a Burning-type hit with no direction and no push force.
            HitData hitData = new HitData
            {
                m_point = m_character.GetCenterPoint(),
                m_hitType = HitData.HitType.Burning,
                m_dir = Vector3.zero,
                m_pushForce = 0f,
                m_ignorePVP = true
            };
            hitData.m_damage.m_damage = m_bleedDamagePerHit;

            // Remaining damage is clamped at 0, and once it is 0 the check above stops further
            // ticks, even if the effect's time has not run out.
            m_bleedDamageLeft = Mathf.Max(0f, m_bleedDamageLeft - m_bleedDamagePerHit);
            m_character.ApplyDamage(hitData, true, false);
            m_tickEffect?.Create(m_character.transform.position, m_character.transform.rotation);
        }

        internal bool ApplyBleed(float damage, float duration, float tickInterval, float minimumDamageTick)
        {
            // The tick count is duration over interval, rounded and at least 1; for example 10 / 1
            // = 10.
            int ticks = Mathf.Max(1, Mathf.RoundToInt(duration / tickInterval));
            float damagePerTick = damage / ticks;
            bool hadDamageLeft = m_bleedDamageLeft > 0f;

            // Per-tick damage below the minimum is rejected. A 15 HP target gives 1.5 in total and
            // 0.15 per tick, which is below 0.2. The return value then reports whether an earlier
            // bleed is still running, so the caller removes only a freshly added effect.
            if (damagePerTick < minimumDamageTick)
                return hadDamageLeft;

            // A valid proc replaces the remaining damage rather than adding to it, and calls
            // ResetTime. Repeated procs therefore refresh a bleed instead of stacking it.
            m_ttl = duration;
            m_damageInterval = tickInterval;
            m_bleedDamageLeft = damage;
            m_bleedDamagePerHit = damagePerTick;
            ResetTime();
            return true;
        }
    }
}
