/*
 * Registers six buildable trophy pieces from the rd_extras bundle through PieceManager, in two
 * sets of three whose prefab names differ only in the 3temp or 4temp prefix. Every piece needs a
 * workbench, sits in the trophie build category and can be built by non-admins. The cost in
 * RD_moeda_scarab coins falls with placement: 15 for 1place, 10 for 2place and 5 for 3place.
 */
using PieceManager;
namespace Vikings_Extras
{
    public static class Trophy_Registry
    {
        public static void RegisterTrophy()
        {
            // The local variable drops the place suffix, but only the prefab name string passed
            // here decides what is loaded from the bundle.
            var RD_trophy_3temp_1 = new BuildPiece("rd_extras", "RD_trophy_3temp_1place", "assets");
            // With only PieceManager imported, the bare CraftingTable here resolves to
            // PieceManager's type without qualification.
            RD_trophy_3temp_1.Crafting.Set(CraftingTable.Workbench);
            // The category string is used exactly as written. Every piece passes the same
            // spelling, so all six land in one category.
            RD_trophy_3temp_1.Category.Set("trophie");
            RD_trophy_3temp_1.SpecialProperties.AdminOnly = false;
            // The true flag marks the coins as recoverable, so dismantling the piece gives them
            // back. First place costs 15 coins.
            RD_trophy_3temp_1.RequiredItems.Add("RD_moeda_scarab", 15, true);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_trophy_3temp_1.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_trophy_3temp_2 = new BuildPiece("rd_extras", "RD_trophy_3temp_2place", "assets");
            RD_trophy_3temp_2.Crafting.Set(CraftingTable.Workbench);
            RD_trophy_3temp_2.Category.Set("trophie");
            RD_trophy_3temp_2.SpecialProperties.AdminOnly = false;
            RD_trophy_3temp_2.RequiredItems.Add("RD_moeda_scarab", 10, true);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_trophy_3temp_2.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_trophy_3temp_3 = new BuildPiece("rd_extras", "RD_trophy_3temp_3place", "assets");
            RD_trophy_3temp_3.Crafting.Set(CraftingTable.Workbench);
            RD_trophy_3temp_3.Category.Set("trophie");
            RD_trophy_3temp_3.SpecialProperties.AdminOnly = false;
            RD_trophy_3temp_3.RequiredItems.Add("RD_moeda_scarab", 5, true);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_trophy_3temp_3.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // The 4temp set repeats the 15/10/5 coin scale of the 3temp set, so building all six
            // pieces costs 2 × (15 + 10 + 5) = 60 RD_moeda_scarab.
            var RD_trophy_4temp_1 = new BuildPiece("rd_extras", "RD_trophy_4temp_1place", "assets");
            RD_trophy_4temp_1.Crafting.Set(CraftingTable.Workbench);
            RD_trophy_4temp_1.Category.Set("trophie");
            RD_trophy_4temp_1.SpecialProperties.AdminOnly = false;
            RD_trophy_4temp_1.RequiredItems.Add("RD_moeda_scarab", 15, true);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_trophy_4temp_1.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_trophy_4temp_2 = new BuildPiece("rd_extras", "RD_trophy_4temp_2place", "assets");
            RD_trophy_4temp_2.Crafting.Set(CraftingTable.Workbench);
            RD_trophy_4temp_2.Category.Set("trophie");
            RD_trophy_4temp_2.SpecialProperties.AdminOnly = false;
            RD_trophy_4temp_2.RequiredItems.Add("RD_moeda_scarab", 10, true);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_trophy_4temp_2.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_trophy_4temp_3 = new BuildPiece("rd_extras", "RD_trophy_4temp_3place", "assets");
            RD_trophy_4temp_3.Crafting.Set(CraftingTable.Workbench);
            RD_trophy_4temp_3.Category.Set("trophie");
            RD_trophy_4temp_3.SpecialProperties.AdminOnly = false;
            RD_trophy_4temp_3.RequiredItems.Add("RD_moeda_scarab", 5, true);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_trophy_4temp_3.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
        }

    }
}
