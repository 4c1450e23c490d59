/*
 * After every SpawnSystem Awake, walks each spawn list on the system and rewrites the settings of
 * every entry whose prefab name is exactly Serpent. Other entries are left unchanged. All values
 * are fixed assignments or a bitwise OR, so repeated Awake calls give the same result.
 */
using BepInEx;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras
{
    [HarmonyPatch(typeof(SpawnSystem), "Awake")]
    internal static class WaterMobBiomeSpawn
    {
        static void Postfix(SpawnSystem __instance)
        {
            if (!__instance) return;

            // SpawnSystemList contains List<SpawnSystem.SpawnData> m_spawners
            if (__instance.m_spawnLists == null || __instance.m_spawnLists.Count == 0) return;

            foreach (var list in __instance.m_spawnLists)
            {
                if (list?.m_spawners == null || list.m_spawners.Count == 0) continue;

                foreach (var spawn in list.m_spawners)
                {
                    // Entries without a prefab are skipped so that reading the name below cannot
                    // fail.
                    if (spawn?.m_prefab == null) continue;

                    var prefabName = spawn.m_prefab.name;

                    if (prefabName == "Serpent")
                    {
                        ApplySerpent(spawn);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Serpent (sea serpent): day/night, below sea level and gated by ocean depth,
        /// which biases spawns towards open water.
        /// </summary>
        private static void ApplySerpent(SpawnSystem.SpawnData spawn)
        {
            // The OR keeps the biomes already set and adds Plains and Mistlands.
            spawn.m_biome |= Heightmap.Biome.Plains | Heightmap.Biome.Mistlands;
            spawn.m_minAltitude = -1000f;
            // The altitude range ends just under zero, so spawns fall below sea level. The ocean
            // depth range of 10 to 200 narrows them further.
            spawn.m_maxAltitude = -0.5f;
            spawn.m_minOceanDepth = 10f;
            spawn.m_maxOceanDepth = 200f;
            spawn.m_spawnChance = 35f;
            spawn.m_groupSizeMin = 1;
            spawn.m_groupSizeMax = 1;
            spawn.m_spawnInterval = 300f;
            // This entry keeps at most one serpent at a time and rolls every 300 seconds with
            // chance 35.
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
