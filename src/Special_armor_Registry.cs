/*
 * Registers the special wearable items from the rd_extras bundle through ItemManager. Each item
 * has configuration disabled and its prefab registered for PieceManager's shader swap. Most are
 * crafted at level 1 of the RD_forge_aurar_equip station for some amount of RD_Aurar_ouro.
 * RD_cinto_havvind instead needs Workbench level 2 and one RD_RunaAncestral, and RD_capa_streamer
 * is given no station or cost.
 */
namespace Vikings_Extras;

public static class Special_armor_Registry
{
    public static void RegisterSpecial_armor()
    {
        // Every block follows the same pattern: load the prefab from the bundle's assets folder,
        // disable configuration, set the station and level, list the cost, then register the
        // prefab for the shader swap.
        ItemManager.Item rd_helmet_alwaysday = new("rd_extras", "RD_helmet_alwaysday", "assets");
        // Disabled keeps the recipe as written in code instead of exposing it as config entries.
        rd_helmet_alwaysday.Configurable = ItemManager.Configurability.Disabled;
        rd_helmet_alwaysday.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_helmet_alwaysday.RequiredItems.Add("RD_Aurar_ouro", 50, 0); // no upgrade.
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_helmet_alwaysday.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item rd_double_jump = new("rd_extras", "RD_double_jump", "assets");
        rd_double_jump.Configurable = ItemManager.Configurability.Disabled;
        rd_double_jump.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_double_jump.RequiredItems.Add("RD_Aurar_ouro", 50, 0); // no upgrade.
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_double_jump.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item rd_cinto_luz = new("rd_extras", "RD_cinto_luz", "assets");
        rd_cinto_luz.Configurable = ItemManager.Configurability.Disabled;
        rd_cinto_luz.Crafting.Add("RD_forge_aurar_equip", 1);
        // Belts cost 20 apart from RD_cinto_alwaysday, which costs 50 like the helmet,
        // RD_double_jump and the capes.
        rd_cinto_luz.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_cinto_luz.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item rd_cinto_odin = new("rd_extras", "RD_cinto_odin", "assets");
        rd_cinto_odin.Configurable = ItemManager.Configurability.Disabled;
        rd_cinto_odin.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_cinto_odin.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_cinto_odin.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item rd_cinto_necromancer = new("rd_extras", "RD_cinto_necromancer", "assets");
        rd_cinto_necromancer.Configurable = ItemManager.Configurability.Disabled;
        rd_cinto_necromancer.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_cinto_necromancer.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_cinto_necromancer.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item rd_cinto_elemental = new("rd_extras", "RD_cinto_elemental", "assets");
        rd_cinto_elemental.Configurable = ItemManager.Configurability.Disabled;
        rd_cinto_elemental.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_cinto_elemental.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_cinto_elemental.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item rd_cinto_arqueiro = new("rd_extras", "RD_cinto_arqueiro", "assets");
        rd_cinto_arqueiro.Configurable = ItemManager.Configurability.Disabled;
        rd_cinto_arqueiro.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_cinto_arqueiro.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_cinto_arqueiro.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item rd_cinto_guerreiro = new("rd_extras", "RD_cinto_guerreiro", "assets");
        rd_cinto_guerreiro.Configurable = ItemManager.Configurability.Disabled;
        rd_cinto_guerreiro.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_cinto_guerreiro.RequiredItems.Add("RD_Aurar_ouro", 20, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_cinto_guerreiro.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);


        ItemManager.Item rd_cinto_havvind = new("rd_extras", "RD_cinto_havvind", "assets");
        rd_cinto_havvind.Configurable = ItemManager.Configurability.Disabled;
        // The only item here crafted at the game's Workbench, requiring level 2, and paid for with
        // a different material.
        rd_cinto_havvind.Crafting.Add(ItemManager.CraftingTable.Workbench, 2);
        rd_cinto_havvind.RequiredItems.Add("RD_RunaAncestral", 1, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_cinto_havvind.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        // This belt is not in Code_JewelcraftingSockets' target set, so crafting it adds no
        // sockets.
        ItemManager.Item rd_cinto_alwaysday = new("rd_extras", "RD_cinto_alwaysday", "assets");
        rd_cinto_alwaysday.Configurable = ItemManager.Configurability.Disabled;
        rd_cinto_alwaysday.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_cinto_alwaysday.RequiredItems.Add("RD_Aurar_ouro", 50, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_cinto_alwaysday.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item rd_capa_odin = new("rd_extras", "RD_capa_odin", "assets");
        rd_capa_odin.Configurable = ItemManager.Configurability.Disabled;
        rd_capa_odin.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_capa_odin.RequiredItems.Add("RD_Aurar_ouro", 50, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_capa_odin.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item rd_capa_da_luz = new("rd_extras", "RD_capa_da_luz", "assets");
        rd_capa_da_luz.Configurable = ItemManager.Configurability.Disabled;
        rd_capa_da_luz.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_capa_da_luz.RequiredItems.Add("RD_Aurar_ouro", 50, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_capa_da_luz.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        ItemManager.Item rd_capa_chuva = new("rd_extras", "RD_capa_chuva", "assets");
        rd_capa_chuva.Configurable = ItemManager.Configurability.Disabled;
        rd_capa_chuva.Crafting.Add("RD_forge_aurar_equip", 1);
        rd_capa_chuva.RequiredItems.Add("RD_Aurar_ouro", 50, 0);
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_capa_chuva.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

        // No Crafting or RequiredItems entries are added, so no station or cost is set for this
        // cape here.
        ItemManager.Item rd_capa_streamer = new("rd_extras", "RD_capa_streamer", "assets");
        rd_capa_streamer.Configurable = ItemManager.Configurability.Disabled;
        PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(rd_capa_streamer.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
    }
}
