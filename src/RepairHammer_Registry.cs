/*
 * Registers RD_repair_hammer as a craftable item at a level-1 Forge. It costs 20 Wood and 10
 * BronzeNails to craft and 10 Wood plus 5 BronzeNails to upgrade. Config generation is disabled,
 * so these values come only from this code.
 */
using ItemManager;
using PieceManager;
using UnityEngine;


namespace Vikings_Extras
{
    public static class RepairHammer_Registry
    {

        public static void RegisterRepairHammer()
        {
            Item repair_hammer = new Item("rd_extras", "RD_repair_hammer", "assets");
            repair_hammer.Configurable = Configurability.Disabled;
            repair_hammer.Crafting.Add(ItemManager.CraftingTable.Forge, 1);
            repair_hammer.RequiredItems.Add("Wood", 20, 0);
            repair_hammer.RequiredItems.Add("BronzeNails", 10, 0);
            repair_hammer.RequiredUpgradeItems.Add("Wood", 10, 0);
            repair_hammer.RequiredUpgradeItems.Add("BronzeNails", 5, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(repair_hammer.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        }

    }
}
