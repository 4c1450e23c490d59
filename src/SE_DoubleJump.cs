/*
 * Grants the local player one extra jump in the air while the SE_DoubleJump effect is active. The
 * Jump prefix lets the normal jump run on the ground, in swim depth, while attached or while
 * grappling. Otherwise it builds its own velocity in TryDoSecondJump and skips the original. The
 * static _secondJumpUsed flag allows one air jump until FixedUpdate sees ground or water, or until
 * the local player is destroyed.
 */
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras;

[HarmonyPatch]
internal static class SE_DoubleJump
{
    internal const string EffectName = "SE_DoubleJump";
    private static readonly int DoubleJumpHash = StringExtensionMethods.GetStableHashCode(EffectName);
    private static bool _secondJumpUsed;

    [HarmonyPrefix]
    [HarmonyPatch(typeof(Character), nameof(Character.Jump))]
    private static bool Character_Jump_Prefix(Character __instance)
    {
        // Other characters and remote players always use the original Jump.
        if (__instance is not Player player || player != Player.m_localPlayer)
            return true;

        if (player.IsOnGround() || player.InLiquidSwimDepth() || player.IsAttached() || GrapplingPoint.m_localGrappler)
            return true;

        if (_secondJumpUsed || !HasDoubleJumpEffect(player))
            return true;

        // If the extra jump cannot be made, the original Jump runs and the flag stays clear, so a
        // later press in the same fall can try again.
        if (!TryDoSecondJump(player))
            return true;

        _secondJumpUsed = true;
        return false;
    }

    [HarmonyPostfix]
    [HarmonyPatch(typeof(Player), nameof(Player.FixedUpdate))]
    private static void Player_FixedUpdate_Postfix(Player __instance)
    {
        if (_secondJumpUsed &&
            __instance == Player.m_localPlayer &&
            (__instance.IsOnGround() || __instance.InLiquidSwimDepth()))
        {
            _secondJumpUsed = false;
        }
    }

    [HarmonyPatch(typeof(Player), nameof(Player.OnDestroy))]
    [HarmonyPostfix]
    private static void Player_OnDestroy_Postfix(Player __instance)
    {
        if (__instance == Player.m_localPlayer)
            _secondJumpUsed = false;
    }

    private static bool HasDoubleJumpEffect(Player player) =>
        player.m_seman?.HaveStatusEffect(DoubleJumpHash) == true;

    private static bool TryDoSecondJump(Player player)
    {
        if (player.IsDead() || player.InAttack() || player.IsEncumbered() || player.InDodge() || player.IsKnockedBack() || player.IsStaggering())
            return false;

        bool tired = false;
        // Too little stamina does not cancel the jump. It flashes the stamina bar and marks the
        // jump as tired, which weakens it by m_jumpForceTiredFactor and skips the skill raise.
        float stamina = player.m_jumpStaminaUsage;
        if (!player.HaveStamina(stamina))
        {
            Hud.instance?.StaminaBarEmptyFlash();
            tired = true;
        }

        float speedFactor = player.m_speed;
        player.m_seman?.ApplyStatusEffectSpeedMods(ref speedFactor, player.m_currentVel);
        // A speed factor at or below zero after status modifiers also counts as tired.
        if (speedFactor <= 0f) tired = true;

        float multiplier = 0f;
        Skills skills = player.GetSkills();
        if (skills != null)
        {
            multiplier = skills.GetSkillFactor(Skills.SkillType.Jump);
            if (!tired)
                player.RaiseSkill(Skills.SkillType.Jump);
        }

        Rigidbody? rigid = player.m_body;
        if (rigid == null) return false;

        Vector3 velocity = rigid.linearVelocity;
        Vector3 up = Vector3.up;

        // Example: m_jumpForce 8 with a skill factor of 0.5 gives 1.2 × 8 = 9.6. When falling at
        // −3 the upward speed is raised by 12.6 to 9.6, while when rising at 11 it is left
        // unchanged.
        float skillFactor = 1f + multiplier * 0.4f;
        float jumpUp = player.m_jumpForce * skillFactor;
        float upSpeed = Vector3.Dot(up, velocity);

        if (upSpeed < jumpUp)
            velocity += up * (jumpUp - upSpeed);

        float jumpForward = player.m_jumpForceForward * skillFactor;
        velocity += player.m_moveDir * jumpForward;

        if (tired)
            velocity *= player.m_jumpForceTiredFactor;

        player.m_seman?.ApplyStatusEffectJumpMods(ref velocity);
        // Aborts only when no component is positive, such as after jump modifiers reduce the
        // velocity to zero.
        if (velocity.x <= 0f && velocity.y <= 0f && velocity.z <= 0f)
            return false;

        player.ForceJump(velocity, true);

        return true;
    }
}
