/*
 * Registers four admin-only lantern-pole build pieces, yellow, blue, red and green, whose settings
 * differ only in prefab name. Each one is loaded from the rd_extras asset bundle and listed under
 * the Lantern category of the RD_hammer_admin tool, near a Workbench. Each costs one
 * RD_PadlockItem, the item Padlock_Registry registers under that same name, and is queued for a
 * shader swap.
 */
using ItemManager;
using PieceManager;
using UnityEngine;

namespace Vikings_Extras
{
    public static class Lantern_Registry
    {
        public static void RegisterLantern()
        {
            // Every block runs the same steps. To add a colour, copy one block and change only the
            // prefab name, which must match a prefab in the bundle.
            PieceManager.BuildPiece lanternyellow = new PieceManager.BuildPiece("rd_extras", "RD_lantern_pole_yellow", "assets");
            lanternyellow.Crafting.Set(PieceManager.CraftingTable.Workbench);
            lanternyellow.Tool.Add("RD_hammer_admin");
            lanternyellow.Category.Set("Lantern");
            // AdminOnly limits building to admins. Tool.Add on the line above puts the piece in
            // the RD_hammer_admin build menu instead of the default hammer.
            lanternyellow.SpecialProperties.AdminOnly = true;
            // The false flag means the padlock is not given back when the piece is taken down.
            lanternyellow.RequiredItems.Add("RD_PadlockItem", 1, false);
            MaterialReplacer.RegisterGameObjectForShaderSwap(lanternyellow.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece lanternblue = new PieceManager.BuildPiece("rd_extras", "RD_lantern_pole_blue", "assets");
            lanternblue.Crafting.Set(PieceManager.CraftingTable.Workbench);
            lanternblue.Tool.Add("RD_hammer_admin");
            lanternblue.Category.Set("Lantern");
            lanternblue.SpecialProperties.AdminOnly = true;
            lanternblue.RequiredItems.Add("RD_PadlockItem", 1, false);
            MaterialReplacer.RegisterGameObjectForShaderSwap(lanternblue.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece lanternred = new PieceManager.BuildPiece("rd_extras", "RD_lantern_pole_red", "assets");
            lanternred.Crafting.Set(PieceManager.CraftingTable.Workbench);
            lanternred.Tool.Add("RD_hammer_admin");
            lanternred.Category.Set("Lantern");
            lanternred.SpecialProperties.AdminOnly = true;
            lanternred.RequiredItems.Add("RD_PadlockItem", 1, false);
            MaterialReplacer.RegisterGameObjectForShaderSwap(lanternred.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece lanterngreen = new PieceManager.BuildPiece("rd_extras", "RD_lantern_pole_green", "assets");
            lanterngreen.Crafting.Set(PieceManager.CraftingTable.Workbench);
            lanterngreen.Tool.Add("RD_hammer_admin");
            lanterngreen.Category.Set("Lantern");
            lanterngreen.SpecialProperties.AdminOnly = true;
            lanterngreen.RequiredItems.Add("RD_PadlockItem", 1, false);
            MaterialReplacer.RegisterGameObjectForShaderSwap(lanterngreen.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
        }



    }
}
