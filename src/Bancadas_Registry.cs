/*
 * Registers two build pieces, "RD_forge_aurar_equip" and "RD_forge_aurar_armor", from the
 * "rd_extras" bundle. Both are placed with "RD_hammer_admin" near a Workbench, sit in the "Aurar"
 * category, are admin-only and cost one "RD_PadlockItem". The first is the station the items in
 * Axe_Pickaxe_Registry name for crafting.
 */
using HarmonyLib;
using UnityEngine;
using BepInEx.Configuration;

namespace Vikings_Extras;

public static class Bancadas_Registry
{
    public static void RegisterBancadas()
    {
        {
        var PieceConfig = new PieceManager.BuildPiece("rd_extras", "RD_forge_aurar_equip", "assets");
        PieceConfig.Crafting.Set(PieceManager.CraftingTable.Workbench);
        PieceConfig.Tool.Add("RD_hammer_admin");
        PieceConfig.Category.Set("Aurar");
        // Limits placing this piece to admins, unlike the pieces in Girls_Registry.
        PieceConfig.SpecialProperties.AdminOnly = true;
        // false means the padlock is not returned when the piece is removed.
        PieceConfig.RequiredItems.Add("RD_PadlockItem", 1, false);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PieceConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }

        {
        var PieceConfig = new PieceManager.BuildPiece("rd_extras", "RD_forge_aurar_armor", "assets");
        PieceConfig.Crafting.Set(PieceManager.CraftingTable.Workbench);
        PieceConfig.Tool.Add("RD_hammer_admin");
        PieceConfig.Category.Set("Aurar");
        PieceConfig.SpecialProperties.AdminOnly = true;
        PieceConfig.RequiredItems.Add("RD_PadlockItem", 1, false);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PieceConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
