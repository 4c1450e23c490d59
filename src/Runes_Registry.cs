/*
 * Registers twenty-four rune items, RD_Rune_Algiz through RD_Rune_Wunjo in alphabetical order,
 * each loaded from the rd_extras bundle with its ItemManager config turned off. Unlike most
 * registries here, no shader swap is queued for these prefabs. None of them gets a recipe or
 * crafting station either. The result is only that each rune exists as an item for other code to
 * refer to by prefab name.
 */
using ItemManager;
using PieceManager;
using UnityEngine;

namespace Vikings_Extras
{
    public static class Runes_Registry
    {

        public static void RegisterRunes()
        {
            // The local variable is used only to set Configurable on the next line and is not read
            // afterwards. The same holds for every rune below.
            Item algiz = new Item("rd_extras", "RD_Rune_Algiz", "assets");
            // Configurability.Disabled stops ItemManager from generating config entries for this
            // rune, so nothing about it can be adjusted through config.
            algiz.Configurable = Configurability.Disabled;

            Item ansuz = new Item("rd_extras", "RD_Rune_Ansuz", "assets");
            ansuz.Configurable = Configurability.Disabled;

            Item berkana = new Item("rd_extras", "RD_Rune_Berkana", "assets");
            berkana.Configurable = Configurability.Disabled;

            // Each rune is two lines: construct the item from its prefab name, then disable its
            // config.
            Item dagaz = new Item("rd_extras", "RD_Rune_Dagaz", "assets");
            dagaz.Configurable = Configurability.Disabled;

            Item ehwaz = new Item("rd_extras", "RD_Rune_Ehwaz", "assets");
            ehwaz.Configurable = Configurability.Disabled;

            Item eihwaz = new Item("rd_extras", "RD_Rune_Eihwaz", "assets");
            eihwaz.Configurable = Configurability.Disabled;

            Item fehu = new Item("rd_extras", "RD_Rune_Fehu", "assets");
            fehu.Configurable = Configurability.Disabled;

            Item gebo = new Item("rd_extras", "RD_Rune_Gebo", "assets");
            gebo.Configurable = Configurability.Disabled;

            Item hagalaz = new Item("rd_extras", "RD_Rune_Hagalaz", "assets");
            hagalaz.Configurable = Configurability.Disabled;

            Item inguz = new Item("rd_extras", "RD_Rune_Inguz", "assets");
            inguz.Configurable = Configurability.Disabled;

            Item isa = new Item("rd_extras", "RD_Rune_Isa", "assets");
            isa.Configurable = Configurability.Disabled;

            Item jera = new Item("rd_extras", "RD_Rune_Jera", "assets");
            jera.Configurable = Configurability.Disabled;

            Item kenaz = new Item("rd_extras", "RD_Rune_Kenaz", "assets");
            kenaz.Configurable = Configurability.Disabled;

            Item laguz = new Item("rd_extras", "RD_Rune_Laguz", "assets");
            laguz.Configurable = Configurability.Disabled;

            Item mannaz = new Item("rd_extras", "RD_Rune_Mannaz", "assets");
            mannaz.Configurable = Configurability.Disabled;

            Item nauthiz = new Item("rd_extras", "RD_Rune_Nauthiz", "assets");
            nauthiz.Configurable = Configurability.Disabled;

            Item othila = new Item("rd_extras", "RD_Rune_Othila", "assets");
            othila.Configurable = Configurability.Disabled;

            Item perthro = new Item("rd_extras", "RD_Rune_Perthro", "assets");
            perthro.Configurable = Configurability.Disabled;

            Item raido = new Item("rd_extras", "RD_Rune_Raido", "assets");
            raido.Configurable = Configurability.Disabled;

            Item sowulo = new Item("rd_extras", "RD_Rune_Sowulo", "assets");
            sowulo.Configurable = Configurability.Disabled;

            Item teiwaz = new Item("rd_extras", "RD_Rune_Teiwaz", "assets");
            teiwaz.Configurable = Configurability.Disabled;

            Item thurisaz = new Item("rd_extras", "RD_Rune_Thurisaz", "assets");
            thurisaz.Configurable = Configurability.Disabled;

            Item uruz = new Item("rd_extras", "RD_Rune_Uruz", "assets");
            uruz.Configurable = Configurability.Disabled;

            // Wunjo is the last of the twenty-four. Adding a rune means one more pair of lines
            // whose prefab name matches an asset in the bundle.
            Item wunjo = new Item("rd_extras", "RD_Rune_Wunjo", "assets");
            wunjo.Configurable = Configurability.Disabled;


        }

    }
}
