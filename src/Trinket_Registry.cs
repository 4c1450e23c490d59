/*
 * Registers the single RD_pingente_luz item with config generation off and a shader swap, but
 * gives it no station or ingredients.
 */
using ItemManager;
using PieceManager;
namespace Vikings_Extras
{
    public static class Trinket_Registry
    {
        public static void RegisterTrinket()
        {
            var RD_pingente_luz = new Item("rd_extras", "RD_pingente_luz", "assets");
            RD_pingente_luz.Configurable = Configurability.Disabled;
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_pingente_luz.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
        }

    }
}
