/*
 * Registers twenty-nine weapon items from the rd_extras bundle through ItemManager. One of them,
 * Vorath, only receives English and Brazilian Portuguese names and descriptions. The other
 * twenty-eight form seven upgrade ladders of four tiers each. Tier 1 of every ladder costs 40
 * RD_Aurar_ouro, and each higher tier consumes the tier below it plus one boss trophy, in the
 * fixed order TrophyTheElder, TrophyDragonQueen, TrophySeekerQueen. All twenty-eight are made at
 * the RD_forge_aurar_equip station at level 1, and every item here has config generation disabled
 * and a shader swap queued after its prefab loads.
 */
using ItemManager;
using PieceManager;
namespace Vikings_Extras
{
    public static class Weapons_Registry
    {
        /// <summary>
        /// Builds Vorath first, then the seven ladders in the order sword, cleaver, three bows and
        /// two staffs. Within a ladder each block repeats the previous one, changing only the tier
        /// suffix, the consumed weapon and the trophy.
        /// </summary>
        public static void RegisterWeapons()
        {

            // Vorath gets no Crafting station and no RequiredItems, so this block sets up only its
            // texts, its config flag and its shader swap.
            var RD_sword_special_02 = new Item("rd_extras", "RD_sword_special_02", "assets");
            // Configurable is disabled for Vorath as well, so none of its settings are exposed as
            // generated config.
            RD_sword_special_02.Configurable = Configurability.Disabled;
            // The display name is wrapped in a Unity rich-text color tag. Both languages use the
            // same tag, so the name is drawn the same way in each.
            RD_sword_special_02.Name.English("<color=#8A0303>Vorath, the Ravenous Blade</color>");
            RD_sword_special_02.Name.Portuguese_Brazilian("<color=#8A0303>Vorath, a Lâmina Faminta</color>");
            // Name and Description are set separately per language, so any edit to the English
            // text needs a matching edit to the Brazilian Portuguese line below it.
            RD_sword_special_02.Description.English("Endowed with its own consciousness. Its flesh reacts to combat, its eyes observe the surroundings, and its voice manifests through whispers, taunts, and commands during battle. Wielding it means accepting a constant dialogue with something that never falls silent.");
            RD_sword_special_02.Description.Portuguese_Brazilian("Dotada de consciência própria. Sua carne reage ao combate, seus olhos observam o entorno e sua voz se manifesta em sussurros, provocações e ordens durante a batalha. Empunhá-la é aceitar um diálogo constante com algo que jamais se cala.");
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_sword_special_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


            // Tier 1 of the blooddrinker sword starts its ladder and is the only tier paid in
            // currency: 40 RD_Aurar_ouro.
            var RD_sword_blooddrinker_01 = new Item("rd_extras", "RD_sword_blooddrinker_01", "assets");
            RD_sword_blooddrinker_01.Configurable = Configurability.Disabled;
            // Every weapon recipe in this file uses the RD_forge_aurar_equip station at level 1;
            // only the ingredients vary between tiers.
            RD_sword_blooddrinker_01.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_sword_blooddrinker_01.RequiredItems.Add("RD_Aurar_ouro", 40, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_sword_blooddrinker_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // Tier 2 consumes one tier 1 sword as an ingredient, so tier 1 has to be crafted
            // before this recipe can be completed.
            var RD_sword_blooddrinker_02 = new Item("rd_extras", "RD_sword_blooddrinker_02", "assets");
            RD_sword_blooddrinker_02.Configurable = Configurability.Disabled;
            RD_sword_blooddrinker_02.Crafting.Add("RD_forge_aurar_equip", 1);
            // The ingredient string must be exactly the prefab name passed to the tier 1
            // constructor. Renaming that prefab without updating this line breaks the upgrade.
            RD_sword_blooddrinker_02.RequiredItems.Add("RD_sword_blooddrinker_01", 1, 0);
            // Each tier adds one boss trophy, and tier 2 asks for TrophyTheElder in all seven
            // ladders.
            RD_sword_blooddrinker_02.RequiredItems.Add("TrophyTheElder", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_sword_blooddrinker_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_sword_blooddrinker_03 = new Item("rd_extras", "RD_sword_blooddrinker_03", "assets");
            RD_sword_blooddrinker_03.Configurable = Configurability.Disabled;
            RD_sword_blooddrinker_03.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_sword_blooddrinker_03.RequiredItems.Add("RD_sword_blooddrinker_02", 1, 0);
            // Tier 3 switches the trophy to TrophyDragonQueen and consumes the tier 2 sword.
            RD_sword_blooddrinker_03.RequiredItems.Add("TrophyDragonQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_sword_blooddrinker_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // To build a tier 4 sword from nothing, a player pays 40 RD_Aurar_ouro at tier 1.
            // Tiers 2 to 4 each take the previous sword plus one trophy. The full cost is
            // therefore 40 coins, one TrophyTheElder, one TrophyDragonQueen and one
            // TrophySeekerQueen.
            var RD_sword_blooddrinker_04 = new Item("rd_extras", "RD_sword_blooddrinker_04", "assets");
            RD_sword_blooddrinker_04.Configurable = Configurability.Disabled;
            RD_sword_blooddrinker_04.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_sword_blooddrinker_04.RequiredItems.Add("RD_sword_blooddrinker_03", 1, 0);
            // TrophySeekerQueen closes the sequence. Nothing in this file consumes a tier 4
            // weapon, so this is the last step of the ladder.
            RD_sword_blooddrinker_04.RequiredItems.Add("TrophySeekerQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_sword_blooddrinker_04.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // The bleeding cleaver ladder repeats the sword ladder tier for tier, with its own
            // prefab names chained through the ingredient strings.
            var RD_cleaver_bleeding_01 = new Item("rd_extras", "RD_cleaver_bleeding_01", "assets");
            RD_cleaver_bleeding_01.Configurable = Configurability.Disabled;
            RD_cleaver_bleeding_01.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_cleaver_bleeding_01.RequiredItems.Add("RD_Aurar_ouro", 40, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cleaver_bleeding_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cleaver_bleeding_02 = new Item("rd_extras", "RD_cleaver_bleeding_02", "assets");
            RD_cleaver_bleeding_02.Configurable = Configurability.Disabled;
            RD_cleaver_bleeding_02.Crafting.Add("RD_forge_aurar_equip", 1);
            // The ingredient is the tier 1 cleaver, not the tier 1 sword. Ladders never share
            // weapons; they share only the trophies.
            RD_cleaver_bleeding_02.RequiredItems.Add("RD_cleaver_bleeding_01", 1, 0);
            RD_cleaver_bleeding_02.RequiredItems.Add("TrophyTheElder", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cleaver_bleeding_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cleaver_bleeding_03 = new Item("rd_extras", "RD_cleaver_bleeding_03", "assets");
            RD_cleaver_bleeding_03.Configurable = Configurability.Disabled;
            RD_cleaver_bleeding_03.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_cleaver_bleeding_03.RequiredItems.Add("RD_cleaver_bleeding_02", 1, 0);
            RD_cleaver_bleeding_03.RequiredItems.Add("TrophyDragonQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cleaver_bleeding_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_cleaver_bleeding_04 = new Item("rd_extras", "RD_cleaver_bleeding_04", "assets");
            RD_cleaver_bleeding_04.Configurable = Configurability.Disabled;
            RD_cleaver_bleeding_04.Crafting.Add("RD_forge_aurar_equip", 1);
            // The tier 4 cleaver consumes tier 3 and one TrophySeekerQueen, like the sword's last
            // step.
            RD_cleaver_bleeding_04.RequiredItems.Add("RD_cleaver_bleeding_03", 1, 0);
            RD_cleaver_bleeding_04.RequiredItems.Add("TrophySeekerQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_cleaver_bleeding_04.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            
            // Three bow ladders follow, one for each suffix: slash, pierce and blunt. Each is a
            // separate chain with the same costs as the sword.
            var RD_bow_special_slash_01 = new Item("rd_extras", "RD_bow_special_slash_01", "assets");
            RD_bow_special_slash_01.Configurable = Configurability.Disabled;
            RD_bow_special_slash_01.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_bow_special_slash_01.RequiredItems.Add("RD_Aurar_ouro", 40, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_slash_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_bow_special_slash_02 = new Item("rd_extras", "RD_bow_special_slash_02", "assets");
            RD_bow_special_slash_02.Configurable = Configurability.Disabled;
            RD_bow_special_slash_02.Crafting.Add("RD_forge_aurar_equip", 1);
            // Each bow ladder consumes its own previous tier, so a slash bow cannot be upgraded
            // into a pierce or blunt one.
            RD_bow_special_slash_02.RequiredItems.Add("RD_bow_special_slash_01", 1, 0);
            RD_bow_special_slash_02.RequiredItems.Add("TrophyTheElder", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_slash_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_bow_special_slash_03 = new Item("rd_extras", "RD_bow_special_slash_03", "assets");
            RD_bow_special_slash_03.Configurable = Configurability.Disabled;
            RD_bow_special_slash_03.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_bow_special_slash_03.RequiredItems.Add("RD_bow_special_slash_02", 1, 0);
            RD_bow_special_slash_03.RequiredItems.Add("TrophyDragonQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_slash_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_bow_special_slash_04 = new Item("rd_extras", "RD_bow_special_slash_04", "assets");
            RD_bow_special_slash_04.Configurable = Configurability.Disabled;
            RD_bow_special_slash_04.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_bow_special_slash_04.RequiredItems.Add("RD_bow_special_slash_03", 1, 0);
            RD_bow_special_slash_04.RequiredItems.Add("TrophySeekerQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_slash_04.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // Starting all three bow ladders takes 3 × 40 = 120 RD_Aurar_ouro. Taking each of them
            // to tier 4 needs three of every trophy in the sequence.
            var RD_bow_special_pierce_01 = new Item("rd_extras", "RD_bow_special_pierce_01", "assets");
            RD_bow_special_pierce_01.Configurable = Configurability.Disabled;
            RD_bow_special_pierce_01.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_bow_special_pierce_01.RequiredItems.Add("RD_Aurar_ouro", 40, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_pierce_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_bow_special_pierce_02 = new Item("rd_extras", "RD_bow_special_pierce_02", "assets");
            RD_bow_special_pierce_02.Configurable = Configurability.Disabled;
            RD_bow_special_pierce_02.Crafting.Add("RD_forge_aurar_equip", 1);
            // The pierce bow follows the same chaining: tier 2 consumes RD_bow_special_pierce_01
            // together with TrophyTheElder.
            RD_bow_special_pierce_02.RequiredItems.Add("RD_bow_special_pierce_01", 1, 0);
            RD_bow_special_pierce_02.RequiredItems.Add("TrophyTheElder", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_pierce_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_bow_special_pierce_03 = new Item("rd_extras", "RD_bow_special_pierce_03", "assets");
            RD_bow_special_pierce_03.Configurable = Configurability.Disabled;
            RD_bow_special_pierce_03.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_bow_special_pierce_03.RequiredItems.Add("RD_bow_special_pierce_02", 1, 0);
            RD_bow_special_pierce_03.RequiredItems.Add("TrophyDragonQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_pierce_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_bow_special_pierce_04 = new Item("rd_extras", "RD_bow_special_pierce_04", "assets");
            RD_bow_special_pierce_04.Configurable = Configurability.Disabled;
            RD_bow_special_pierce_04.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_bow_special_pierce_04.RequiredItems.Add("RD_bow_special_pierce_03", 1, 0);
            RD_bow_special_pierce_04.RequiredItems.Add("TrophySeekerQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_pierce_04.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // The blunt bow ladder completes the bow group. Apart from the names, its four blocks
            // match the slash and pierce ones.
            var RD_bow_special_blunt_01 = new Item("rd_extras", "RD_bow_special_blunt_01", "assets");
            RD_bow_special_blunt_01.Configurable = Configurability.Disabled;
            RD_bow_special_blunt_01.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_bow_special_blunt_01.RequiredItems.Add("RD_Aurar_ouro", 40, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_blunt_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_bow_special_blunt_02 = new Item("rd_extras", "RD_bow_special_blunt_02", "assets");
            RD_bow_special_blunt_02.Configurable = Configurability.Disabled;
            RD_bow_special_blunt_02.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_bow_special_blunt_02.RequiredItems.Add("RD_bow_special_blunt_01", 1, 0);
            RD_bow_special_blunt_02.RequiredItems.Add("TrophyTheElder", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_blunt_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_bow_special_blunt_03 = new Item("rd_extras", "RD_bow_special_blunt_03", "assets");
            RD_bow_special_blunt_03.Configurable = Configurability.Disabled;
            RD_bow_special_blunt_03.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_bow_special_blunt_03.RequiredItems.Add("RD_bow_special_blunt_02", 1, 0);
            RD_bow_special_blunt_03.RequiredItems.Add("TrophyDragonQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_blunt_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_bow_special_blunt_04 = new Item("rd_extras", "RD_bow_special_blunt_04", "assets");
            RD_bow_special_blunt_04.Configurable = Configurability.Disabled;
            RD_bow_special_blunt_04.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_bow_special_blunt_04.RequiredItems.Add("RD_bow_special_blunt_03", 1, 0);
            RD_bow_special_blunt_04.RequiredItems.Add("TrophySeekerQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_bow_special_blunt_04.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            
            // Two staff ladders close the file, blood and elemental, with the same 40-coin entry
            // and trophy sequence as the weapons above.
            var RD_blood_staff_01 = new Item("rd_extras", "RD_blood_staff_01", "assets");
            RD_blood_staff_01.Configurable = Configurability.Disabled;
            RD_blood_staff_01.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_blood_staff_01.RequiredItems.Add("RD_Aurar_ouro", 40, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_blood_staff_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_blood_staff_02 = new Item("rd_extras", "RD_blood_staff_02", "assets");
            RD_blood_staff_02.Configurable = Configurability.Disabled;
            RD_blood_staff_02.Crafting.Add("RD_forge_aurar_equip", 1);
            // As in every ladder, the tier 2 staff consumes the tier 1 staff together with
            // TrophyTheElder.
            RD_blood_staff_02.RequiredItems.Add("RD_blood_staff_01", 1, 0);
            RD_blood_staff_02.RequiredItems.Add("TrophyTheElder", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_blood_staff_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_blood_staff_03 = new Item("rd_extras", "RD_blood_staff_03", "assets");
            RD_blood_staff_03.Configurable = Configurability.Disabled;
            RD_blood_staff_03.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_blood_staff_03.RequiredItems.Add("RD_blood_staff_02", 1, 0);
            RD_blood_staff_03.RequiredItems.Add("TrophyDragonQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_blood_staff_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_blood_staff_04 = new Item("rd_extras", "RD_blood_staff_04", "assets");
            RD_blood_staff_04.Configurable = Configurability.Disabled;
            RD_blood_staff_04.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_blood_staff_04.RequiredItems.Add("RD_blood_staff_03", 1, 0);
            RD_blood_staff_04.RequiredItems.Add("TrophySeekerQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_blood_staff_04.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // Across all seven ladders, unlocking every tier 1 weapon costs 7 × 40 = 280
            // RD_Aurar_ouro. Finishing all seven at tier 4 needs seven of each of the three
            // trophies.
            var RD_elemental_staff_01 = new Item("rd_extras", "RD_elemental_staff_01", "assets");
            RD_elemental_staff_01.Configurable = Configurability.Disabled;
            RD_elemental_staff_01.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_elemental_staff_01.RequiredItems.Add("RD_Aurar_ouro", 40, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_elemental_staff_01.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_elemental_staff_02 = new Item("rd_extras", "RD_elemental_staff_02", "assets");
            RD_elemental_staff_02.Configurable = Configurability.Disabled;
            RD_elemental_staff_02.Crafting.Add("RD_forge_aurar_equip", 1);
            // The elemental staff chain references only elemental staff prefabs, never the blood
            // staff ones.
            RD_elemental_staff_02.RequiredItems.Add("RD_elemental_staff_01", 1, 0);
            RD_elemental_staff_02.RequiredItems.Add("TrophyTheElder", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_elemental_staff_02.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            var RD_elemental_staff_03 = new Item("rd_extras", "RD_elemental_staff_03", "assets");
            RD_elemental_staff_03.Configurable = Configurability.Disabled;
            RD_elemental_staff_03.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_elemental_staff_03.RequiredItems.Add("RD_elemental_staff_02", 1, 0);
            RD_elemental_staff_03.RequiredItems.Add("TrophyDragonQueen", 1, 0);
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_elemental_staff_03.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // This is the last block of the file. Like every tier 4 weapon here,
            // RD_elemental_staff_04 consumes its tier 3 predecessor and one TrophySeekerQueen.
            var RD_elemental_staff_04 = new Item("rd_extras", "RD_elemental_staff_04", "assets");
            RD_elemental_staff_04.Configurable = Configurability.Disabled;
            RD_elemental_staff_04.Crafting.Add("RD_forge_aurar_equip", 1);
            RD_elemental_staff_04.RequiredItems.Add("RD_elemental_staff_03", 1, 0);
            RD_elemental_staff_04.RequiredItems.Add("TrophySeekerQueen", 1, 0);
            // The shader swap is queued last in each block, after the recipe, but it depends only
            // on the prefab loaded by the constructor at the top of the block.
            MaterialReplacer.RegisterGameObjectForShaderSwap(RD_elemental_staff_04.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

        }
    }
}
