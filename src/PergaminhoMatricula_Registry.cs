/*
 * Registers six item prefabs, RD_matricula_lvl_01 through RD_matricula_lvl_06, from the rd_extras
 * bundle. No crafting station or requirements are attached to any of them. Each has its config
 * entries disabled and its prefab queued for a shader swap. The level numbers appear only in the
 * prefab names; nothing here links one level to another.
 */
using ItemManager;
using PieceManager;
using UnityEngine;


namespace Vikings_Extras
{
    public static class PergaminhoMatricula_Registry
    {

        public static void RegisterPergaminhoMatricula()
        {
            // The variable name carries the same level number as the prefab string, but only the
            // string is used to find the asset.
            Item pergaminho_lvl1 = new Item("rd_extras", "RD_matricula_lvl_01", "assets");
            // Configurability.Disabled stops ItemManager from generating config entries for this
            // item.
            pergaminho_lvl1.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(pergaminho_lvl1.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // The remaining blocks differ only in prefab name. A seventh level would repeat these
            // three lines with a prefab name that exists in the bundle.
            Item pergaminho_lvl2 = new Item("rd_extras", "RD_matricula_lvl_02", "assets");
            pergaminho_lvl2.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(pergaminho_lvl2.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            Item pergaminho_lvl3 = new Item("rd_extras", "RD_matricula_lvl_03", "assets");
            pergaminho_lvl3.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(pergaminho_lvl3.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            Item pergaminho_lvl4 = new Item("rd_extras", "RD_matricula_lvl_04", "assets");
            pergaminho_lvl4.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(pergaminho_lvl4.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            Item pergaminho_lvl5 = new Item("rd_extras", "RD_matricula_lvl_05", "assets");
            pergaminho_lvl5.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(pergaminho_lvl5.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            Item pergaminho_lvl6 = new Item("rd_extras", "RD_matricula_lvl_06", "assets");
            pergaminho_lvl6.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(pergaminho_lvl6.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        }

    }
}
