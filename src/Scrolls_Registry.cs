/*
 * Registers six scroll items, RD_Scroll_Floresta through RD_Scroll_Prado, from the rd_extras
 * bundle with ItemManager config disabled. Like the runes, they get no shader swap, recipe or
 * crafting station here.
 */
using ItemManager;
using PieceManager;
using UnityEngine;

namespace Vikings_Extras
{
    public static class Scrolls_Registry
    {

        public static void RegisterScrolls()
        {
            // Each block constructs the item by prefab name and then disables its generated
            // config.
            Item floresta = new Item("rd_extras", "RD_Scroll_Floresta", "assets");
            floresta.Configurable = Configurability.Disabled;

            Item mistlands = new Item("rd_extras", "RD_Scroll_Mistlands", "assets");
            mistlands.Configurable = Configurability.Disabled;

            Item montanha = new Item("rd_extras", "RD_Scroll_Montanha", "assets");
            montanha.Configurable = Configurability.Disabled;

            Item pantano = new Item("rd_extras", "RD_Scroll_Pantano", "assets");
            pantano.Configurable = Configurability.Disabled;

            Item planicie = new Item("rd_extras", "RD_Scroll_Planicie", "assets");
            planicie.Configurable = Configurability.Disabled;

            Item prado = new Item("rd_extras", "RD_Scroll_Prado", "assets");
            prado.Configurable = Configurability.Disabled;

        }

    }
}
