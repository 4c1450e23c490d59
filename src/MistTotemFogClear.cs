/*
 * A postfix on EnvMan.SetEnv calls Apply each time SetEnv runs. Apply rescans for burning totems
 * every ScanInterval seconds and caches their positions in BurningTotems. On every call it eases
 * the shared _multiplier toward a target from the nearest totem, then scales the fog and cloud
 * values SetEnv has just set.
 */
#nullable enable
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras
{
    [HarmonyPatch(typeof(EnvMan), "SetEnv")]
    internal static class Patch_EnvMan_SetEnv_MistTotemFogClear
    {
        static void Postfix(EnvMan __instance, EnvSetup env, float dt)
        {
            MistTotemFogClear.Apply(__instance, env, dt);
        }
    }

    /// <summary>
    /// After <c>EnvMan.SetEnv</c>, scales <see cref="RenderSettings.fogDensity"/> and the rain cloud
    /// alpha down while the local player is within range of a lit RD_totem_mist.
    /// The effect fades in and out over <c>FadeSeconds</c> and is not applied in the Mistlands.
    /// </summary>
    internal static class MistTotemFogClear
    {
        private const string PrefabName = "RD_totem_mist";
        /// <summary>
        /// Fog is fully cleared within 50 units and fades back over the 15 units out to OuterRadius
        /// at 65.
        /// </summary>
        private const float ClearRadius = 50f;
        private const float FadeWidth = 15f;
        private const float OuterRadius = 65f;
        private const float FadeSeconds = 1.5f;
        private const float ScanInterval = 0.5f;

        /// <summary>
        /// Reused across scans so each scan does not allocate new lists.
        /// </summary>
        private static readonly List<Piece> PieceBuffer = new List<Piece>(64);
        private static readonly List<Vector3> BurningTotems = new List<Vector3>(4);

        private static float _multiplier = 1f;
        private static float _scanTimer;

        internal static void Apply(EnvMan envMan, EnvSetup env, float dt)
        {
            if (Utils.GetMainCamera() == null)
                return;

            Player? player = Player.m_localPlayer;
            if (player == null)
            {
                // With no local player, the state is reset, so the next player starts with
                // unscaled fog. A zero timer forces an immediate scan.
                Reset();
                return;
            }

            Vector3 pos = player.transform.position;

            _scanTimer -= dt;
            if (_scanTimer <= 0f)
            {
                _scanTimer = ScanInterval;
                ScanBurningTotems(pos);
            }

            // In the Mistlands the fog is left untouched.
            bool inMistlands = envMan.GetCurrentBiome() == Heightmap.Biome.Mistlands;
            float target = inMistlands ? 1f : GetTargetMultiplier(pos);
            // The step dt / FadeSeconds makes a full 0-to-1 change take 1.5 s. Example: dt 0.02
            // moves the multiplier about 0.0133 per call.
            _multiplier = Mathf.MoveTowards(_multiplier, target, dt / FadeSeconds);

            // At 1 the values from SetEnv are left untouched.
            if (_multiplier >= 1f)
                return;

            RenderSettings.fogDensity *= _multiplier;
            // The sun fog colour blends from fogColor at multiplier 0 to the environment's sun fog
            // colour at 1.
            Shader.SetGlobalColor(
                EnvMan.s_sunFogColor,
                Color.Lerp(RenderSettings.fogColor, envMan.m_sunFogColor, _multiplier));

            // Scale the rain cloud alpha that SetEnv took from the environment.
            if (envMan.m_clouds != null && envMan.m_clouds.material != null)
                envMan.m_clouds.material.SetFloat(EnvMan.s_rain, env.m_rainCloudAlpha * _multiplier);
        }

        private static void Reset()
        {
            _multiplier = 1f;
            _scanTimer = 0f;
            BurningTotems.Clear();
        }

        private static void ScanBurningTotems(Vector3 position)
        {
            BurningTotems.Clear();
            PieceBuffer.Clear();
            // The 75-unit search radius exceeds OuterRadius (65), so totems slightly beyond the
            // fade edge are already cached as the player moves between scans.
            Piece.GetAllPiecesInRadius(position, 75f, PieceBuffer);

            foreach (Piece piece in PieceBuffer)
            {
                if (piece == null || Utils.GetPrefabName(piece.gameObject) != PrefabName)
                    continue;

                Fireplace? fp = piece.GetComponent<Fireplace>();
                // Only a totem whose Fireplace reports burning counts, so an unlit totem clears
                // nothing.
                if (fp != null && fp.IsBurning())
                    BurningTotems.Add(piece.transform.position);
            }

            PieceBuffer.Clear();
        }

        private static float GetTargetMultiplier(Vector3 position)
        {
            float target = 1f;
            foreach (Vector3 totem in BurningTotems)
            {
                float dist = Vector3.Distance(position, totem);
                // Example: distance 57.5 gives t 0.5 and SmoothStep 0.5. At 50 or less the target
                // is 0, and at 65 or more it is 1. Min over all totems lets the nearest one win,
                // and with none the target stays 1.
                float t = Mathf.InverseLerp(ClearRadius, OuterRadius, dist);
                target = Mathf.Min(target, Mathf.SmoothStep(0f, 1f, t));
            }

            return target;
        }
    }
}
