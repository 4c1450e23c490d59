/*
 * Registers eight item prefabs whose names start with RD_recipe_bp_, each loaded from the
 * rd_extras bundle with config disabled and a shader swap queued. None of them gets a crafting
 * station or required items here. They are only defined as items for the rest of the program to
 * use by prefab name.
 */
using ItemManager;
using PieceManager;
using UnityEngine;


namespace Vikings_Extras
{
    public static class RecipeBackpack_Registry
    {

        public static void RegisterRecipeBackpack()
        {
            // Every block has the same three steps: construct from the bundle, disable config, and
            // queue the prefab for a shader swap.
            Item recipe_bronze = new Item("rd_extras", "RD_recipe_bp_bronze", "assets");
            recipe_bronze.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(recipe_bronze.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // Several variable names are English while the prefab strings are not, as with ferro,
            // prata and metal_negro. Only the string passed here is used to find the asset, so
            // renaming a variable changes nothing in game.
            Item recipe_iron = new Item("rd_extras", "RD_recipe_bp_ferro", "assets");
            recipe_iron.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(recipe_iron.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            Item recipe_silver = new Item("rd_extras", "RD_recipe_bp_prata", "assets");
            recipe_silver.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(recipe_silver.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            Item recipe_blackmetal = new Item("rd_extras", "RD_recipe_bp_metal_negro", "assets");
            recipe_blackmetal.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(recipe_blackmetal.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


            // The blank lines around this block are only spacing; flametal and volundr are set up
            // exactly like the four before them.
            Item recipe_flametal = new Item("rd_extras", "RD_recipe_bp_flametal", "assets");
            recipe_flametal.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(recipe_flametal.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


            Item recipe_volundr = new Item("rd_extras", "RD_recipe_bp_volundr", "assets");
            recipe_volundr.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(recipe_volundr.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // The collaborator and champion items also follow the same three steps as the six
            // above.
            Item recipe_collab = new Item("rd_extras", "RD_recipe_bp_collaborator", "assets");
            recipe_collab.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(recipe_collab.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            Item recipe_champion = new Item("rd_extras", "RD_recipe_bp_champion", "assets");
            recipe_champion.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(recipe_champion.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        }

    }
}
