/*
 * Registers fourteen wearable items from the rd_extras asset bundle through ItemManager, one block
 * per prefab. Each block builds an Item, turns off its generated config, gives it a recipe where
 * one is wanted, and then queues its prefab for a shader swap. Twelve of the recipes are made at
 * the RD_forge_aurar_equip station at level 1 and paid in RD_Aurar_ouro. One uses the workbench
 * and a different ingredient, and one gets no recipe at all.
 */
using ItemManager;
using PieceManager;
namespace Vikings_Extras
{
    /// <summary>
    /// Holds no fields; everything it sets up lives on the Item objects created inside
    /// RegisterSpecialArmor.
    /// </summary>
    public static class SpecialArmor_Registry
    {
        /// <summary>
        /// Runs the fourteen blocks in sequence. No recipe here names another item from this file
        /// as an ingredient, so the blocks do not depend on one another.
        /// </summary>
        public static void RegisterSpecialArmor()
        {
            // The Item constructor loads the prefab named by the second argument from the
            // rd_extras bundle in the assets folder, so that string must match the prefab name in
            // the bundle.
            var RD_helmet_alwaysday = new Item("rd_extras", "RD_helmet_alwaysday", "assets");
            // Disabling configurability keeps ItemManager from creating config entries for this
            // item, so the recipe set below is the one that applies.
            RD_helmet_alwaysday.Configurable = Configurability.Disabled;
            // The station is given by its prefab name as a plain string, with a minimum level of
            // 1.
            RD_helmet_alwaysday.Crafting.Add("RD_forge_aurar_equip", 1);
            // The higher price in this file is 50 RD_Aurar_ouro, shared by this helmet,
            // RD_double_jump, RD_cinto_alwaysday and the three capa items that have recipes.
            RD_helmet_alwaysday.RequiredItems.Add("RD_Aurar_ouro", 50, 0);
            // Prefab is read only after the constructor has loaded it, so this call has to stay
            // below the new Item line of its block.
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_helmet_alwaysday.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_double_jump = new Item("rd_extras", "RD_double_jump", "assets");
            RD_double_jump.Configurable = Configurability.Disabled;
            RD_double_jump.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_double_jump.RequiredItems.Add("RD_Aurar_ouro", 50, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_double_jump.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cinto_luz = new Item("rd_extras", "RD_cinto_luz", "assets");
            RD_cinto_luz.Configurable = Configurability.Disabled;
            RD_cinto_luz.Crafting.Add("RD_forge_aurar_equip", 1);
            // The six cinto items from RD_cinto_luz to RD_cinto_guerreiro use the lower price of
            // 20. Crafting one of each costs 6 × 20 = 120 RD_Aurar_ouro.
            RD_cinto_luz.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cinto_luz.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cinto_odin = new Item("rd_extras", "RD_cinto_odin", "assets");
            RD_cinto_odin.Configurable = Configurability.Disabled;
            RD_cinto_odin.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_cinto_odin.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cinto_odin.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cinto_necromancer = new Item("rd_extras", "RD_cinto_necromancer", "assets");
            RD_cinto_necromancer.Configurable = Configurability.Disabled;
            RD_cinto_necromancer.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_cinto_necromancer.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cinto_necromancer.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cinto_elemental = new Item("rd_extras", "RD_cinto_elemental", "assets");
            RD_cinto_elemental.Configurable = Configurability.Disabled;
            RD_cinto_elemental.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_cinto_elemental.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cinto_elemental.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cinto_arqueiro = new Item("rd_extras", "RD_cinto_arqueiro", "assets");
            RD_cinto_arqueiro.Configurable = Configurability.Disabled;
            RD_cinto_arqueiro.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_cinto_arqueiro.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cinto_arqueiro.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cinto_guerreiro = new Item("rd_extras", "RD_cinto_guerreiro", "assets");
            RD_cinto_guerreiro.Configurable = Configurability.Disabled;
            RD_cinto_guerreiro.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_cinto_guerreiro.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cinto_guerreiro.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cinto_havvind = new Item("rd_extras", "RD_cinto_havvind", "assets");
            RD_cinto_havvind.Configurable = Configurability.Disabled;
            // CraftingTable is qualified with ItemManager because PieceManager is imported as well
            // and also defines a CraftingTable, so the bare name would be ambiguous. This item
            // needs a level 2 workbench instead of the forge.
            RD_cinto_havvind.Crafting.Add(ItemManager.CraftingTable.Workbench, 2);
            // Its only ingredient is one RD_RunaAncestral, making this the one recipe in this file
            // not paid in RD_Aurar_ouro.
            RD_cinto_havvind.RequiredItems.Add("RD_RunaAncestral", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cinto_havvind.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cinto_alwaysday = new Item("rd_extras", "RD_cinto_alwaysday", "assets");
            RD_cinto_alwaysday.Configurable = Configurability.Disabled;
            RD_cinto_alwaysday.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_cinto_alwaysday.RequiredItems.Add("RD_Aurar_ouro", 50, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cinto_alwaysday.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_capa_odin = new Item("rd_extras", "RD_capa_odin", "assets");
            RD_capa_odin.Configurable = Configurability.Disabled;
            RD_capa_odin.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_capa_odin.RequiredItems.Add("RD_Aurar_ouro", 50, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_capa_odin.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_capa_da_luz = new Item("rd_extras", "RD_capa_da_luz", "assets");
            RD_capa_da_luz.Configurable = Configurability.Disabled;
            RD_capa_da_luz.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_capa_da_luz.RequiredItems.Add("RD_Aurar_ouro", 50, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_capa_da_luz.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_capa_chuva = new Item("rd_extras", "RD_capa_chuva", "assets");
            RD_capa_chuva.Configurable = Configurability.Disabled;
            RD_capa_chuva.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_capa_chuva.RequiredItems.Add("RD_Aurar_ouro", 50, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_capa_chuva.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // RD_capa_streamer gets no Crafting station and no RequiredItems, so only the prefab
            // load, the config flag and the shader swap apply to it.
            var RD_capa_streamer = new Item("rd_extras", "RD_capa_streamer", "assets");
            RD_capa_streamer.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_capa_streamer.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
        }

    }
}
