/*
 * Registers RD_PadlockItem, the item required by the lantern, crystal light and mailbox pieces,
 * with config generation off and a shader swap queued.
 */
using ItemManager;
using PieceManager;
using UnityEngine;

namespace Vikings_Extras
{
    public static class Padlock_Registry
    {

        public static void RegisterPadlock()
        {
            Item padlock = new Item("rd_extras", "RD_PadlockItem", "assets");
            padlock.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(padlock.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
        }

    }
}
