/*
 * When the Jewelcrafting API is loaded, freshly crafted items whose prefab is on a fixed list get
 * three empty gem sockets. The DoCrafting prefix checks the recipe's prefab and records the
 * player's inventory items before crafting in a CraftState, which Harmony hands to the postfix
 * through __state. The postfix treats every item not in that record that matches the recipe as the
 * craft result. It sets three null gems on such an item unless it already has exactly three empty
 * sockets.
 */
#nullable enable
using System;
using System.Collections.Generic;
using HarmonyLib;

namespace Vikings_Extras
{
    internal static class JewelcraftingSockets
    {
        /// <summary>
        /// Uses the default string comparer, which is case-sensitive. It is checked against the
        /// recipe prefab's name in the prefix and against the item's drop prefab name when sockets
        /// are applied.
        /// </summary>
        private static readonly HashSet<string> TargetPrefabs = new HashSet<string>
        {
            "RD_sword_blooddrinker_01",
            "RD_sword_blooddrinker_02",
            "RD_sword_blooddrinker_03",
            "RD_sword_blooddrinker_04",
            "RD_cleaver_bleeding_01",
            "RD_cleaver_bleeding_02",
            "RD_cleaver_bleeding_03",
            "RD_cleaver_bleeding_04",
            "RD_bow_special_slash_01",
            "RD_bow_special_slash_02",
            "RD_bow_special_slash_03",
            "RD_bow_special_slash_04",
            "RD_bow_special_pierce_01",
            "RD_bow_special_pierce_02",
            "RD_bow_special_pierce_03",
            "RD_bow_special_pierce_04",
            "RD_bow_special_blunt_01",
            "RD_bow_special_blunt_02",
            "RD_bow_special_blunt_03",
            "RD_bow_special_blunt_04",
            "RD_blood_staff_01",
            "RD_blood_staff_02",
            "RD_blood_staff_03",
            "RD_blood_staff_04",
            "RD_elemental_staff_01",
            "RD_elemental_staff_02",
            "RD_elemental_staff_03",
            "RD_elemental_staff_04",
            "RD_helmet_alwaysday",
            "RD_double_jump",
            "RD_cinto_luz",
            "RD_cinto_odin",
            "RD_cinto_necromancer",
            "RD_cinto_elemental",
            "RD_cinto_arqueiro",
            "RD_cinto_guerreiro",
            "RD_cinto_havvind",
            "RD_picareta_ind_bronze",
            "RD_picareta_ind_ferro",
            "RD_picareta_ind_blackmetal",
            "RD_picareta_ind_odin",
            "RD_machado_ind_odin",
            "RD_capa_odin",
            "RD_capa_da_luz",
            "RD_capa_chuva",
            "RD_chest_summoner_special_01",
            "RD_helmet_summoner_special_01",
            "RD_legs_summoner_special_01",
            "RD_cape_summoner_special_01",
            "RD_chest_summoner_special_02",
            "RD_helmet_summoner_special_02",
            "RD_legs_summoner_special_02",
            "RD_cape_summoner_special_02",
            "RD_chest_summoner_special_03",
            "RD_helmet_summoner_special_03",
            "RD_legs_summoner_special_03",
            "RD_cape_summoner_special_03",
            "RD_chest_summoner_special_04",
            "RD_helmet_summoner_special_04",
            "RD_legs_summoner_special_04",
            "RD_cape_summoner_special_04",
            "RD_helmet_warrior_special_01",
            "RD_chest_warrior_special_01",
            "RD_legs_warrior_special_01",
            "RD_cape_warrior_special_01",
            "RD_helmet_warrior_special_02",
            "RD_chest_warrior_special_02",
            "RD_legs_warrior_special_02",
            "RD_cape_warrior_special_02",
            "RD_helmet_warrior_special_03",
            "RD_chest_warrior_special_03",
            "RD_legs_warrior_special_03",
            "RD_cape_warrior_special_03",
            "RD_helmet_warrior_special_04",
            "RD_chest_warrior_special_04",
            "RD_legs_warrior_special_04",
            "RD_cape_warrior_special_04",
            "RD_chest_mage_special_01",
            "RD_helmet_mage_special_01",
            "RD_legs_mage_special_01",
            "RD_cape_mage_special_01",
            "RD_chest_mage_special_02",
            "RD_helmet_mage_special_02",
            "RD_legs_mage_special_02",
            "RD_cape_mage_special_02",
            "RD_chest_mage_special_03",
            "RD_helmet_mage_special_03",
            "RD_legs_mage_special_03",
            "RD_cape_mage_special_03",
            "RD_chest_mage_special_04",
            "RD_helmet_mage_special_04",
            "RD_legs_mage_special_04",
            "RD_cape_mage_special_04",
            "RD_helmet_archer_special_01",
            "RD_chest_archer_special_01",
            "RD_legs_archer_special_01",
            "RD_cape_archer_special_01",
            "RD_helmet_archer_special_02",
            "RD_chest_archer_special_02",
            "RD_legs_archer_special_02",
            "RD_cape_archer_special_02",
            "RD_helmet_archer_special_03",
            "RD_chest_archer_special_03",
            "RD_legs_archer_special_03",
            "RD_cape_archer_special_03",
            "RD_helmet_archer_special_04",
            "RD_chest_archer_special_04",
            "RD_legs_archer_special_04",
            "RD_cape_archer_special_04"
        };

