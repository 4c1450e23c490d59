/*
 * Loads five items from the "rd_extras" asset bundle, each crafted at the "RD_forge_aurar_equip"
 * station for a rising amount of "RD_Aurar_ouro", and adds terrain operations to the game's
 * ObjectDB. RegisterTerrainOp takes an ObjectDB and walks its item list. For each item whose
 * shared data names a prefab in m_spawnOnHitTerrain, it takes that prefab's TerrainOp. It adds
 * each TerrainOp not already in db.m_terrainOps, then refreshes the registers once if anything was
 * added.
 */
using System.Linq;
using HarmonyLib;
using UnityEngine;
using BepInEx.Configuration;

namespace Vikings_Extras;

public static class Axe_Pickaxe_Registry
{
    /// <summary>
    /// Each item sits in its own brace block so the name ItemConfig can be reused. The station is
    /// the piece Bancadas_Registry registers, and the currency is an item Coins_Registry registers.
    /// The gold cost is 10, 20, 30, 40 and 40 across the five blocks.
    /// </summary>
    public static void RegisterAxe_Pickaxe()
    {
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_picareta_ind_bronze", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        // The 1 is the station level needed to craft.
        ItemConfig.Crafting.Add("RD_forge_aurar_equip", 1);
        ItemConfig.RequiredItems.Add("RD_Aurar_ouro", 10, 0);
        // Must come after the constructor, which is what loads ItemConfig.Prefab.
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }

        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_picareta_ind_ferro", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        ItemConfig.Crafting.Add("RD_forge_aurar_equip", 1);
        ItemConfig.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_picareta_ind_blackmetal", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        ItemConfig.Crafting.Add("RD_forge_aurar_equip", 1);
        ItemConfig.RequiredItems.Add("RD_Aurar_ouro", 30, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_picareta_ind_odin", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        ItemConfig.Crafting.Add("RD_forge_aurar_equip", 1);
        ItemConfig.RequiredItems.Add("RD_Aurar_ouro", 40, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_machado_ind_odin", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        ItemConfig.Crafting.Add("RD_forge_aurar_equip", 1);
        ItemConfig.RequiredItems.Add("RD_Aurar_ouro", 40, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }

    }
    /// <summary>
    /// Only reads prefabs already present in db.m_items, so it has nothing to add before the
    /// database holds this code's items.
    /// </summary>
    internal static void RegisterTerrainOp(ObjectDB db)
    {
        // Makes UpdateRegisters run at most once per call, and not at all when every entry was
        // skipped.
        bool registered = false;

        foreach (var itemPrefab in db.m_items)
        {
            if (itemPrefab == null)
                continue;

            var itemDrop = itemPrefab.GetComponent<ItemDrop>();

            // The null-conditional chain skips items without an ItemDrop, item data, shared data
            // or hit-terrain prefab instead of throwing.
            var prefab = itemDrop?.m_itemData?.m_shared?.m_spawnOnHitTerrain;
            if (prefab == null)
                continue;

            var terrainOp = prefab.GetComponent<TerrainOp>();
            // The Contains check stops duplicates. If two items point at the same prefab, the
            // first adds its TerrainOp and the second is skipped. The same happens if this method
            // runs twice on one database.
            if (terrainOp == null || db.m_terrainOps.Contains(terrainOp))
                continue;

            db.m_terrainOps.Add(terrainOp);
            registered = true;
        }

        // Skipped when nothing was added, so a repeat call on an unchanged database leaves the
        // registers alone.
        if (registered)
            db.UpdateRegisters();
    }

}
