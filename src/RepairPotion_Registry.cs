/*
 * Registers RD_repair_potion as an item crafted at a level-1 MeadCauldron from 25 Guck, 5
 * TrophySurtling and 5 Root. Unlike the repair hammer, it gets no upgrade cost, and its config
 * generation is disabled.
 */
using ItemManager;
using PieceManager;
using UnityEngine;


namespace Vikings_Extras
{
    public static class RepairPotion_Registry
    {

        public static void RegisterRepairPotion()
        {
            Item repair_potion = new Item("rd_extras", "RD_repair_potion", "assets");
            repair_potion.Configurable = Configurability.Disabled;
            repair_potion.Crafting.Add(ItemManager.CraftingTable.MeadCauldron, 1);
            repair_potion.RequiredItems.Add("Guck", 25, 0);
            repair_potion.RequiredItems.Add("TrophySurtling", 5, 0);
            repair_potion.RequiredItems.Add("Root", 5, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(repair_potion.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        }

    }
}
