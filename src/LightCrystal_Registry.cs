/*
 * Registers six coloured crystal light build pieces, blue, green, orange, purple, red and yellow,
 * with identical settings apart from the prefab name. Each is loaded from the rd_extras bundle,
 * listed under the Crystal Light category of the RD_hammer_admin tool and restricted to admins.
 * Each costs one RD_PadlockItem and is handed to MaterialReplacer for a shader swap. The category
 * string names the tab the piece appears under, so all six share one tab only while the strings
 * match exactly.
 */
using ItemManager;
using PieceManager;
using UnityEngine;

namespace Vikings_Extras
{
    public static class LightCrystal_Registry
    {
        public static void RegisterLightCrystal()
        {
            // The three arguments name the asset bundle, the prefab inside it and the folder the
            // bundle is read from. Only the middle one changes between blocks.
            PieceManager.BuildPiece bluecrystal = new PieceManager.BuildPiece("rd_extras", "RD_blue_crystal", "assets");
            // Setting the Workbench as the crafting table means the piece can only be placed
            // within range of a workbench.
            bluecrystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
            bluecrystal.Tool.Add("RD_hammer_admin");
            bluecrystal.Category.Set("Crystal Light");
            bluecrystal.SpecialProperties.AdminOnly = true;
            // One padlock is taken per placement and, because of the false flag, is not refunded
            // when the piece is removed.
            bluecrystal.RequiredItems.Add("RD_PadlockItem", 1, false);
            // The prefab is queued with the UseUnityShader mode, the same mode every shader-swap
            // call in these registries uses.
            MaterialReplacer.RegisterGameObjectForShaderSwap(bluecrystal.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece greencrystal = new PieceManager.BuildPiece("rd_extras", "RD_green_crystal", "assets");
            greencrystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
            greencrystal.Tool.Add("RD_hammer_admin");
            greencrystal.Category.Set("Crystal Light");
            greencrystal.SpecialProperties.AdminOnly = true;
            greencrystal.RequiredItems.Add("RD_PadlockItem", 1, false);
            MaterialReplacer.RegisterGameObjectForShaderSwap(greencrystal.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece orangecrystal = new PieceManager.BuildPiece("rd_extras", "RD_orange_crystal", "assets");
            orangecrystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
            orangecrystal.Tool.Add("RD_hammer_admin");
            orangecrystal.Category.Set("Crystal Light");
            orangecrystal.SpecialProperties.AdminOnly = true;
            orangecrystal.RequiredItems.Add("RD_PadlockItem", 1, false);
            MaterialReplacer.RegisterGameObjectForShaderSwap(orangecrystal.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece purplecrystal = new PieceManager.BuildPiece("rd_extras", "RD_purple_crystal", "assets");
            purplecrystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
            purplecrystal.Tool.Add("RD_hammer_admin");
            purplecrystal.Category.Set("Crystal Light");
            purplecrystal.SpecialProperties.AdminOnly = true;
            purplecrystal.RequiredItems.Add("RD_PadlockItem", 1, false);
            MaterialReplacer.RegisterGameObjectForShaderSwap(purplecrystal.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // The red and yellow blocks repeat the four above. A seventh colour would be one more
            // copy with its own prefab name.
            PieceManager.BuildPiece redcrystal = new PieceManager.BuildPiece("rd_extras", "RD_red_crystal", "assets");
            redcrystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
            redcrystal.Tool.Add("RD_hammer_admin");
            redcrystal.Category.Set("Crystal Light");
            redcrystal.SpecialProperties.AdminOnly = true;
            redcrystal.RequiredItems.Add("RD_PadlockItem", 1, false);
            MaterialReplacer.RegisterGameObjectForShaderSwap(redcrystal.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece yellowcrystal = new PieceManager.BuildPiece("rd_extras", "RD_yellow_crystal", "assets");
            yellowcrystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
            yellowcrystal.Tool.Add("RD_hammer_admin");
            yellowcrystal.Category.Set("Crystal Light");
            yellowcrystal.SpecialProperties.AdminOnly = true;
            yellowcrystal.RequiredItems.Add("RD_PadlockItem", 1, false);
            MaterialReplacer.RegisterGameObjectForShaderSwap(yellowcrystal.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
     
        }



    }
}
