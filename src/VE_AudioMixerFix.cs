/*
 * Moves audio sources that belong to the rd_extras bundle onto groups of the game's master mixer.
 * Initialize obtains the bundle and starts RouteWhenReady on the plugin; the coroutine records the
 * bundle prefabs' sources and the mixers they use, waits until AudioMan has a master mixer, then
 * checks once per real-time second and reroutes whenever that mixer differs from the last one
 * routed. Each source moves to the master group with the same name, ignoring case, or to SFX.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BepInEx;
using UnityEngine;
using UnityEngine.Audio;

namespace Vikings_Extras;

internal static class VE_AudioMixerFix
{
    private const string BundleName = "rd_extras";
    private const string FallbackGroup = "SFX";

    private static bool _started;

    // Start the coroutine that reroutes bundle audio sources.
    internal static void Initialize(BaseUnityPlugin plugin)
    {
        // _started is set only after the bundle is found, so a call that found no bundle can be
        // retried.
        if (plugin == null || Application.isBatchMode || _started) return;

        var bundle = ItemManager.PrefabManager.RegisterAssetBundle(BundleName, "assets");
        if (bundle == null)
        {
            VELog.Warning($"[VE_AudioMixerFix] Asset bundle '{BundleName}' not found; audio routing skipped.");
            return;
        }

        _started = true;
        plugin.StartCoroutine(RouteWhenReady(bundle));
    }

    private static IEnumerator RouteWhenReady(AssetBundle bundle)
    {
        var audioSources = new HashSet<AudioSource>();
        var usedMixers = new HashSet<AudioMixer>();

        foreach (var prefab in bundle.LoadAllAssets<GameObject>())
        {
            if (prefab == null) continue;

            // The true argument includes sources on inactive children.
            foreach (var audioSource in prefab.GetComponentsInChildren<AudioSource>(true))
            {
                if (audioSource == null) continue;

                audioSources.Add(audioSource);

                var mixerGroup = audioSource.outputAudioMixerGroup;
                // Bundle mixers are remembered so that scene instances, which are separate objects
                // from the prefab sources, can be recognised later by their output mixer.
                if (mixerGroup != null && mixerGroup.audioMixer != null) usedMixers.Add(mixerGroup.audioMixer);
            }
        }

        while (AudioMan.instance == null || AudioMan.instance.m_masterMixer == null)
        {
            yield return null;
        }

        AudioMixer? routedMixer = null;

        while (true)
        {
            var masterMixer = AudioMan.instance != null ? AudioMan.instance.m_masterMixer : null;
            if (masterMixer != null && masterMixer != routedMixer)
            {
                var groupsByName = GetGroupsByName(masterMixer);

                // Without an "SFX" group nothing is routed, and routedMixer stays unchanged so the
                // next tick tries again.
                if (groupsByName.TryGetValue(FallbackGroup, out var fallbackGroup))
                {
                    var sceneSources = Resources.FindObjectsOfTypeAll<AudioSource>();
                    foreach (var sceneSource in sceneSources)
                    {
                        if (sceneSource == null) continue;

                        var mixerGroup = sceneSource.outputAudioMixerGroup;
                        // Sources already on the master mixer are skipped; the set only grows
                        // across passes and nothing is removed from it.
                        if (mixerGroup != null &&
                            mixerGroup.audioMixer != masterMixer &&
                            usedMixers.Contains(mixerGroup.audioMixer))
                        {
                            audioSources.Add(sceneSource);
                        }
                    }

                    var routed = 0;
                    foreach (var audioSource in audioSources)
                    {
                        if (audioSource == null) continue;

                        var mixerGroup = audioSource.outputAudioMixerGroup;
                        // Example: a source on a bundle group named music goes to a master group
                        // named Music if one exists; a source on an unmatched group, or with no
                        // group, goes to SFX.
                        audioSource.outputAudioMixerGroup =
                            mixerGroup != null && groupsByName.TryGetValue(mixerGroup.name, out var matchedGroup)
                                ? matchedGroup
                                : fallbackGroup;

                        routed++;
                    }

                    routedMixer = masterMixer;
                    VELog.Info($"[VE_AudioMixerFix] Routed {routed} audio sources to the game mixer.");
                }
            }

            // Real-time waiting keeps polling while the game's time scale is zero; the loop has no
            // exit.
            yield return new WaitForSecondsRealtime(1f);
        }
    }

    private static Dictionary<string, AudioMixerGroup> GetGroupsByName(AudioMixer mixer)
    {
        var groupsByName = new Dictionary<string, AudioMixerGroup>(StringComparer.OrdinalIgnoreCase);
        foreach (var group in mixer.FindMatchingGroups(string.Empty))
        {
            // Keys ignore case and the first group with a given name wins; later duplicates are
            // dropped.
            if (group != null && !groupsByName.ContainsKey(group.name)) groupsByName[group.name] = group;
        }

        return groupsByName;
    }
}
