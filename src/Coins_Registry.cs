/*
 * Loads seven items from the "rd_extras" bundle with their config entries turned off and their
 * materials queued for a Unity shader swap. No recipe is added here, so these items get none from
 * this code.
 */
using HarmonyLib;
using UnityEngine;
using BepInEx.Configuration;

namespace Vikings_Extras;

public static class Coins_Registry
{
    /// <summary>
    /// Each block repeats the same two steps: build the item from its bundle prefab name, then
    /// register that prefab for the shader swap. Braces scope ItemConfig so every block can use the
    /// name again.
    /// </summary>
    public static void RegisterCoins()
    {
        {
        // The prefab name must match the bundle entry exactly, since the strings are not checked
        // when compiling.
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_soul_monster", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        // "RD_moeda_scarab" is the cost of every build piece in Girls_Registry.
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_moeda_scarab", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        // "RD_Aurar_ouro" is the material the items in Axe_Pickaxe_Registry require, at 10 to 40
        // each.
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Aurar_ouro", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Aurar_prata", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Aurar_bronze", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Aurar_streamer", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Aurar_etereo", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        // The swap takes the prefab the constructor just loaded, so it must stay after the
        // constructor in each block.
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
