/*
 * Gives newly crafted copies of the listed items three empty Jewelcrafting gem sockets. A Harmony
 * prefix on InventoryGui.DoCrafting reads the pending recipe through a private-field accessor. If
 * the recipe's result prefab is in the target set, the prefix snapshots the player's inventory
 * into a CraftState, which Harmony hands to the postfix as __state. The postfix then checks each
 * item that was not in the snapshot, keeps those that match the recipe prefab, and writes three
 * empty sockets on any that lack that exact layout. Nothing is done while the Jewelcrafting API
 * reports it is not loaded.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras;

internal static class Code_JewelcraftingSockets
{
    /// <summary>
    /// Exact prefab names, compared case-sensitively by the default string comparer, whose crafted
    /// items get sockets. Both the prefix and ApplySocketsIfNeeded test against this set, so a
    /// prefab missing from it is never given sockets.
    /// </summary>
    private static readonly HashSet<string> TargetPrefabs = new HashSet<string>
    {
        // Blooddrinker.
        "RD_sword_blooddrinker_01","RD_sword_blooddrinker_02","RD_sword_blooddrinker_03","RD_sword_blooddrinker_04",

        // feather cleaver.
        "RD_cleaver_bleeding_01","RD_cleaver_bleeding_02","RD_cleaver_bleeding_03","RD_cleaver_bleeding_04",

        // special bow slashing
        "RD_bow_special_slash_01","RD_bow_special_slash_02","RD_bow_special_slash_03","RD_bow_special_slash_04",

        // special bow pierce
        "RD_bow_special_pierce_01","RD_bow_special_pierce_02","RD_bow_special_pierce_03","RD_bow_special_pierce_04",

        // special bow blunt
        "RD_bow_special_blunt_01","RD_bow_special_blunt_02","RD_bow_special_blunt_03","RD_bow_special_blunt_04",

        // Blood Staff.
        "RD_blood_staff_01","RD_blood_staff_02","RD_blood_staff_03","RD_blood_staff_04",

        // fire staff.
        "RD_elemental_staff_01","RD_elemental_staff_02","RD_elemental_staff_03","RD_elemental_staff_04",

        // superior alwaysday.
        "RD_helmet_alwaysday",

        // aurar jump.
        "RD_double_jump",

        // aurar belts.
        "RD_cinto_luz","RD_cinto_odin","RD_cinto_necromancer","RD_cinto_elemental","RD_cinto_arqueiro","RD_cinto_guerreiro","RD_cinto_havvind",

        // Pickaxes indestructible.
        "RD_picareta_ind_bronze","RD_picareta_ind_ferro","RD_picareta_ind_blackmetal","RD_picareta_ind_odin",

        // Axe indestructible.
        "RD_machado_ind_odin",

        // capes special.
        "RD_capa_odin","RD_capa_da_luz","RD_capa_chuva",

        // aurar pieces #summoner.
        "RD_chest_summoner_special_01","RD_helmet_summoner_special_01","RD_legs_summoner_special_01","RD_cape_summoner_special_01",
        "RD_chest_summoner_special_02","RD_helmet_summoner_special_02","RD_legs_summoner_special_02","RD_cape_summoner_special_02",
        "RD_chest_summoner_special_03","RD_helmet_summoner_special_03","RD_legs_summoner_special_03","RD_cape_summoner_special_03",
        "RD_chest_summoner_special_04","RD_helmet_summoner_special_04","RD_legs_summoner_special_04","RD_cape_summoner_special_04",

        // Aurar Warrior.
        "RD_helmet_warrior_special_01","RD_chest_warrior_special_01","RD_legs_warrior_special_01","RD_cape_warrior_special_01",
        "RD_helmet_warrior_special_02","RD_chest_warrior_special_02","RD_legs_warrior_special_02","RD_cape_warrior_special_02",
        "RD_helmet_warrior_special_03","RD_chest_warrior_special_03","RD_legs_warrior_special_03","RD_cape_warrior_special_03",
        "RD_helmet_warrior_special_04","RD_chest_warrior_special_04","RD_legs_warrior_special_04","RD_cape_warrior_special_04",

        // Aurar Mage.
        "RD_chest_mage_special_01","RD_helmet_mage_special_01","RD_legs_mage_special_01","RD_cape_mage_special_01",
        "RD_chest_mage_special_02","RD_helmet_mage_special_02","RD_legs_mage_special_02","RD_cape_mage_special_02",
        "RD_chest_mage_special_03","RD_helmet_mage_special_03","RD_legs_mage_special_03","RD_cape_mage_special_03",
        "RD_chest_mage_special_04","RD_helmet_mage_special_04","RD_legs_mage_special_04","RD_cape_mage_special_04",

        // Aurar Archer.
        "RD_helmet_archer_special_01","RD_chest_archer_special_01","RD_legs_archer_special_01","RD_cape_archer_special_01",
        "RD_helmet_archer_special_02","RD_chest_archer_special_02","RD_legs_archer_special_02","RD_cape_archer_special_02",
        "RD_helmet_archer_special_03","RD_chest_archer_special_03","RD_legs_archer_special_03","RD_cape_archer_special_03",
        "RD_helmet_archer_special_04","RD_chest_archer_special_04","RD_legs_archer_special_04","RD_cape_archer_special_04",
    };

    /// <summary>
    /// Per-call data passed from the prefix to the postfix through Harmony's __state; a new
    /// instance is created for every DoCrafting call.
    /// </summary>
    private sealed class CraftState
    {
        /// <summary>
        /// Set only after the prefix has found a target recipe and taken the snapshot; the postfix
        /// returns at once while it is false.
        /// </summary>
        public bool ShouldProcess;
        public GameObject? RecipePrefab;
        public string? RecipePrefabName;
        /// <summary>
        /// Inventory items present before crafting, matched through ItemData's Equals and
        /// GetHashCode; an item absent from this set after crafting is treated as new.
        /// </summary>
        public readonly HashSet<ItemDrop.ItemData> BeforeItems = new HashSet<ItemDrop.ItemData>();
    }

    private static bool IsTargetPrefabName(string prefabName)
    {
        if (prefabName == null) return false;
        return TargetPrefabs.Contains(prefabName);
    }

    /// <summary>
    /// True only when the item already holds exactly three sockets and all three are empty, which
    /// is the layout ApplySocketsIfNeeded writes. A null list, any other count, or a filled socket
    /// gives false.
    /// </summary>
    private static bool HasDesiredSockets(ItemDrop.ItemData itemData)
    {
        if (!Jewelcrafting.API.IsLoaded())
        {
            return false;
        }

        List<Jewelcrafting.API.GemInfo?> currentGems = Jewelcrafting.API.GetGems(itemData);
        return currentGems is { Count: 3 } &&
               currentGems[0] is null &&
               currentGems[1] is null &&
               currentGems[2] is null;
    }

    /// <summary>
    /// Decides whether a new inventory item is this recipe's output by trying three tests in order
    /// and returning the first that applies: drop prefab reference, then drop prefab name, then the
    /// shared m_name read from the prefab's ItemDrop.
    /// </summary>
    private static bool IsMatchingCraftResult(ItemDrop.ItemData? itemData, GameObject? recipePrefab, string? recipePrefabName)
    {
        if (itemData == null)
        {
            return false;
        }

        // Most reliable: if the item was already created from the prefab, compare prefab reference.
        if (itemData.m_dropPrefab != null && recipePrefab != null)
        {
            return itemData.m_dropPrefab == recipePrefab;
        }

        // Fallback: compare by prefab name when the drop prefab is available on the item.
        if (itemData.m_dropPrefab != null && !string.IsNullOrEmpty(recipePrefabName))
        {
            // This branch is reached when the item has a drop prefab but recipePrefab is null, so
            // the decision rests on the name alone.
            return itemData.m_dropPrefab.name == recipePrefabName;
        }

        // Last resort: compare by shared item name. Used only if the drop prefab is not assigned yet.
        if (itemData.m_shared == null || recipePrefab == null)
        {
            // This point is reached only when the item has no drop prefab yet. Without shared data
            // or a recipe prefab there is nothing left to compare.
            return false;
        }

        var prefabItemDrop = recipePrefab.GetComponent<ItemDrop>();
        if (prefabItemDrop == null || prefabItemDrop.m_itemData == null || prefabItemDrop.m_itemData.m_shared == null)
        {
            return false;
        }

        // Plain string equality, so the names must match exactly, including case.
        return itemData.m_shared.m_name == prefabItemDrop.m_itemData.m_shared.m_name;
    }

    /// <summary>
    /// Writes three empty sockets onto a crafted target item unless it already has them. It returns
    /// early when the API is not loaded, an argument is null, shared data is missing, or the prefab
    /// is not a target.
    /// </summary>
    private static void ApplySocketsIfNeeded(ItemDrop.ItemData itemData, GameObject? recipePrefab)
    {
        if (!Jewelcrafting.API.IsLoaded() || itemData == null || recipePrefab == null)
        {
            return;
        }

        // Some prefabs complete their drop prefab / shared data slightly after instantiation.
        // Only touch items that already match one of the target prefabs.
        if (itemData.m_dropPrefab == null)
        {
            // Filling in the recipe prefab here gives the target-name check below a prefab name to
            // test.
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

        // The name tested is the item's own drop prefab, not the recipe's. An item whose drop
        // prefab was already set to a non-target prefab is therefore left unchanged.
        if (!IsTargetPrefabName(itemData.m_dropPrefab.name))
        {
            return;
        }

        // An item already in the desired layout is skipped, so SetGems is not called again for it.
        if (HasDesiredSockets(itemData))
        {
            return;
        }

        // Three null GemInfo entries, the same layout HasDesiredSockets looks for.
        Jewelcrafting.API.SetGems(itemData, new List<Jewelcrafting.API.GemInfo?>
        {
            null,
            null,
            null
        });
    }

    /// <summary>
    /// Built once and reused on every craft to read InventoryGui's private m_craftRecipe field.
    /// </summary>
    private static readonly AccessTools.FieldRef<InventoryGui, Recipe> CraftRecipeRef =
        AccessTools.FieldRefAccess<InventoryGui, Recipe>("m_craftRecipe");

    [HarmonyPatch(typeof(InventoryGui), "DoCrafting")]
    private static class Patch_InventoryGui_DoCrafting
    {
        /// <summary>
        /// Runs before DoCrafting. __state is assigned first so the postfix always receives an
        /// instance, even after an early return; ShouldProcess stays false unless the recipe's item
        /// prefab is a target.
        /// </summary>
        private static void Prefix(InventoryGui __instance, Player player, ref CraftState __state)
        {
            __state = new CraftState();

            if (!Jewelcrafting.API.IsLoaded() || __instance == null || player == null)
            {
                return;
            }

            var recipe = CraftRecipeRef.Invoke(__instance);
            if (recipe == null || recipe.m_item == null)
            {
                return;
            }

            // The recipe's m_item is an ItemDrop component, and its GameObject is the prefab that
            // new items are compared against later.
            GameObject? recipePrefab = recipe.m_item.gameObject;
            if (recipePrefab == null || !IsTargetPrefabName(recipePrefab.name))
            {
                return;
            }

            __state.ShouldProcess = true;
            __state.RecipePrefab = recipePrefab;
            __state.RecipePrefabName = recipePrefab.name;

            // Snapshot of every item held before crafting; the postfix treats anything outside it
            // as possible crafted output.
            var inventory = player.GetInventory();
            List<ItemDrop.ItemData> before = inventory.GetAllItems();
            for (int i = 0; i < before.Count; i++)
            {
                __state.BeforeItems.Add(before[i]);
            }
        }

        /// <summary>
        /// Runs after DoCrafting with the same CraftState. Example: with 10 items before and 11
        /// after, only the one new item is tested, and if its drop prefab is the recipe prefab it
        /// receives three empty sockets.
        /// </summary>
        private static void Postfix(Player player, CraftState __state)
        {
            if (__state == null || !__state.ShouldProcess || player == null || __state.RecipePrefab == null)
            {
                return;
            }

            var inventory = player.GetInventory();
            List<ItemDrop.ItemData> after = inventory.GetAllItems();

            for (int i = 0; i < after.Count; i++)
            {
                ItemDrop.ItemData afterItem = after[i];
                if (__state.BeforeItems.Contains(afterItem))
                {
                    continue;
                }

                if (!IsMatchingCraftResult(afterItem, __state.RecipePrefab, __state.RecipePrefabName))
                {
                    continue;
                }

                ApplySocketsIfNeeded(afterItem, __state.RecipePrefab);
            }
        }
    }
}
