/*
 * Registers RD_totem_mist as an ordinary build piece: not admin-only and left on the default tool.
 * It needs a Workbench and costs 10 Stone, 10 Flint and 15 Resin, all returned on removal because
 * each recover flag is true.
 */
using ItemManager;
using PieceManager;
using UnityEngine;

namespace Vikings_Extras
{
    public static class MistTotem_Registry
    {
        public static void RegisterTotemMist()
        {
            PieceManager.BuildPiece TotemMist = new PieceManager.BuildPiece("rd_extras", "RD_totem_mist", "assets");
            TotemMist.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TotemMist.Category.Set("Crafting");
            TotemMist.RequiredItems.Add("Stone", 10, true);
            TotemMist.RequiredItems.Add("Flint", 10, true);
            TotemMist.RequiredItems.Add("Resin", 15, true);

            MaterialReplacer.RegisterGameObjectForShaderSwap(TotemMist.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
        }



    }
}
