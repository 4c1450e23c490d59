/*
 * Registers 64 armor items with the ItemManager library: four sets (summoner, warrior, mage and
 * archer), each with a chest, helmet, legs and cape in four tiers. RegisterArmor builds every item
 * the same way. It loads the prefab, locks its configuration, binds it to one crafting station,
 * lists its ingredients and queues the prefab for a shader swap. Tier 1 pieces cost only a raw
 * material. Each higher tier consumes the same slot's previous tier plus one boss trophy, so the
 * recipes form four-step chains linked only by prefab name strings. The class keeps no state
 * between calls.
 */
using ItemManager;
using JetBrains.Annotations;
using UnityEngine;

namespace Vikings_Extras;

/// <summary>
/// A static holder with one entry point and no fields, so callers need no instance. Each item it
/// creates is kept only in a local variable, so this class holds no handle to any of them after
/// RegisterArmor returns.
/// </summary>
public static class Armor_Registry
{
	/// <summary>
	/// The body is 64 blocks of five to six statements, all with the same shape. No block reads
	/// another block's local variable. Tiers are tied together only by the ingredient name strings,
	/// so moving a block does not change any recipe it declares. The method records nothing about
	/// earlier runs, so every call constructs all 64 Item objects again. Taken as a whole, the
	/// method declares 160 RD_Aurar_ouro for the 16 tier 1 pieces and 16 of each of the three
	/// trophies across the 48 upgrades.
	/// </summary>
	public static void RegisterArmor()
	{
		// First block: the tier 1 summoner chest. The three strings are the asset bundle file
		// name, the prefab name inside it and the folder the bundle is read from. Every block
		// passes "rd_extras" and "assets", so all 64 prefabs must exist in that single bundle. The
		// prefab name is also the key other recipes use: "RD_chest_summoner_special_01" reappears
		// as an ingredient of the tier 2 chest further down.
		Item ChestSum = new Item("rd_extras", "RD_chest_summoner_special_01", "assets");
		// With configurability disabled, ItemManager creates no config entries for this item. The
		// station and ingredients set in the next lines are therefore the values in effect. Every
		// one of the 64 blocks makes the same choice, so no recipe in this method can be adjusted
		// through config.
		ChestSum.Configurable = Configurability.Disabled;
		// The station is referenced by its prefab name string, so this text must match the forge
		// piece's name exactly or the recipe has nowhere to be crafted. The level is 1 for all 64
		// items, which means tiers are gated purely by ingredients and not by upgrading the
		// station.
		ChestSum.Crafting.Add("RD_forge_aurar_armor", 1);
		// The tier 1 recipe is 10 RD_Aurar_ouro and nothing else. The trailing false appears on
		// every ingredient added in this method. The 16 tier 1 pieces (four slots in each of four
		// sets) share this cost, so crafting each base piece once takes 160 RD_Aurar_ouro.
		ChestSum.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		// Hands the loaded prefab to MaterialReplacer with the UseUnityShader choice. The call
		// reads ChestSum.Prefab, so it must come after the constructor has loaded it. Every block
		// ends with this same call, and none passes a different shader type.
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestSum.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// The helmet repeats the chest block, and only the prefab name changes. The summoner and
		// mage sets list chest first, while warrior and archer list helmet first. That ordering
		// has no effect on any recipe.
		Item HelmetSum = new Item("rd_extras", "RD_helmet_summoner_special_01", "assets");
		HelmetSum.Configurable = Configurability.Disabled;
		HelmetSum.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetSum.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetSum.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Legs follow the same tier 1 rule: 10 RD_Aurar_ouro at the forge, with config disabled
		// and the shader swap queued.
		Item LegsSum = new Item("rd_extras", "RD_legs_summoner_special_01", "assets");
		LegsSum.Configurable = Configurability.Disabled;
		LegsSum.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsSum.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsSum.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// The cape closes summoner tier 1. After this block, the four "_01" summoner prefab names
		// are the only base pieces the summoner tier 2 recipes below can consume.
		Item CapeSum = new Item("rd_extras", "RD_cape_summoner_special_01", "assets");
		CapeSum.Configurable = Configurability.Disabled;
		CapeSum.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeSum.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeSum.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// The tier 2 shape starts here. The ingredient list has two entries: one copy of the same
		// slot's tier 1 piece and one TrophyTheElder. Because the lower piece is an ingredient,
		// crafting the upgrade uses it up rather than leaving the player with both.
		Item SummonerChestLvl2 = new Item("rd_extras", "RD_chest_summoner_special_02", "assets");
		SummonerChestLvl2.Configurable = Configurability.Disabled;
		SummonerChestLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		// This string must equal the tier 1 chest's prefab name exactly, including the "_01"
		// suffix. Renaming a prefab therefore means editing both its own constructor and the next
		// tier's ingredient line that names it.
		SummonerChestLvl2.RequiredItems.Add("RD_chest_summoner_special_01", 1, false);
		// Every tier 2 piece in all four sets asks for exactly one TrophyTheElder. A full
		// four-piece tier 2 set therefore needs four of them, on top of the four tier 1 pieces it
		// consumes.
		SummonerChestLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerChestLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item SummonerHelmetLvl2 = new Item("rd_extras", "RD_helmet_summoner_special_02", "assets");
		SummonerHelmetLvl2.Configurable = Configurability.Disabled;
		SummonerHelmetLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerHelmetLvl2.RequiredItems.Add("RD_helmet_summoner_special_01", 1, false);
		SummonerHelmetLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerHelmetLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Legs tier 2 takes RD_legs_summoner_special_01. Slots never cross: a helmet upgrade never
		// asks for a chest, and so on.
		Item SummonerLegsLvl2 = new Item("rd_extras", "RD_legs_summoner_special_02", "assets");
		SummonerLegsLvl2.Configurable = Configurability.Disabled;
		SummonerLegsLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerLegsLvl2.RequiredItems.Add("RD_legs_summoner_special_01", 1, false);
		SummonerLegsLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerLegsLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item SummonerCapeLvl2 = new Item("rd_extras", "RD_cape_summoner_special_02", "assets");
		SummonerCapeLvl2.Configurable = Configurability.Disabled;
		SummonerCapeLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerCapeLvl2.RequiredItems.Add("RD_cape_summoner_special_01", 1, false);
		SummonerCapeLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerCapeLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Tier 3 repeats the tier 2 shape one step up. It takes the "_02" piece of the same slot
		// plus one TrophyDragonQueen, so the "_01" piece has already been consumed on the way
		// here.
		Item SummonerChestLvl3 = new Item("rd_extras", "RD_chest_summoner_special_03", "assets");
		SummonerChestLvl3.Configurable = Configurability.Disabled;
		SummonerChestLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerChestLvl3.RequiredItems.Add("RD_chest_summoner_special_02", 1, false);
		// TrophyDragonQueen is the only trophy used at tier 3, in every set and slot.
		SummonerChestLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerChestLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item SummonerHelmetLvl3 = new Item("rd_extras", "RD_helmet_summoner_special_03", "assets");
		SummonerHelmetLvl3.Configurable = Configurability.Disabled;
		SummonerHelmetLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerHelmetLvl3.RequiredItems.Add("RD_helmet_summoner_special_02", 1, false);
		SummonerHelmetLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerHelmetLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item SummonerLegsLvl3 = new Item("rd_extras", "RD_legs_summoner_special_03", "assets");
		SummonerLegsLvl3.Configurable = Configurability.Disabled;
		SummonerLegsLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerLegsLvl3.RequiredItems.Add("RD_legs_summoner_special_02", 1, false);
		SummonerLegsLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerLegsLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item SummonerCapeLvl3 = new Item("rd_extras", "RD_cape_summoner_special_03", "assets");
		SummonerCapeLvl3.Configurable = Configurability.Disabled;
		SummonerCapeLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerCapeLvl3.RequiredItems.Add("RD_cape_summoner_special_02", 1, false);
		SummonerCapeLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerCapeLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Tier 4 is the top of each chain: the "_03" piece plus one TrophySeekerQueen. Tracing
		// this chest from nothing takes four crafts at the forge: 10 RD_Aurar_ouro, then one
		// TrophyTheElder, one TrophyDragonQueen and one TrophySeekerQueen. A full four-piece
		// summoner set at tier 4 thus costs 40 ouro and four of each trophy.
		Item SummonerChestLvl4 = new Item("rd_extras", "RD_chest_summoner_special_04", "assets");
		SummonerChestLvl4.Configurable = Configurability.Disabled;
		SummonerChestLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerChestLvl4.RequiredItems.Add("RD_chest_summoner_special_03", 1, false);
		SummonerChestLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerChestLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item SummonerHelmetLvl4 = new Item("rd_extras", "RD_helmet_summoner_special_04", "assets");
		SummonerHelmetLvl4.Configurable = Configurability.Disabled;
		SummonerHelmetLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerHelmetLvl4.RequiredItems.Add("RD_helmet_summoner_special_03", 1, false);
		SummonerHelmetLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerHelmetLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item SummonerLegsLvl4 = new Item("rd_extras", "RD_legs_summoner_special_04", "assets");
		SummonerLegsLvl4.Configurable = Configurability.Disabled;
		SummonerLegsLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerLegsLvl4.RequiredItems.Add("RD_legs_summoner_special_03", 1, false);
		SummonerLegsLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerLegsLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// The cape ends the summoner set. No recipe in this method takes a tier 4 piece as an
		// ingredient, so "_04" items are end points.
		Item SummonerCapeLvl4 = new Item("rd_extras", "RD_cape_summoner_special_04", "assets");
		SummonerCapeLvl4.Configurable = Configurability.Disabled;
		SummonerCapeLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		SummonerCapeLvl4.RequiredItems.Add("RD_cape_summoner_special_03", 1, false);
		SummonerCapeLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SummonerCapeLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// The warrior set begins, listed helmet first. Its tier 1 cost is identical to the
		// summoner set: 10 RD_Aurar_ouro at the same forge, level 1.
		Item HelmetWarLvl1 = new Item("rd_extras", "RD_helmet_warrior_special_01", "assets");
		HelmetWarLvl1.Configurable = Configurability.Disabled;
		HelmetWarLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetWarLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetWarLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item ChestWarLvl1 = new Item("rd_extras", "RD_chest_warrior_special_01", "assets");
		ChestWarLvl1.Configurable = Configurability.Disabled;
		ChestWarLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestWarLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestWarLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsWarLvl1 = new Item("rd_extras", "RD_legs_warrior_special_01", "assets");
		LegsWarLvl1.Configurable = Configurability.Disabled;
		LegsWarLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsWarLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsWarLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item CapeWarLvl1 = new Item("rd_extras", "RD_cape_warrior_special_01", "assets");
		CapeWarLvl1.Configurable = Configurability.Disabled;
		CapeWarLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeWarLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeWarLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Warrior tier 2 links only to warrior pieces. RD_helmet_warrior_special_01 is required
		// here, never a summoner helmet, so no recipe converts one set into another.
		Item HelmetWarLvl2 = new Item("rd_extras", "RD_helmet_warrior_special_02", "assets");
		HelmetWarLvl2.Configurable = Configurability.Disabled;
		HelmetWarLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetWarLvl2.RequiredItems.Add("RD_helmet_warrior_special_01", 1, false);
		// Same single TrophyTheElder as the summoner tier 2 pieces. The trophy cost per tier does
		// not vary between sets.
		HelmetWarLvl2.RequiredItems.Add("TrophyTheElder", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetWarLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item ChestWarLvl2 = new Item("rd_extras", "RD_chest_warrior_special_02", "assets");
		ChestWarLvl2.Configurable = Configurability.Disabled;
		ChestWarLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestWarLvl2.RequiredItems.Add("RD_chest_warrior_special_01", 1, false);
		ChestWarLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestWarLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsWarLvl2 = new Item("rd_extras", "RD_legs_warrior_special_02", "assets");
		LegsWarLvl2.Configurable = Configurability.Disabled;
		LegsWarLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsWarLvl2.RequiredItems.Add("RD_legs_warrior_special_01", 1, false);
		LegsWarLvl2.RequiredItems.Add("TrophyTheElder", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsWarLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item CapeWarLvl2 = new Item("rd_extras", "RD_cape_warrior_special_02", "assets");
		CapeWarLvl2.Configurable = Configurability.Disabled;
		CapeWarLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeWarLvl2.RequiredItems.Add("RD_cape_warrior_special_01", 1, false);
		CapeWarLvl2.RequiredItems.Add("TrophyTheElder", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeWarLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Warrior tier 3 takes the "_02" warrior helmet plus one TrophyDragonQueen, matching the
		// summoner tier 3 rule.
		Item HelmetWarLvl3 = new Item("rd_extras", "RD_helmet_warrior_special_03", "assets");
		HelmetWarLvl3.Configurable = Configurability.Disabled;
		HelmetWarLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetWarLvl3.RequiredItems.Add("RD_helmet_warrior_special_02", 1, false);
		HelmetWarLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetWarLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item ChestWarLvl3 = new Item("rd_extras", "RD_chest_warrior_special_03", "assets");
		ChestWarLvl3.Configurable = Configurability.Disabled;
		ChestWarLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestWarLvl3.RequiredItems.Add("RD_chest_warrior_special_02", 1, false);
		ChestWarLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestWarLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsWarLvl3 = new Item("rd_extras", "RD_legs_warrior_special_03", "assets");
		LegsWarLvl3.Configurable = Configurability.Disabled;
		LegsWarLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsWarLvl3.RequiredItems.Add("RD_legs_warrior_special_02", 1, false);
		LegsWarLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsWarLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item CapeWarLvl3 = new Item("rd_extras", "RD_cape_warrior_special_03", "assets");
		CapeWarLvl3.Configurable = Configurability.Disabled;
		CapeWarLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeWarLvl3.RequiredItems.Add("RD_cape_warrior_special_02", 1, false);
		CapeWarLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeWarLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Warrior tier 4 takes the "_03" piece plus one TrophySeekerQueen. This is the end of the
		// warrior helmet chain.
		Item HelmetWarLvl4 = new Item("rd_extras", "RD_helmet_warrior_special_04", "assets");
		HelmetWarLvl4.Configurable = Configurability.Disabled;
		HelmetWarLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetWarLvl4.RequiredItems.Add("RD_helmet_warrior_special_03", 1, false);
		HelmetWarLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetWarLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item ChestWarLvl4 = new Item("rd_extras", "RD_chest_warrior_special_04", "assets");
		ChestWarLvl4.Configurable = Configurability.Disabled;
		ChestWarLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestWarLvl4.RequiredItems.Add("RD_chest_warrior_special_03", 1, false);
		ChestWarLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestWarLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsWarLvl4 = new Item("rd_extras", "RD_legs_warrior_special_04", "assets");
		LegsWarLvl4.Configurable = Configurability.Disabled;
		LegsWarLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsWarLvl4.RequiredItems.Add("RD_legs_warrior_special_03", 1, false);
		LegsWarLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsWarLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// The last warrior block. After it, all 16 warrior pieces are registered, with the same
		// costs as the 16 summoner pieces.
		Item CapeWarLvl4 = new Item("rd_extras", "RD_cape_warrior_special_04", "assets");
		CapeWarLvl4.Configurable = Configurability.Disabled;
		CapeWarLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeWarLvl4.RequiredItems.Add("RD_cape_warrior_special_03", 1, false);
		CapeWarLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false); 
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeWarLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// The mage set begins, listed chest first like the summoner set. Each tier 1 piece again
		// costs 10 RD_Aurar_ouro.
		Item ChestMageLvl1 = new Item("rd_extras", "RD_chest_mage_special_01", "assets");
		ChestMageLvl1.Configurable = Configurability.Disabled;
		ChestMageLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestMageLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestMageLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// The missing space before "=" has no effect. This block follows the same five-step
		// pattern as its neighbours.
		Item HelmetMageLvl1= new Item("rd_extras", "RD_helmet_mage_special_01", "assets");
		HelmetMageLvl1.Configurable = Configurability.Disabled;
		HelmetMageLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetMageLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetMageLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsMageLvl1 = new Item("rd_extras", "RD_legs_mage_special_01", "assets");
		LegsMageLvl1.Configurable = Configurability.Disabled;
		LegsMageLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsMageLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsMageLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item CapeMageLvl1 = new Item("rd_extras", "RD_cape_mage_special_01", "assets");
		CapeMageLvl1.Configurable = Configurability.Disabled;
		CapeMageLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeMageLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeMageLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Mage tier 2 takes RD_chest_mage_special_01 plus one TrophyTheElder. The chain key is
		// again the exact prefab string.
		Item ChestMageLvl2 = new Item("rd_extras", "RD_chest_mage_special_02", "assets");
		ChestMageLvl2.Configurable = Configurability.Disabled;
		ChestMageLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestMageLvl2.RequiredItems.Add("RD_chest_mage_special_01", 1, false);
		ChestMageLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestMageLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item HelmetMageLvl2= new Item("rd_extras", "RD_helmet_mage_special_02", "assets");
		HelmetMageLvl2.Configurable = Configurability.Disabled;
		HelmetMageLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetMageLvl2.RequiredItems.Add("RD_helmet_mage_special_01", 1, false);
		HelmetMageLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetMageLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsMageLvl2 = new Item("rd_extras", "RD_legs_mage_special_02", "assets");
		LegsMageLvl2.Configurable = Configurability.Disabled;
		LegsMageLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsMageLvl2.RequiredItems.Add("RD_legs_mage_special_01", 1, false);
		LegsMageLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsMageLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item CapeMageLvl2 = new Item("rd_extras", "RD_cape_mage_special_02", "assets");
		CapeMageLvl2.Configurable = Configurability.Disabled;
		CapeMageLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeMageLvl2.RequiredItems.Add("RD_cape_mage_special_01", 1, false);
		CapeMageLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeMageLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Mage tier 3 takes the "_02" chest plus one TrophyDragonQueen.
		Item ChestMageLvl3 = new Item("rd_extras", "RD_chest_mage_special_03", "assets");
		ChestMageLvl3.Configurable = Configurability.Disabled;
		ChestMageLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestMageLvl3.RequiredItems.Add("RD_chest_mage_special_02", 1, false);
		ChestMageLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestMageLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item HelmetMageLvl3= new Item("rd_extras", "RD_helmet_mage_special_03", "assets");
		HelmetMageLvl3.Configurable = Configurability.Disabled;
		HelmetMageLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetMageLvl3.RequiredItems.Add("RD_helmet_mage_special_02", 1, false);
		HelmetMageLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetMageLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsMageLvl3 = new Item("rd_extras", "RD_legs_mage_special_03", "assets");
		LegsMageLvl3.Configurable = Configurability.Disabled;
		LegsMageLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsMageLvl3.RequiredItems.Add("RD_legs_mage_special_02", 1, false);
		LegsMageLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsMageLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item CapeMageLvl3 = new Item("rd_extras", "RD_cape_mage_special_03", "assets");
		CapeMageLvl3.Configurable = Configurability.Disabled;
		CapeMageLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeMageLvl3.RequiredItems.Add("RD_cape_mage_special_02", 1, false);
		CapeMageLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeMageLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Mage tier 4 takes the "_03" chest plus one TrophySeekerQueen, completing the chest chain
		// for this set.
		Item ChestMageLvl4 = new Item("rd_extras", "RD_chest_mage_special_04", "assets");
		ChestMageLvl4.Configurable = Configurability.Disabled;
		ChestMageLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestMageLvl4.RequiredItems.Add("RD_chest_mage_special_03", 1, false);
		ChestMageLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestMageLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item HelmetMageLvl4= new Item("rd_extras", "RD_helmet_mage_special_04", "assets");
		HelmetMageLvl4.Configurable = Configurability.Disabled;
		HelmetMageLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetMageLvl4.RequiredItems.Add("RD_helmet_mage_special_03", 1, false);
		HelmetMageLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetMageLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsMageLvl4 = new Item("rd_extras", "RD_legs_mage_special_04", "assets");
		LegsMageLvl4.Configurable = Configurability.Disabled;
		LegsMageLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsMageLvl4.RequiredItems.Add("RD_legs_mage_special_03", 1, false);
		LegsMageLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsMageLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item CapeMageLvl4 = new Item("rd_extras", "RD_cape_mage_special_04", "assets");
		CapeMageLvl4.Configurable = Configurability.Disabled;
		CapeMageLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeMageLvl4.RequiredItems.Add("RD_cape_mage_special_03", 1, false);
		CapeMageLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeMageLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// The archer set, the fourth and last, begins helmet first. It repeats the 10
		// RD_Aurar_ouro tier 1 cost.
		Item HelmetArcherLvl1 = new Item("rd_extras", "RD_helmet_archer_special_01", "assets");
		HelmetArcherLvl1.Configurable = Configurability.Disabled;
		HelmetArcherLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetArcherLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetArcherLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item ChestArcherLvl1= new Item("rd_extras", "RD_chest_archer_special_01", "assets");
		ChestArcherLvl1.Configurable = Configurability.Disabled;
		ChestArcherLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestArcherLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestArcherLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsArcherLvl1 = new Item("rd_extras", "RD_legs_archer_special_01", "assets");
		LegsArcherLvl1.Configurable = Configurability.Disabled;
		LegsArcherLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsArcherLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsArcherLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item CapeArcherLvl1 = new Item("rd_extras", "RD_cape_archer_special_01", "assets");
		CapeArcherLvl1.Configurable = Configurability.Disabled;
		CapeArcherLvl1.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeArcherLvl1.RequiredItems.Add("RD_Aurar_ouro", 10, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeArcherLvl1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Archer tier 2 takes the archer "_01" helmet plus one TrophyTheElder.
		Item HelmetArcherLvl2 = new Item("rd_extras", "RD_helmet_archer_special_02", "assets");
		HelmetArcherLvl2.Configurable = Configurability.Disabled;
		HelmetArcherLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetArcherLvl2.RequiredItems.Add("RD_helmet_archer_special_01", 1, false);
		HelmetArcherLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetArcherLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item ChestArcherLvl2= new Item("rd_extras", "RD_chest_archer_special_02", "assets");
		ChestArcherLvl2.Configurable = Configurability.Disabled;
		ChestArcherLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestArcherLvl2.RequiredItems.Add("RD_chest_archer_special_01", 1, false);
		ChestArcherLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestArcherLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsArcherLvl2 = new Item("rd_extras", "RD_legs_archer_special_02", "assets");
		LegsArcherLvl2.Configurable = Configurability.Disabled;
		LegsArcherLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsArcherLvl2.RequiredItems.Add("RD_legs_archer_special_01", 1, false);
		LegsArcherLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsArcherLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item CapeArcherLvl2 = new Item("rd_extras", "RD_cape_archer_special_02", "assets");
		CapeArcherLvl2.Configurable = Configurability.Disabled;
		CapeArcherLvl2.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeArcherLvl2.RequiredItems.Add("RD_cape_archer_special_01", 1, false);
		CapeArcherLvl2.RequiredItems.Add("TrophyTheElder", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeArcherLvl2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Archer tier 3 takes the archer "_02" helmet plus one TrophyDragonQueen.
		Item HelmetArcherLvl3 = new Item("rd_extras", "RD_helmet_archer_special_03", "assets");
		HelmetArcherLvl3.Configurable = Configurability.Disabled;
		HelmetArcherLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetArcherLvl3.RequiredItems.Add("RD_helmet_archer_special_02", 1, false);
		HelmetArcherLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetArcherLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item ChestArcherLvl3= new Item("rd_extras", "RD_chest_archer_special_03", "assets");
		ChestArcherLvl3.Configurable = Configurability.Disabled;
		ChestArcherLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestArcherLvl3.RequiredItems.Add("RD_chest_archer_special_02", 1, false);
		ChestArcherLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestArcherLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsArcherLvl3 = new Item("rd_extras", "RD_legs_archer_special_03", "assets");
		LegsArcherLvl3.Configurable = Configurability.Disabled;
		LegsArcherLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsArcherLvl3.RequiredItems.Add("RD_legs_archer_special_02", 1, false);
		LegsArcherLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsArcherLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item CapeArcherLvl3 = new Item("rd_extras", "RD_cape_archer_special_03", "assets");
		CapeArcherLvl3.Configurable = Configurability.Disabled;
		CapeArcherLvl3.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeArcherLvl3.RequiredItems.Add("RD_cape_archer_special_02", 1, false);
		CapeArcherLvl3.RequiredItems.Add("TrophyDragonQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeArcherLvl3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// Archer tier 4 takes the archer "_03" helmet plus one TrophySeekerQueen.
		Item HelmetArcherLvl4 = new Item("rd_extras", "RD_helmet_archer_special_04", "assets");
		HelmetArcherLvl4.Configurable = Configurability.Disabled;
		HelmetArcherLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		HelmetArcherLvl4.RequiredItems.Add("RD_helmet_archer_special_03", 1, false);
		HelmetArcherLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(HelmetArcherLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item ChestArcherLvl4= new Item("rd_extras", "RD_chest_archer_special_04", "assets");
		ChestArcherLvl4.Configurable = Configurability.Disabled;
		ChestArcherLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		ChestArcherLvl4.RequiredItems.Add("RD_chest_archer_special_03", 1, false);
		ChestArcherLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ChestArcherLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		Item LegsArcherLvl4 = new Item("rd_extras", "RD_legs_archer_special_04", "assets");
		LegsArcherLvl4.Configurable = Configurability.Disabled;
		LegsArcherLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		LegsArcherLvl4.RequiredItems.Add("RD_legs_archer_special_03", 1, false);
		LegsArcherLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false);
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LegsArcherLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
		// The final item, the 64th, is the tier 4 archer cape. It consumes
		// RD_cape_archer_special_03 and one TrophySeekerQueen.
		Item CapeArcherLvl4 = new Item("rd_extras", "RD_cape_archer_special_04", "assets");
		CapeArcherLvl4.Configurable = Configurability.Disabled;
		CapeArcherLvl4.Crafting.Add("RD_forge_aurar_armor", 1);
		CapeArcherLvl4.RequiredItems.Add("RD_cape_archer_special_03", 1, false);
		CapeArcherLvl4.RequiredItems.Add("TrophySeekerQueen", 1, false); 
		// The last shader registration. The method then returns without a value, having created
		// four sets times four slots times four tiers of items, all bound to the same forge.
		PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CapeArcherLvl4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
	}
}
