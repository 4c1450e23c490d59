/*
 * Gives the local player a daytime look while either of two status effects is active. A Harmony
 * prefix on EnvMan.SetEnv forces the day intensity to 1 and the other three to 0, saves
 * m_smoothDayFraction and pins it. It records that it acted in the shared State, and the matching
 * postfix reads that flag to grade the lighting at night and then put the saved fraction back.
 * HasEffect gates both steps, and the two color helpers do the night grading.
 */
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras;

/// <summary>
/// Always-day buff: while the local player has it, SetEnv is driven with full day intensity.
/// m_smoothDayFraction is pinned to 0.5 during SetEnv and restored afterwards.
/// At night the resulting light, fog and ambient colors are dimmed, desaturated and cooled a bit.
/// </summary>
[HarmonyPatch]
internal static class SE_AlwaysDay
{
    internal const string EffectName01 = "SE_AlwaysDay_01";
    internal const string EffectName02 = "SE_AlwaysDay_02";
    private static readonly int AlwaysDayHash01 = StringExtensionMethods.GetStableHashCode(EffectName01);
    private static readonly int AlwaysDayHash02 = StringExtensionMethods.GetStableHashCode(EffectName02);

    /// <summary>
    /// True only when a local player with a status manager carries either effect hash. Without a
    /// local player or status manager it returns false, so SetEnv runs unchanged.
    /// </summary>
    private static bool HasEffect()
    {
        Player p = Player.m_localPlayer;
        if (!p) return false;
        SEMan? se = p.m_seman;
        if (se == null) return false;
        return se.HaveStatusEffect(AlwaysDayHash01) || se.HaveStatusEffect(AlwaysDayHash02);
    }

    [HarmonyPatch(typeof(EnvMan), nameof(EnvMan.SetEnv))]
    private static class EnvMan_SetEnv_Patch
    {
        /// <summary>
        /// Carried from Prefix to Postfix through Harmony's __state. Active stays false unless the
        /// prefix changed something, so the postfix only ever restores a value it saved itself.
        /// </summary>
        private struct State
        {
            public bool Active;
            public float OldSmooth;
        }

        private static void Prefix(EnvMan __instance,
                                   ref float dayInt, ref float nightInt, ref float morningInt, ref float eveningInt,
                                   ref State __state)
        {
            // Reset first so a call without the effect leaves Active false and the postfix returns
            // at once.
            __state = default;
            if (!HasEffect()) return;

            __state.Active = true;
            __state.OldSmooth = __instance.m_smoothDayFraction;
            __instance.m_smoothDayFraction = 0.5f;

            // Day at 1 and the other three weights at 0 make SetEnv blend only the day values.
            dayInt = 1f;
            nightInt = 0f;
            morningInt = 0f;
            eveningInt = 0f;
        }

        private static void Postfix(EnvMan __instance, ref State __state)
        {
            if (!__state.Active) return;

            // Night grading example: a pure red light (1, 0, 0) has grayscale 0.299. Desaturate at
            // 0.10 gives about (0.930, 0.030, 0.030), and CoolShift at 0.08 then gives about
            // (0.929, 0.103, 0.108).
            if (EnvMan.IsNight())
            {
                if (__instance.m_dirLight)
                {
                    __instance.m_dirLight.intensity *= 0.88f;
                    Color dl = __instance.m_dirLight.color;
                    dl = Desaturate(dl, 0.10f);
                    dl = CoolShift(dl, 0.08f);
                    __instance.m_dirLight.color = dl;
                }

                RenderSettings.fogDensity *= 1.08f;
                Color fog = RenderSettings.fogColor;
                fog = Desaturate(fog, 0.10f);
                fog = CoolShift(fog, 0.08f);
                RenderSettings.fogColor = fog;

                Color amb = RenderSettings.ambientLight;
                // Multiplying the Color also scales its alpha by 0.92.
                amb *= 0.92f;
                amb = Desaturate(amb, 0.10f);
                amb = CoolShift(amb, 0.08f);
                RenderSettings.ambientLight = amb;

                // Pushes the adjusted values into the global shader colors. The sun term is light
                // color times intensity, or black when there is no directional light.
                Shader.SetGlobalColor("_SunColor",
                    __instance.m_dirLight != null
                        ? __instance.m_dirLight.color * __instance.m_dirLight.intensity
                        : Color.black);
                Shader.SetGlobalColor("_AmbientColor", RenderSettings.ambientLight);
                Shader.SetGlobalColor("_SunFogColor", RenderSettings.fogColor);
            }

            // Restored on every active call, night or day, so code reading m_smoothDayFraction
            // outside SetEnv sees the real value and not the pinned 0.5.
            __instance.m_smoothDayFraction = __state.OldSmooth;
        }
    }

    /// <summary>
    /// Moves each channel toward the color's luminance by amount01 and keeps alpha. At 0 the color
    /// is unchanged, and at 1 it is full gray.
    /// </summary>
    private static Color Desaturate(Color c, float amount01)
    {
        float gray = c.grayscale;
        return new Color(
            Mathf.Lerp(c.r, gray, amount01),
            Mathf.Lerp(c.g, gray, amount01),
            Mathf.Lerp(c.b, gray, amount01),
            c.a);
    }

    /// <summary>
    /// Blends toward a fixed pale blue, so it also lifts dark colors: black becomes about (0.074,
    /// 0.075, 0.08) at 0.08.
    /// </summary>
    private static Color CoolShift(Color c, float amount01)
    {
        Color cool = new Color(0.92f, 0.94f, 1.0f, c.a);
        return new Color(
            Mathf.Lerp(c.r, cool.r, amount01),
            Mathf.Lerp(c.g, cool.g, amount01),
            Mathf.Lerp(c.b, cool.b, amount01),
            c.a);
    }
}
