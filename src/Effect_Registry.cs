/*
 * Registers effect, sound, camera-shake and projectile prefabs from the "rd_extras" bundle by
 * exact name. This makes them available to the rest of the game. Each call passes the same bundle
 * and folder; only the prefab name varies.
 */
using HarmonyLib;
using UnityEngine;
using BepInEx.Configuration;

namespace Vikings_Extras;

public static class Effect_Registry
{
    /// <summary>
    /// Unlike the other registries, these are plain prefabs: not items or pieces. They get no
    /// recipe, no config setting and no shader swap call. Each line stands alone and none reads
    /// another's result, so entries can be reordered or appended freely.
    /// </summary>
    public static void RegisterEffects()
    {
        // Only the registration matters, because assets look these prefabs up by name, so each
        // name must match its asset exactly.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_blocked_rd_extras", "assets");

        // The "_rd_extras" ending is just part of the string. The call adds nothing to it, so the
        // bundle's prefab must carry the same ending.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_HitSparks_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_metal_blocked_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_pickaxe_hit_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_pickaxe_swing_rd_extras", "assets");

        // The three camera-shake prefabs form a block, hit and swing set. They match the blocked,
        // hit and swing sound names nearby, but each is registered on its own.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_block_camshake_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_hit_camshake_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_swing_camshake_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_rock_destroyed_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_Place_digg_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_clubhit_rd_extras", "assets");

        // The axe hit and swing sounds mirror the pickaxe pair above. Each variant still needs its
        // own call.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_axe_hit_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_axe_swing_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_wood_destroyed_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_SawDust_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_bomb_throw_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_wood_blocked_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_bow_draw_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_bow_fire_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_bow_fire_rd_extras", "assets");

        // This name has an extra segment before the usual ending and must be kept exactly as
        // written.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_sword_hit_espada_especial_01_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_sword_swing_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_build_statue_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_statue_destroyed_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_Place_statue_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_SawDust_statue_rd_extras", "assets");

        // The several "sfx_build_hammer_*" entries are separate prefabs. The call does no prefix
        // or pattern matching, so each one needs a line.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_build_hammer_default_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_Place_wood_pole_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_MeadHasty_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_build_hammer_wood_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_Place_beehive_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_pickable_pick_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_pickable_pick_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_spawn_small_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_unarmed_hit_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_FeastSmall_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_potion_repair_inventory_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_potion_repair_inventory_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_build_cultivator_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_Place_smallitem_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_bush_hit_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_bush_destroyed_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_bush_leaf_puff_rd_extras", "assets");

        // From here the names group by the build pieces they sit beside: place, build and
        // destroyed sounds for each set.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_build_hammer_girl_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_build_girls_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_Place_girls_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_girls_destroyed_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_girls_SawDust_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_build_trofeus_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_Place_trofeus_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_trofeus_destroyed_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_Place_workbench_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_gui_craftitem_workbench_end_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_gui_craftitem_workbench_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_gui_repairitem_workbench_rd_extras", "assets");

        // These four names have no "_rd_extras" ending and are looked up exactly as written.
        // Adding the ending here would point at a prefab name the bundle may not hold.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_set_equip_special_01", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_set_equip_special_02", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_set_equip_special_03", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_set_equip_special_04", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_blood_staff_explosion", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_bloodstaff_launch_rd_extras", "assets");

        // The projectiles numbered 01 to 04 are four distinct prefabs. A fifth variant would need
        // its own call.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "staff_blood_projectile_01", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "staff_blood_projectile_02", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "staff_blood_projectile_03", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "staff_blood_projectile_04", "assets");

        // The elemental set mirrors the blood set above: an explosion, a launch sound and four
        // numbered projectiles.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_elemental_staff_explosion", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_elemental_launch_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "staff_elemental_projectile_01", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "staff_elemental_projectile_02", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "staff_elemental_projectile_03", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "staff_elemental_projectile_04", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_cleaver_hit_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_cleaver_swing_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_bleeding_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_build_hammer_crystal_light_rd_extras", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_destroy_hammer_crystal_light_rd_extras", "assets");

        // Another name without the usual ending, kept as is for the same reason as the equip
        // effects.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "fx_streamer_equip_cape", "assets");

        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "sfx_FireAddFuel_rd_extras", "assets");

        // New effects go at the end in the same three-argument form.
        ItemManager.PrefabManager.RegisterPrefab("rd_extras", "vfx_walltorch_addFuel_rd_extras", "assets");

    }
}