        /// <summary>
        /// Returns false for null, so callers can pass a possibly null prefab name directly.
        /// </summary>
        private static bool IsTargetPrefabName(string? prefabName)
        {
            if (prefabName == null)
            {
                return false;
            }

            return TargetPrefabs.Contains(prefabName);
        }

        /// <summary>
        /// Counts as already done only when GetGems returns exactly three entries, all null. Any
        /// other case returns false and leads ApplySocketsIfNeeded to call SetGems, such as null,
        /// two or four entries, or any gem set.
        /// </summary>
        private static bool HasDesiredSockets(ItemDrop.ItemData itemData)
        {
            if (!Jewelcrafting.API.IsLoaded())
            {
                return false;
            }

            List<Jewelcrafting.API.GemInfo?>? gems = Jewelcrafting.API.GetGems(itemData);
            return gems != null && gems.Count == 3 && gems[0] == null && gems[1] == null && gems[2] == null;
        }

        /// <summary>
        /// Tries three tests in order: the same prefab object, then the drop prefab's name against
        /// the recipe prefab name, then the shared m_name against the recipe's ItemDrop. Because
        /// the first test returns whenever both prefabs are non-null, the name test is reached only
        /// when recipePrefab is null.
        /// </summary>
        private static bool IsMatchingCraftResult(ItemDrop.ItemData? itemData, UnityEngine.GameObject recipePrefab, string recipePrefabName)
        {
            if (itemData == null)
            {
                return false;
            }

            if (itemData.m_dropPrefab != null && recipePrefab != null)
            {
                return itemData.m_dropPrefab == recipePrefab;
            }

            if (itemData.m_dropPrefab != null && !string.IsNullOrEmpty(recipePrefabName))
            {
                return itemData.m_dropPrefab.name == recipePrefabName;
            }

            if (itemData.m_shared == null || recipePrefab == null)
            {
                return false;
            }

            // This fallback covers items without a drop prefab, comparing the shared item names
            // through the recipe prefab's ItemDrop component.
            ItemDrop recipeItemDrop = recipePrefab.GetComponent<ItemDrop>();
            if (recipeItemDrop == null || recipeItemDrop.m_itemData == null || recipeItemDrop.m_itemData.m_shared == null)
            {
                return false;
            }

            return itemData.m_shared.m_name == recipeItemDrop.m_itemData.m_shared.m_name;
        }

