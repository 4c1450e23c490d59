/*
 * Registers a buildable piece from the "RD_totem_mist" prefab in the "rd_extras" bundle, placed at
 * the workbench under Crafting and costing stone, flint and resin, each marked recoverable.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras
{
    public static class Admin_TotemMist
    {
        public static void RegisterTotemMist()
        {
            var mist = new PieceManager.BuildPiece("rd_extras", "RD_totem_mist", "assets");

            mist.Crafting.Set(PieceManager.CraftingTable.Workbench);
            mist.Category.Set("Crafting");

            mist.RequiredItems.Add("Stone", 10, recover: true);
            mist.RequiredItems.Add("Flint", 10, recover: true);
            mist.RequiredItems.Add("Resin", 15, recover: true);

            // Hands the piece's prefab to the material replacer with the Unity-shader option.
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(mist.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
