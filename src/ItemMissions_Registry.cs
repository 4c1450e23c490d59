/*
 * Loads twelve items from the "rd_extras" bundle, each with its config entries turned off and its
 * materials queued for a Unity shader swap. No crafting station or requirements are added, so none
 * of these items gets a recipe from this code.
 */
using HarmonyLib;
using UnityEngine;
using BepInEx.Configuration;

namespace Vikings_Extras;

public static class ItemMissions_Registry
{
    /// <summary>
    /// Every block has the same two steps. Building the item loads the prefab, and the shader swap
    /// then reads ItemConfig.Prefab. The swap must follow the constructor in each block.
    /// </summary>
    public static void RegisterItemMissions()
    {
        {
        // The prefab name is case-sensitive and must match the bundle. Here one name starts in
        // lower case while the next is in mixed case, and each must be kept as written.
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_escudoragnar", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_EspadaRagnar", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        // The three flask items are separate prefabs, each registered in its own block.
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_FrascoMedieval", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_FrascoPequeno", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_FrascoSimples", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        // Braces scope ItemConfig to each block, so adding an item means copying a whole block
        // with only the name changed.
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_LivrodeCouro", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_LivroAlquimia", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        // The reading order of the blocks has no effect here; no block uses another's result.
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_MoedaAntiga", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_Pergaminho", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        // These two rune items differ only by name and are built the same way.
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_RunaAncestral", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_RunaAntiga", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
        {
        // Last item in the list. Because Configurable is turned off, its settings stay in this
        // code and are not set from a config file.
        var ItemConfig = new ItemManager.Item("rd_extras", "RD_SacoMoedas", "assets");
        ItemConfig.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ItemConfig.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