        private static void ApplySocketsIfNeeded(ItemDrop.ItemData? itemData, UnityEngine.GameObject? recipePrefab)
        {
            if (!Jewelcrafting.API.IsLoaded() || itemData == null || recipePrefab == null)
            {
                return;
            }

            // A missing drop prefab is filled in with the recipe prefab, changing the item itself.
            // The target-list check below then uses the recipe prefab's name.
            if (itemData.m_dropPrefab == null)
            {
                itemData.m_dropPrefab = recipePrefab;
            }

            if (itemData.m_dropPrefab == null)
            {
                return;
            }

            if (itemData.m_shared == null)
            {
                return;
            }

            if (!IsTargetPrefabName(itemData.m_dropPrefab.name))
            {
                return;
            }

            if (HasDesiredSockets(itemData))
            {
                return;
            }

            // Three null entries mean three sockets with no gems, which is the exact shape
            // HasDesiredSockets accepts, so a second pass leaves the item alone.
            Jewelcrafting.API.SetGems(itemData, new List<Jewelcrafting.API.GemInfo?> { null, null, null });
        }

        /// <summary>
        /// Created by the prefix and read by the postfix of the same DoCrafting call. ShouldProcess
        /// stays false unless every prefix check passes.
        /// </summary>
        private sealed class CraftState
        {
            public bool ShouldProcess;
            public UnityEngine.GameObject? RecipePrefab;
            public string? RecipePrefabName;
            /// <summary>
            /// Holds the item instances present before crafting. The postfix skips anything found
            /// here and looks only at new entries.
            /// </summary>
            public readonly HashSet<ItemDrop.ItemData> BeforeItems = new HashSet<ItemDrop.ItemData>();
        }

        /// <summary>
        /// DoCrafting is named by string, and Harmony finds Prefix and Postfix in this nested class
        /// by their method names.
        /// </summary>
        [HarmonyPatch(typeof(InventoryGui), "DoCrafting")]
        private static class Patch_InventoryGui_DoCrafting
        {
            private static void Prefix(InventoryGui __instance, Player player, ref CraftState __state)
            {
                // The state is assigned before any early return, so the postfix always receives an
                // object. Its default ShouldProcess of false makes the postfix do nothing.
                __state = new CraftState();

                if (!Jewelcrafting.API.IsLoaded() || __instance == null || player == null)
                {
                    return;
                }

                Recipe? recipe = __instance.m_craftRecipe;
                if (recipe == null || recipe.m_item == null)
                {
                    return;
                }

                // The recipe's ItemDrop game object is the prefab compared against the target list
                // and later against crafted items.
                UnityEngine.GameObject? recipePrefab = recipe.m_item.gameObject;
                if (recipePrefab == null || !IsTargetPrefabName(recipePrefab.name))
                {
                    return;
                }

                __state.ShouldProcess = true;
                __state.RecipePrefab = recipePrefab;
                __state.RecipePrefabName = recipePrefab.name;

                // Records the inventory before the original DoCrafting runs. Only recipes on the
                // target list pay for this snapshot.
                List<ItemDrop.ItemData> items = player.GetInventory().GetAllItems();
                for (int i = 0; i < items.Count; i++)
                {
                    __state.BeforeItems.Add(items[i]);
                }
            }

            private static void Postfix(Player player, CraftState __state)
            {
                // Stops unless the prefix marked this craft for processing and recorded a recipe
                // prefab.
                if (__state == null || !__state.ShouldProcess || player == null || __state.RecipePrefab == null)
                {
                    return;
                }

                List<ItemDrop.ItemData> afterItems = player.GetInventory().GetAllItems();
                for (int i = 0; i < afterItems.Count; i++)
                {
                    ItemDrop.ItemData item = afterItems[i];
                    // Items already in the inventory before crafting are skipped, so existing gear
                    // is never touched.
                    if (__state.BeforeItems.Contains(item))
                    {
                        continue;
                    }

                    // A new item that does not match the recipe is ignored, so other items that
                    // arrive during the call get no sockets.
                    if (!IsMatchingCraftResult(item, __state.RecipePrefab, __state.RecipePrefabName))
                    {
                        continue;
                    }

                    ApplySocketsIfNeeded(item, __state.RecipePrefab);
                }
            }
        }
    }
}
