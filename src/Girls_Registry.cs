/*
 * Registers the "RD_hammer_girls" item, then six build pieces that name it as their placing tool.
 * Every piece sits in the "Girls" category, needs a Workbench nearby and can be placed by any
 * player. Each costs 10 "RD_moeda_scarab", returned when the piece is removed. Every prefab is
 * queued for the Unity shader swap.
 */
using HarmonyLib;
using UnityEngine;
using BepInEx.Configuration;

namespace Vikings_Extras;

public static class Girls_Registry
{
    /// <summary>
    /// The hammer is built first. The pieces below refer to it only by the string
    /// "RD_hammer_girls", so that string must match the item's prefab name exactly, or the pieces
    /// lose their tool.
    /// </summary>
    public static void RegisterGirls()
    {
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_hammer_girls", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }

        {
        var PieceConfig = new PieceManager.BuildPiece("rd_extras", "RD_mia_dancing", "assets");
        // Workbench means a workbench must be in range to place the piece.
        PieceConfig.Crafting.Set(PieceManager.CraftingTable.Workbench);
        PieceConfig.Tool.Add("RD_hammer_girls");
        PieceConfig.Category.Set("Girls");
        // false lets players other than admins place the piece, unlike the admin-only forges in
        // Bancadas_Registry.
        PieceConfig.SpecialProperties.AdminOnly = false;
        // true returns the 10 coins when the piece is removed, unlike the padlock cost of the
        // forges.
        PieceConfig.RequiredItems.Add("RD_moeda_scarab", 10, true);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PieceConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var PieceConfig = new PieceManager.BuildPiece("rd_extras", "RD_mia_excited", "assets");
        PieceConfig.Crafting.Set(PieceManager.CraftingTable.Workbench);
        PieceConfig.Tool.Add("RD_hammer_girls");
        PieceConfig.Category.Set("Girls");
        PieceConfig.SpecialProperties.AdminOnly = false;
        PieceConfig.RequiredItems.Add("RD_moeda_scarab", 10, true);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PieceConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var PieceConfig = new PieceManager.BuildPiece("rd_extras", "RD_angel_dancing", "assets");
        PieceConfig.Crafting.Set(PieceManager.CraftingTable.Workbench);
        PieceConfig.Tool.Add("RD_hammer_girls");
        PieceConfig.Category.Set("Girls");
        PieceConfig.SpecialProperties.AdminOnly = false;
        PieceConfig.RequiredItems.Add("RD_moeda_scarab", 10, true);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PieceConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        // This block repeats the same five settings, so any change to cost, tool or category must
        // be made in all six blocks.
        var PieceConfig = new PieceManager.BuildPiece("rd_extras", "RD_amo", "assets");
        PieceConfig.Crafting.Set(PieceManager.CraftingTable.Workbench);
        PieceConfig.Tool.Add("RD_hammer_girls");
        PieceConfig.Category.Set("Girls");
        PieceConfig.SpecialProperties.AdminOnly = false;
        PieceConfig.RequiredItems.Add("RD_moeda_scarab", 10, true);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PieceConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var PieceConfig = new PieceManager.BuildPiece("rd_extras", "RD_lust", "assets");
        PieceConfig.Crafting.Set(PieceManager.CraftingTable.Workbench);
        PieceConfig.Tool.Add("RD_hammer_girls");
        PieceConfig.Category.Set("Girls");
        PieceConfig.SpecialProperties.AdminOnly = false;
        PieceConfig.RequiredItems.Add("RD_moeda_scarab", 10, true);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PieceConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        // A seventh piece would copy this block with its own prefab name; the tool and category
        // strings stay the same.
        var PieceConfig = new PieceManager.BuildPiece("rd_extras", "RD_sayuri", "assets");
        PieceConfig.Crafting.Set(PieceManager.CraftingTable.Workbench);
        PieceConfig.Tool.Add("RD_hammer_girls");
        PieceConfig.Category.Set("Girls");
        PieceConfig.SpecialProperties.AdminOnly = false;
        PieceConfig.RequiredItems.Add("RD_moeda_scarab", 10, true);
        // The swap uses the prefab the BuildPiece constructor loaded, so it stays last in the
        // block.
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PieceConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
