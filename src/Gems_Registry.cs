/*
 * Loads nine items from the "rd_extras" bundle, each with its config entries turned off. No
 * recipe, crafting station or shader swap is set for them here. This differs from the other item
 * registries, which queue every prefab for the Unity shader swap.
 */
using HarmonyLib;
using UnityEngine;
using BepInEx.Configuration;

namespace Vikings_Extras;

public static class Gems_Registry
{
    /// <summary>
    /// Each brace block builds one item by its exact bundle prefab name. The braces let ItemConfig
    /// be declared again in the next block.
    /// </summary>
    public static void RegisterGems()
    {
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Gem_Ashlands", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Gem_Floresta", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Gem_Mistlands", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Gem_Montanha", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Gem_Pantano", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Gem_Planicie", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Gem_Prado", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Gem_Negra", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Gem_Life", "assets");
        // This last block only builds the item and turns off its config, like the eight before it;
        // no other step runs.
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        }
    }
}
