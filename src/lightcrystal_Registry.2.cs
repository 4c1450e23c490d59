/*
 * Registers six admin-only crystal light build pieces (blue, green, orange, purple, red and
 * yellow) from the rd_extras bundle. Every block repeats the same station, tool, category, admin
 * flag and padlock cost with only the prefab name changed, so adding a colour means copying a
 * whole block and changing the name.
 */
namespace Vikings_Extras;

public static class lightcrystal_Registry
{
    public static void Registerlightcrystal()
    {
        // blue.
        PieceManager.BuildPiece rd_blue_crystal = new("rd_extras", "RD_blue_crystal", "assets");
        // Building this piece requires a Workbench.
        rd_blue_crystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
        rd_blue_crystal.Tool.Add("RD_hammer_admin");
        // The piece is listed under the Crystal Light category of the RD_hammer_admin tool.
        rd_blue_crystal.Category.Set("Crystal Light");
        // Only admins may build it.
        rd_blue_crystal.SpecialProperties.AdminOnly = true;
        // Costs one RD_PadlockItem, which is not recovered on removal because the last argument is
        // false.
        rd_blue_crystal.RequiredItems.Add("RD_PadlockItem", 1, false);
        // rd_hammer_admin can not be used in any structure piece by non-admins
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_blue_crystal.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        // green.
        PieceManager.BuildPiece rd_green_crystal = new("rd_extras", "RD_green_crystal", "assets");
        rd_green_crystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
        rd_green_crystal.Tool.Add("RD_hammer_admin");
        rd_green_crystal.Category.Set("Crystal Light");
        rd_green_crystal.SpecialProperties.AdminOnly = true;
        rd_green_crystal.RequiredItems.Add("RD_PadlockItem", 1, false);
        // rd_hammer_admin can not be used in any structure piece by non-admins
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_green_crystal.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        // orange.
        PieceManager.BuildPiece rd_orange_crystal = new("rd_extras", "RD_orange_crystal", "assets");
        rd_orange_crystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
        rd_orange_crystal.Tool.Add("RD_hammer_admin");
        rd_orange_crystal.Category.Set("Crystal Light");
        rd_orange_crystal.SpecialProperties.AdminOnly = true;
        rd_orange_crystal.RequiredItems.Add("RD_PadlockItem", 1, false);
        // rd_hammer_admin can not be used in any structure piece by non-admins
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_orange_crystal.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        // purple.
        PieceManager.BuildPiece rd_purple_crystal = new("rd_extras", "RD_purple_crystal", "assets");
        // The purple, red and yellow blocks repeat the blue crystal's settings unchanged.
        rd_purple_crystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
        rd_purple_crystal.Tool.Add("RD_hammer_admin");
        rd_purple_crystal.Category.Set("Crystal Light");
        rd_purple_crystal.SpecialProperties.AdminOnly = true;
        rd_purple_crystal.RequiredItems.Add("RD_PadlockItem", 1, false);
        // rd_hammer_admin can not be used in any structure piece by non-admins
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_purple_crystal.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        // red.
        PieceManager.BuildPiece rd_red_crystal = new("rd_extras", "RD_red_crystal", "assets");
        rd_red_crystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
        rd_red_crystal.Tool.Add("RD_hammer_admin");
        rd_red_crystal.Category.Set("Crystal Light");
        rd_red_crystal.SpecialProperties.AdminOnly = true;
        rd_red_crystal.RequiredItems.Add("RD_PadlockItem", 1, false);
        // rd_hammer_admin can not be used in any structure piece by non-admins
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_red_crystal.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        // yellow.
        PieceManager.BuildPiece rd_yellow_crystal = new("rd_extras", "RD_yellow_crystal", "assets");
        rd_yellow_crystal.Crafting.Set(PieceManager.CraftingTable.Workbench);
        rd_yellow_crystal.Tool.Add("RD_hammer_admin");
        rd_yellow_crystal.Category.Set("Crystal Light");
        rd_yellow_crystal.SpecialProperties.AdminOnly = true;
        rd_yellow_crystal.RequiredItems.Add("RD_PadlockItem", 1, false);
        // rd_hammer_admin can not be used in any structure piece by non-admins
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_yellow_crystal.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
    }
}
