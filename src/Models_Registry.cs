/*
 * Registers eleven model build pieces, all admin-only and listed under the Models category of the
 * RD_hammer_admin tool near a Workbench. Ten of them get no required items at all. Only the
 * mailbox, registered last, requires an RD_PadlockItem. Each block is constructed, configured and
 * then handed to MaterialReplacer for its shader swap, the same sequence the other piece
 * registries follow.
 */
using ItemManager;
using PieceManager;
using UnityEngine;

namespace Vikings_Extras
{
    public static class Models_Registry
    {
        public static void RegisterModels()
        {
            // Unlike the lantern and crystal pieces, no RequiredItems are added to this or the
            // next nine models, so they carry no listed cost.
            PieceManager.BuildPiece PaleKnight = new PieceManager.BuildPiece("rd_extras", "RD_pale_knight", "assets");
            // ConfigurationEnabled is a static member of BuildPiece, not of PaleKnight. This
            // assignment therefore affects every BuildPiece across all registries rather than only
            // this model, and the same false value is assigned again in each following block.
            BuildPiece.ConfigurationEnabled = false;
            PaleKnight.Crafting.Set(PieceManager.CraftingTable.Workbench);
            // The piece goes into the RD_hammer_admin build menu rather than the default hammer,
            // and the AdminOnly line below keeps non-admins from building it.
            PaleKnight.Tool.Add("RD_hammer_admin");
            // Models is a plain category string shared by all eleven pieces, so they are listed
            // together under one tab.
            PaleKnight.Category.Set("Models");
            PaleKnight.SpecialProperties.AdminOnly = true;
            // Swapping shaders is registered against the prefab held by the BuildPiece, after its
            // other settings are applied.
            MaterialReplacer.RegisterGameObjectForShaderSwap(PaleKnight.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece Dwarf = new PieceManager.BuildPiece("rd_extras", "RD_dwarf", "assets");
            BuildPiece.ConfigurationEnabled = false;
            Dwarf.Crafting.Set(PieceManager.CraftingTable.Workbench);
            Dwarf.Tool.Add("RD_hammer_admin");
            Dwarf.Category.Set("Models");
            Dwarf.SpecialProperties.AdminOnly = true;
            MaterialReplacer.RegisterGameObjectForShaderSwap(Dwarf.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece BloodKnight = new PieceManager.BuildPiece("rd_extras", "RD_blood_knight", "assets");
            BuildPiece.ConfigurationEnabled = false;
            BloodKnight.Crafting.Set(PieceManager.CraftingTable.Workbench);
            BloodKnight.Tool.Add("RD_hammer_admin");
            BloodKnight.Category.Set("Models");
            BloodKnight.SpecialProperties.AdminOnly = true;
            MaterialReplacer.RegisterGameObjectForShaderSwap(BloodKnight.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece Shroom = new PieceManager.BuildPiece("rd_extras", "RD_shroom", "assets");
            BuildPiece.ConfigurationEnabled = false;
            Shroom.Crafting.Set(PieceManager.CraftingTable.Workbench);
            Shroom.Tool.Add("RD_hammer_admin");
            Shroom.Category.Set("Models");
            Shroom.SpecialProperties.AdminOnly = true;
            MaterialReplacer.RegisterGameObjectForShaderSwap(Shroom.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece Camille = new PieceManager.BuildPiece("rd_extras", "RD_camille", "assets");
            BuildPiece.ConfigurationEnabled = false;
            Camille.Crafting.Set(PieceManager.CraftingTable.Workbench);
            Camille.Tool.Add("RD_hammer_admin");
            Camille.Category.Set("Models");
            Camille.SpecialProperties.AdminOnly = true;
            MaterialReplacer.RegisterGameObjectForShaderSwap(Camille.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece Hut = new PieceManager.BuildPiece("rd_extras", "RD_hut", "assets");
            BuildPiece.ConfigurationEnabled = false;
            Hut.Crafting.Set(PieceManager.CraftingTable.Workbench);
            Hut.Tool.Add("RD_hammer_admin");
            Hut.Category.Set("Models");
            Hut.SpecialProperties.AdminOnly = true;
            MaterialReplacer.RegisterGameObjectForShaderSwap(Hut.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece Azri = new PieceManager.BuildPiece("rd_extras", "RD_azri", "assets");
            BuildPiece.ConfigurationEnabled = false;
            Azri.Crafting.Set(PieceManager.CraftingTable.Workbench);
            Azri.Tool.Add("RD_hammer_admin");
            Azri.Category.Set("Models");
            Azri.SpecialProperties.AdminOnly = true;
            MaterialReplacer.RegisterGameObjectForShaderSwap(Azri.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece DragonNpc = new PieceManager.BuildPiece("rd_extras", "RD_dragon_npc", "assets");
            BuildPiece.ConfigurationEnabled = false;
            DragonNpc.Crafting.Set(PieceManager.CraftingTable.Workbench);
            DragonNpc.Tool.Add("RD_hammer_admin");
            DragonNpc.Category.Set("Models");
            DragonNpc.SpecialProperties.AdminOnly = true;
            MaterialReplacer.RegisterGameObjectForShaderSwap(DragonNpc.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // The variable is named Chest, but the bundle lookup uses the string RD_chest_market,
            // so the variable name has no effect in game.
            PieceManager.BuildPiece Chest = new PieceManager.BuildPiece("rd_extras", "RD_chest_market", "assets");
            BuildPiece.ConfigurationEnabled = false;
            Chest.Crafting.Set(PieceManager.CraftingTable.Workbench);
            Chest.Tool.Add("RD_hammer_admin");
            Chest.Category.Set("Models");
            Chest.SpecialProperties.AdminOnly = true;
            MaterialReplacer.RegisterGameObjectForShaderSwap(Chest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece Dome = new PieceManager.BuildPiece("rd_extras", "RD_dome", "assets");
            BuildPiece.ConfigurationEnabled = false;
            Dome.Crafting.Set(PieceManager.CraftingTable.Workbench);
            Dome.Tool.Add("RD_hammer_admin");
            Dome.Category.Set("Models");
            Dome.SpecialProperties.AdminOnly = true;
            MaterialReplacer.RegisterGameObjectForShaderSwap(Dome.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // The mailbox differs from the ten blocks above it. It does not assign
            // ConfigurationEnabled and it adds a padlock requirement, matching the lantern and
            // crystal pieces.
            PieceManager.BuildPiece mailbox = new PieceManager.BuildPiece("rd_extras", "RD_mailbox", "assets");
            mailbox.Crafting.Set(PieceManager.CraftingTable.Workbench);
            mailbox.Tool.Add("RD_hammer_admin");
            mailbox.Category.Set("Models");
            mailbox.SpecialProperties.AdminOnly = true;
            // One padlock is taken per placement and not given back on removal, because the flag
            // is false.
            mailbox.RequiredItems.Add("RD_PadlockItem", 1, false);
            MaterialReplacer.RegisterGameObjectForShaderSwap(mailbox.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


        }



    }
}
