/*
 * Registers four admin-only lantern pole build pieces (yellow, blue, red and green) from the
 * rd_extras bundle. Each is placed with the RD_hammer_admin tool under the Lantern category, needs
 * a Workbench, and costs one RD_PadlockItem. The four blocks differ only in prefab name.
 */
namespace Vikings_Extras;

public static class lantern_Registry
{
    public static void RegisterLantern()
    {
        // pole yellow.
        PieceManager.BuildPiece rd_lantern_pole_yellow = new("rd_extras", "RD_lantern_pole_yellow", "assets");
        // Building this piece requires a Workbench.
        rd_lantern_pole_yellow.Crafting.Set(PieceManager.CraftingTable.Workbench);
        rd_lantern_pole_yellow.Tool.Add("RD_hammer_admin");
        rd_lantern_pole_yellow.Category.Set("Lantern");
        // AdminOnly restricts building this piece to admins.
        rd_lantern_pole_yellow.SpecialProperties.AdminOnly = true;
        // The false argument means the padlock is not recovered when the piece is removed.
        rd_lantern_pole_yellow.RequiredItems.Add("RD_PadlockItem", 1, false);
        // rd_hammer_admin can not be used in any structure piece by non-admins
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_lantern_pole_yellow.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        // pole blue.
        PieceManager.BuildPiece rd_lantern_pole_blue = new("rd_extras", "RD_lantern_pole_blue", "assets");
        rd_lantern_pole_blue.Crafting.Set(PieceManager.CraftingTable.Workbench);
        rd_lantern_pole_blue.Tool.Add("RD_hammer_admin");
        rd_lantern_pole_blue.Category.Set("Lantern");
        rd_lantern_pole_blue.SpecialProperties.AdminOnly = true;
        rd_lantern_pole_blue.RequiredItems.Add("RD_PadlockItem", 1, false);
        // rd_hammer_admin can not be used in any structure piece by non-admins
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_lantern_pole_blue.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        // pole red.
        PieceManager.BuildPiece rd_lantern_pole_red = new("rd_extras", "RD_lantern_pole_red", "assets");
        // Same settings as the yellow pole, with only the prefab name changed.
        rd_lantern_pole_red.Crafting.Set(PieceManager.CraftingTable.Workbench);
        rd_lantern_pole_red.Tool.Add("RD_hammer_admin");
        rd_lantern_pole_red.Category.Set("Lantern");
        rd_lantern_pole_red.SpecialProperties.AdminOnly = true;
        rd_lantern_pole_red.RequiredItems.Add("RD_PadlockItem", 1, false);
        // rd_hammer_admin can not be used in any structure piece by non-admins
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_lantern_pole_red.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        // pole green.
        PieceManager.BuildPiece rd_lantern_pole_green = new("rd_extras", "RD_lantern_pole_green", "assets");
        rd_lantern_pole_green.Crafting.Set(PieceManager.CraftingTable.Workbench);
        rd_lantern_pole_green.Tool.Add("RD_hammer_admin");
        rd_lantern_pole_green.Category.Set("Lantern");
        rd_lantern_pole_green.SpecialProperties.AdminOnly = true;
        rd_lantern_pole_green.RequiredItems.Add("RD_PadlockItem", 1, false);
        // rd_hammer_admin can not be used in any structure piece by non-admins
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_lantern_pole_green.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
    }
}
