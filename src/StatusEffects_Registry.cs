/*
 * Builds eight equipment status effects and hands each one, with a prefab name, to AddSEToPrefab.
 * Every effect shares the same settings except its ID, localization keys and icon: rainproof,
 * double jump, two always-day effects and four bleeding levels. Icons come from
 * VE_AssetLoader.GetSprite, which loads the embedded bundle on first use, so registration does not
 * depend on VE_AssetLoader.Init having run first. The static import lets StatusEffectManager's
 * members be named without a prefix.
 */
using static Vikings_Extras.StatusEffectManager;

namespace Vikings_Extras;

internal static class StatusEffects_Registry
{
    // Register the equipment status effects and attach them to their prefabs.
    internal static void RegisterStatusEffects()
    {
        // Effect = { ... } has no new, so it sets fields on the Effect object the CustomSE
        // constructor already created rather than replacing it, which means the constructor must
        // leave Effect non-null. The string given to the constructor is the effect's ID, and each
        // ID in this method is distinct.
        var RD_Raincape_SE = new CustomSE("SE_Rainproof")
        {
            Type = EffectType.Equip,
            Effect = {
                m_name = "$ve_rainproof_name",
                m_tooltip = "$ve_rainproof_tooltip",
                m_startMessageType = MessageHud.MessageType.Center,
                m_startMessage = "",
                m_stopMessageType = MessageHud.MessageType.Center,
                m_stopMessage = "",
                m_category = "Equipment",
                m_ttl = 0,
                m_flashIcon = false,
                m_cooldownIcon = false,
                m_icon = VE_AssetLoader.GetSprite("rain_proof_ico")
            }
        };
        // If the bundle or the rain_proof_ico sprite is missing, GetSprite has returned null, and
        // the effect is still attached with no icon.
        RD_Raincape_SE.AddSEToPrefab(RD_Raincape_SE, "RD_capa_chuva");


        // Same layout as the rainproof effect; only the ID, text keys, icon and target prefab
        // differ.
        var VE_DoubleJump_SE = new CustomSE("SE_DoubleJump")
        {
            Type = EffectType.Equip,
            Effect = {
                m_name = "$ve_double_jump_name",
                m_tooltip = "$ve_double_jump_tooltip",
                m_startMessageType = MessageHud.MessageType.Center,
                m_startMessage = "",
                m_stopMessageType = MessageHud.MessageType.Center,
                m_stopMessage = "",
                m_category = "Equipment",
                m_ttl = 0,
                m_flashIcon = false,
                m_cooldownIcon = false,
                m_icon = VE_AssetLoader.GetSprite("doublejump_ico")
            }
        };
        VE_DoubleJump_SE.AddSEToPrefab(VE_DoubleJump_SE, "RD_double_jump");


        // The two always-day effects share name, tooltip and icon and differ only in ID, so each
        // of the two prefabs gets its own effect object while players see identical text.
        var RD_helm_alwaysDay_SE_01 = new CustomSE("SE_AlwaysDay_01") {
            Type = EffectType.Equip,
            Effect = {
                m_name = "$ve_alwaysday_name",
                m_tooltip = "$ve_alwaysday_tooltip",
                m_startMessageType = MessageHud.MessageType.Center,
                m_startMessage = "",
                m_stopMessageType = MessageHud.MessageType.Center,
                m_stopMessage = "",
                m_category = "Equipment",
                m_ttl = 0,
                m_flashIcon = false,
                m_cooldownIcon = false,
                m_icon = VE_AssetLoader.GetSprite("alwaysday_ico")
            }
        };
        RD_helm_alwaysDay_SE_01.AddSEToPrefab(RD_helm_alwaysDay_SE_01, "RD_helmet_alwaysday");

        var RD_helm_alwaysDay_SE_02 = new CustomSE("SE_AlwaysDay_02") {
            Type = EffectType.Equip,
            Effect = {
                m_name = "$ve_alwaysday_name",
                m_tooltip = "$ve_alwaysday_tooltip",
                m_startMessageType = MessageHud.MessageType.Center,
                m_startMessage = "",
                m_stopMessageType = MessageHud.MessageType.Center,
                m_stopMessage = "",
                m_category = "Equipment",
                m_ttl = 0,
                m_flashIcon = false,
                m_cooldownIcon = false,
                m_icon = VE_AssetLoader.GetSprite("alwaysday_ico")
            }
        };
        // A second ID is used for this prefab instead of reusing the SE_AlwaysDay_01 object.
        RD_helm_alwaysDay_SE_02.AddSEToPrefab(RD_helm_alwaysDay_SE_02, "RD_cinto_alwaysday");


        // The four bleeding effects follow one numbering: the suffix appears in the ID, both
        // localization keys and the prefab name, e.g. SE_Bleeding_03 uses $ve_bleeding_name_03 and
        // goes on RD_cleaver_bleeding_03. All four share bleeding_ico, so their text keys are what
        // tells them apart.
        var RD_Bleeding_SE_01 = new CustomSE("SE_Bleeding_01")
        {
            Type = EffectType.Equip,
            Effect = {
                m_name = "$ve_bleeding_name_01",
                m_tooltip = "$ve_bleeding_tooltip_01",
                m_startMessageType = MessageHud.MessageType.Center,
                m_startMessage = "",
                m_stopMessageType = MessageHud.MessageType.Center,
                m_stopMessage = "",
                m_category = "Equipment",
                m_ttl = 0,
                m_flashIcon = false,
                m_cooldownIcon = false,
                m_icon = VE_AssetLoader.GetSprite("bleeding_ico")
            }
        };
        RD_Bleeding_SE_01.AddSEToPrefab(RD_Bleeding_SE_01, "RD_cleaver_bleeding_01");

        var RD_Bleeding_SE_02 = new CustomSE("SE_Bleeding_02")
        {
            Type = EffectType.Equip,
            Effect = {
                m_name = "$ve_bleeding_name_02",
                m_tooltip = "$ve_bleeding_tooltip_02",
                m_startMessageType = MessageHud.MessageType.Center,
                m_startMessage = "",
                m_stopMessageType = MessageHud.MessageType.Center,
                m_stopMessage = "",
                m_category = "Equipment",
                m_ttl = 0,
                m_flashIcon = false,
                m_cooldownIcon = false,
                m_icon = VE_AssetLoader.GetSprite("bleeding_ico")
            }
        };
        RD_Bleeding_SE_02.AddSEToPrefab(RD_Bleeding_SE_02, "RD_cleaver_bleeding_02");

        var RD_Bleeding_SE_03 = new CustomSE("SE_Bleeding_03")
        {
            Type = EffectType.Equip,
            Effect = {
                m_name = "$ve_bleeding_name_03",
                m_tooltip = "$ve_bleeding_tooltip_03",
                m_startMessageType = MessageHud.MessageType.Center,
                m_startMessage = "",
                m_stopMessageType = MessageHud.MessageType.Center,
                m_stopMessage = "",
                m_category = "Equipment",
                m_ttl = 0,
                m_flashIcon = false,
                m_cooldownIcon = false,
                m_icon = VE_AssetLoader.GetSprite("bleeding_ico")
            }
        };
        RD_Bleeding_SE_03.AddSEToPrefab(RD_Bleeding_SE_03, "RD_cleaver_bleeding_03");

        var RD_Bleeding_SE_04 = new CustomSE("SE_Bleeding_04")
        {
            Type = EffectType.Equip,
            Effect = {
                m_name = "$ve_bleeding_name_04",
                m_tooltip = "$ve_bleeding_tooltip_04",
                m_startMessageType = MessageHud.MessageType.Center,
                m_startMessage = "",
                m_stopMessageType = MessageHud.MessageType.Center,
                m_stopMessage = "",
                m_category = "Equipment",
                m_ttl = 0,
                m_flashIcon = false,
                m_cooldownIcon = false,
                m_icon = VE_AssetLoader.GetSprite("bleeding_ico")
            }
        };
        // Adding another level means copying a block and keeping that numbering consistent across
        // the ID, keys and prefab name.
        RD_Bleeding_SE_04.AddSEToPrefab(RD_Bleeding_SE_04, "RD_cleaver_bleeding_04");
    }
}
