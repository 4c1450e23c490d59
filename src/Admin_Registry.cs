/*
 * Registers the mod's admin gear and one build piece from the rd_extras asset bundle through the
 * ItemManager and PieceManager libraries. Each of the five items goes through the same steps. It
 * is created from its prefab name, its configurability is switched off, it gets English and
 * Brazilian Portuguese names and descriptions, and its prefab is registered for a shader swap. The
 * Totem Mist piece instead gets a crafting station, a category and a resource cost before its own
 * shader swap.
 */
namespace Vikings_Extras
{
    /// <summary>
    /// Static holder with no state of its own; its single method does all the registration.
    /// </summary>
    public static class Admin_Registry
    {
        /// <summary>
        /// Nothing below checks the created objects for a missing prefab, so each name passed to a
        /// constructor has to match a prefab in the rd_extras bundle exactly, along with the bundle
        /// name and the assets folder argument.
        /// </summary>
        public static void RegisterAdmin()
        {
            // =========================
            // ITEM: ADMIN HAMMER
            // =========================
            var hammer = new ItemManager.Item("rd_extras", "RD_hammer_admin", "assets");

            // Configurability.Disabled turns off the library's per-item configurability for the
            // hammer; each of the other four items repeats this setting.
            hammer.Configurable = ItemManager.Configurability.Disabled;

            // Names and descriptions are set per language, and only English and Brazilian
            // Portuguese are given, so this method supplies no text for any other language.
            hammer.Name.English("Admin Build Hammer");
            hammer.Name.Portuguese_Brazilian("Martelo de peças Admin");

            hammer.Description.English("Admin Build Hammer.");
            hammer.Description.Portuguese_Brazilian("Martelo de peças Admin.");

            // Registering the prefab with UseUnityShader hands it to the library's material
            // replacer for a shader swap; every item and the totem piece below get the same call
            // on their own prefab.
            PieceManager.MaterialReplacer
                .RegisterGameObjectForShaderSwap(
                    hammer.Prefab,
                    PieceManager.MaterialReplacer.ShaderType.UseUnityShader
                );

            // =========================
            // ITEM: FIRELINK SWORD
            // =========================
            var firelink = new ItemManager.Item("rd_extras", "RD_sword_firelink", "assets");

            firelink.Configurable = ItemManager.Configurability.Disabled;

            // The display name is wrapped in a rich-text color tag, and both languages use the
            // same English title here, while the other colored items have translated Portuguese
            // names.
            firelink.Name.English("<color=#d34300>Fire Link</color>");
            firelink.Name.Portuguese_Brazilian("<color=#d34300>Fire Link</color>");

            // The lore text is given whole for each language; the Portuguese description below
            // carries the same text translated.
            firelink.Description.English(
                "A blade bound to the primordial fire. Forged to link flame and fate, it stands at the threshold between fading light and endless darkness. Those who wield it carry the burden of sustaining the world, even as the fire slowly consumes all."
            );

            firelink.Description.Portuguese_Brazilian(
                "Uma lâmina vinculada ao fogo primordial. Forjada para ligar chama e destino, ela repousa no limiar entre a luz que se apaga e a escuridão eterna. Aqueles que a empunham carregam o fardo de sustentar o mundo, mesmo enquanto o fogo consome tudo lentamente."
            );

            PieceManager.MaterialReplacer
                .RegisterGameObjectForShaderSwap(
                    firelink.Prefab,
                    PieceManager.MaterialReplacer.ShaderType.UseUnityShader
                );

            // =========================
            // ITEM: ADMIN CAPE
            // =========================
            var cape = new ItemManager.Item("rd_extras", "RD_capa_admin", "assets");

            cape.Configurable = ItemManager.Configurability.Disabled;

            // Same steps as the hammer, with the same color tag as the sword and a translated
            // Portuguese name.
            cape.Name.English("<color=#d34300>Divine Cape</color>");
            cape.Name.Portuguese_Brazilian("<color=#d34300>Capa Divina</color>");

            cape.Description.English(
                "A sacred cape reserved for administrators. Forged with absolute power, it ignores mortal limits and grants total authority over the battlefield. Ideal for control, testing, and divine intervention."
            );

            cape.Description.Portuguese_Brazilian(
                "Uma capa sagrada reservada aos administradores. Forjada com poder absoluto, ignora limites mortais e garante autoridade total sobre o campo de batalha. Ideal para controle, testes e intervenções divinas."
            );

            PieceManager.MaterialReplacer
                .RegisterGameObjectForShaderSwap(
                    cape.Prefab,
                    PieceManager.MaterialReplacer.ShaderType.UseUnityShader
                );

            // =========================
            // ITEM: ADMIN HELMET
            // =========================
            var helmet = new ItemManager.Item("rd_extras", "RD_helmet_admin", "assets");

            helmet.Configurable = ItemManager.Configurability.Disabled;

            helmet.Name.English("<color=#d34300>Divine Hat</color>");
            helmet.Name.Portuguese_Brazilian("<color=#d34300>Chapéu Divino</color>");

            helmet.Description.English(
                "A sacred helmet reserved for administrators. Infused with absolute power, it transcends mortal limits and grants unwavering authority and awareness on the battlefield. Designed for control, testing, and divine intervention."
            );

            helmet.Description.Portuguese_Brazilian(
                "Um capacete sagrado reservado aos administradores. Imbuído de poder absoluto, transcende os limites mortais e concede autoridade e percepção total no campo de batalha. Projetado para controle, testes e intervenções divinas."
            );

            PieceManager.MaterialReplacer
                .RegisterGameObjectForShaderSwap(
                    helmet.Prefab,
                    PieceManager.MaterialReplacer.ShaderType.UseUnityShader
                );

            // =========================
            // ITEM: ADMIN LEGS
            // =========================
            var legs = new ItemManager.Item("rd_extras", "RD_legs_admin", "assets");

            legs.Configurable = ItemManager.Configurability.Disabled;

            legs.Name.English("<color=#d34300>Divine Legs</color>");
            legs.Name.Portuguese_Brazilian("<color=#d34300>Calças Divinas</color>");

            legs.Description.English(
                "Sacred leg armor reserved for administrators. Forged to defy all constraints, it allows effortless movement beyond mortal laws, ensuring absolute dominance and freedom across the battlefield."
            );

            legs.Description.Portuguese_Brazilian(
                "Armadura de pernas sagrada reservada aos administradores. Forjada para desafiar todas as limitações, permite movimentação sem esforço além das leis mortais, garantindo domínio absoluto e liberdade total pelo campo de batalha."
            );

            PieceManager.MaterialReplacer
                .RegisterGameObjectForShaderSwap(
                    legs.Prefab,
                    PieceManager.MaterialReplacer.ShaderType.UseUnityShader
                );
            #region Totem Mist Build Piece

            // Unlike the items, this is a build piece: Crafting.Set ties it to the Workbench and
            // Category.Set files it under the Crafting category.
            var pb_totemMist = new PieceManager.BuildPiece("rd_extras", "RD_totem_mist", "assets");
            pb_totemMist.Crafting.Set(PieceManager.CraftingTable.Workbench);
            pb_totemMist.Category.Set("Crafting");
            // Cost is 10 Stone, 10 Flint and 15 Resin; the true flag marks each resource as
            // recoverable.
            pb_totemMist.RequiredItems.Add("Stone", 10, true);
            pb_totemMist.RequiredItems.Add("Flint", 10, true);
            pb_totemMist.RequiredItems.Add("Resin", 15, true);

            // The totem prefab gets the same shader swap as the items above.
            PieceManager.MaterialReplacer
               .RegisterGameObjectForShaderSwap(
                       pb_totemMist.Prefab,
                       PieceManager.MaterialReplacer.ShaderType.UseUnityShader
                );
            #endregion
        }
    }
}
