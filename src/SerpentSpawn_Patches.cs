/*
 * Widens where serpents spawn, as a Harmony postfix on SpawnSystem.Awake that rewrites every spawn
 * entry whose prefab is named exactly Serpent. It runs on each SpawnSystem's awake. ApplySerpent
 * sets fixed values and ORs in fixed biome flags, so applying it again to an entry changes
 * nothing.
 */
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras
{
    [HarmonyPatch(typeof(SpawnSystem), "Awake")]
     internal static class SerpentSpawn_Patches
    {
        private static void Postfix(SpawnSystem __instance)
        {
            if (!__instance) return;
            if (__instance.m_spawnLists == null || __instance.m_spawnLists.Count == 0) return;
            foreach (var list in __instance.m_spawnLists)
            {
                if (list?.m_spawners == null || list.m_spawners.Count == 0)
                    continue;

                foreach (var spawn in list.m_spawners)
                {
                    if (spawn?.m_prefab == null)
                        continue;

                    string name = spawn.m_prefab.name;
                    if (name == "Serpent")            ApplySerpent(spawn);
                }
            }
        }

        private static void ApplySerpent(SpawnSystem.SpawnData spawn)
        {
            // The OR keeps the entry's existing biomes and adds Plains and Mistlands.
            spawn.m_biome |= (Heightmap.Biome.Plains | Heightmap.Biome.Mistlands);

            spawn.m_minAltitude = -1000f;
            // Altitude from -1000 to -0.5 and ocean depth from 10 to 200 limit spawns to water of
            // at least that depth.
            spawn.m_maxAltitude = -0.5f;
            spawn.m_minOceanDepth = 10f;
            spawn.m_maxOceanDepth = 200f;

            // Chance 35, groups of exactly one, interval 300 and at most one spawned, by day and
            // night, in or out of forest, never in lava.
            spawn.m_spawnChance = 35f;
            spawn.m_groupSizeMin = 1;
            spawn.m_groupSizeMax = 1;
            spawn.m_spawnInterval = 300f;
            spawn.m_maxSpawned = 1;
            spawn.m_spawnAtDay = true;
            spawn.m_spawnAtNight = true;

            spawn.m_inForest = true;
            spawn.m_outsideForest = true;

            spawn.m_inLava = false;
            spawn.m_outsideLava = true;
        }
    }
}
