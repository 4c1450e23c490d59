// Stand-in for the game (Valheim): items, inventories, recipes, build pieces and piece tables,
// crafting stations, effects and the object database.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Imitates the game's items, inventories, recipes, build pieces, effects and object database with
/// plain in-memory lists. An inventory here is an unbounded list rather than the game's fixed grid,
/// so adding an item never fails for lack of room.
/// </summary>
public class ItemDrop : MonoBehaviour
{
	public ItemData m_itemData = new();

	public void Awake()
	{
		if (m_itemData.m_dropPrefab == null && ObjectDB.instance != null)
			m_itemData.m_dropPrefab = ObjectDB.instance.GetItemPrefab(Utils.GetPrefabName(gameObject));
	}

	[Serializable]
	public class ItemData
	{
		public enum ItemType
		{
			None = 0,
			Material = 1,
			Consumable = 2,
			OneHandedWeapon = 3,
			Bow = 4,
			Shield = 5,
			Helmet = 6,
			Chest = 7,
			Ammo = 9,
			Customization = 10,
			Legs = 11,
			Hands = 12,
			Trophy = 13,
			TwoHandedWeapon = 14,
			Torch = 15,
			Misc = 16,
			Shoulder = 17,
			Utility = 18,
			Tool = 19,
			Trinket = 24
		}

		public int m_stack = 1;
		public float m_durability = 100f;
		public int m_quality = 1;
		public bool m_equipped;
		public SharedData m_shared = new();
		[NonSerialized] public GameObject? m_dropPrefab;
		public Dictionary<string, string> m_customData = new();

		public float GetMaxDurability() => GetMaxDurability(m_quality);

		public float GetMaxDurability(int quality) => m_shared.m_maxDurability + Math.Max(0, quality - 1) * m_shared.m_durabilityPerLevel;

		public ItemData Clone()
		{
			var copy = (ItemData)MemberwiseClone();
			copy.m_customData = new Dictionary<string, string>(m_customData);
			return copy;
		}
	}

	[Serializable]
	public class SharedData
	{
		public string m_name = "";
		public string m_description = "";
		public ItemData.ItemType m_itemType = ItemData.ItemType.Misc;
		public Sprite[] m_icons = Array.Empty<Sprite>();
		public int m_maxStackSize = 1;
		public bool m_useDurability;
		public float m_maxDurability = 100f;
		public float m_durabilityPerLevel = 50f;
		public bool m_canBeReparied = true;
		public StatusEffect? m_equipStatusEffect;
		public StatusEffect? m_consumeStatusEffect;
		public StatusEffect? m_setStatusEffect;
		public PieceTable? m_buildPieces;
		public GameObject? m_spawnOnHitTerrain;
	}
}

public class Inventory
{
	public List<ItemDrop.ItemData> m_inventory = new();
	public string m_name;

	public Inventory(string name) => m_name = name;

	public List<ItemDrop.ItemData> GetAllItems() => m_inventory;

	/// <summary>Adds a stack of the prefab's item, joining a stack of the same item where there is room.</summary>
	public ItemDrop.ItemData? AddItem(GameObject prefab, int amount)
	{
		var itemDrop = prefab.GetComponent<ItemDrop>();
		if (itemDrop == null) return null;
		var stack = m_inventory.FirstOrDefault(i => i.m_dropPrefab == prefab && i.m_stack + amount <= i.m_shared.m_maxStackSize);
		if (stack != null)
		{
			stack.m_stack += amount;
			return stack;
		}

		var item = itemDrop.m_itemData.Clone();
		item.m_dropPrefab = prefab;
		item.m_stack = amount;
		item.m_durability = item.GetMaxDurability();
		m_inventory.Add(item);
		return item;
	}

	public bool AddItem(ItemDrop.ItemData item)
	{
		// Always succeeds and never joins an existing stack, because there is no grid to fill. The
		// game's inventory can refuse an item when it is full.
		m_inventory.Add(item);
		return true;
	}

	public bool RemoveItem(ItemDrop.ItemData item) => m_inventory.Remove(item);

	public bool RemoveOneItem(ItemDrop.ItemData item)
	{
		if (!m_inventory.Contains(item)) return false;
		if (--item.m_stack <= 0) m_inventory.Remove(item);
		return true;
	}

	/// <summary>Removes that many of the item with the shared name, across stacks.</summary>
	public void RemoveItem(string name, int amount)
	{
		foreach (var item in m_inventory.Where(i => i.m_shared.m_name == name).ToList())
		{
			int take = Math.Min(item.m_stack, amount);
			item.m_stack -= take;
			amount -= take;
			if (item.m_stack <= 0) m_inventory.Remove(item);
			if (amount <= 0) return;
		}
	}

	public int CountItems(string name) => m_inventory.Where(i => i.m_shared.m_name == name).Sum(i => i.m_stack);

	/// <summary>The items that use durability and have lost some.</summary>
	public void GetWornItems(List<ItemDrop.ItemData> worn) =>
		worn.AddRange(m_inventory.Where(i => i.m_shared.m_useDurability && i.m_durability < i.GetMaxDurability()));
}

public class Recipe : ScriptableObject
{
	public ItemDrop? m_item;
	public int m_amount = 1;
	public bool m_enabled = true;
	public CraftingStation? m_craftingStation;
	public int m_minStationLevel = 1;
	public Piece.Requirement[] m_resources = Array.Empty<Piece.Requirement>();
}

public class CraftingStation : MonoBehaviour
{
	public string m_name = "";
	public EffectList m_craftItemDoneEffects = new();
}

public class Piece : MonoBehaviour
{
	private static readonly List<Piece> s_allPieces = new();

	public enum PieceCategory
	{
		Misc = 0,
		Crafting = 1,
		BuildingWorkbench = 2,
		BuildingStonecutter = 3,
		Furniture = 4,
		Feasts = 5,
		Food = 6,
		Meads = 7,
		Max = 8,
		All = 100
	}

	public enum ComfortGroup
	{
		None,
		Fire,
		Bed,
		Banner,
		Chair,
		Table,
		Carpet
	}

	[Serializable]
	public class Requirement
	{
		public ItemDrop? m_resItem;
		public int m_amount = 1;
		public int m_amountPerLevel = 1;
		public bool m_recover = true;

		public int GetAmount(int qualityLevel) => qualityLevel <= 1 ? m_amount : (qualityLevel - 1) * m_amountPerLevel;
	}

	public string m_name = "";
	public string m_description = "";
	public Sprite? m_icon;
	public PieceCategory m_category = PieceCategory.Misc;
	public bool m_enabled = true;
	public int m_comfort;
	public ComfortGroup m_comfortGroup = ComfortGroup.None;
	public bool m_repairPiece;
	public bool m_canBeRemoved = true;
	public CraftingStation? m_craftingStation;
	public Requirement[] m_resources = Array.Empty<Requirement>();

	public void Awake() => s_allPieces.Add(this);

	public void OnDestroy() => s_allPieces.Remove(this);

	public int GetComfort() => m_comfort;

	public static void GetAllPiecesInRadius(Vector3 p, float radius, List<Piece> pieces) =>
		pieces.AddRange(s_allPieces.Where(piece => piece && Vector3.Distance(piece.transform.position, p) < radius));

	public static void GetAllComfortPiecesInRadius(Vector3 p, float radius, List<Piece> pieces) =>
		pieces.AddRange(s_allPieces.Where(piece => piece && piece.m_comfort > 0 && Vector3.Distance(piece.transform.position, p) < radius));
}

public class PieceTable : MonoBehaviour
{
	public List<GameObject> m_pieces = new();
	public List<Piece.PieceCategory> m_categories = new();
	public List<string> m_categoryLabels = new();
	public bool m_canRemovePieces = true;
	public bool m_canRemoveFeasts = true;
	[NonSerialized] public List<Piece> m_availablePieces = new();

	/// <summary>Fills m_availablePieces with the enabled pieces the player may build.</summary>
	public void UpdateAvailable(HashSet<string> knownRecipes, Player player, bool hideUnavailable, bool noPlacementCost)
	{
		m_availablePieces.Clear();
		foreach (var go in m_pieces)
		{
			var piece = go ? go.GetComponent<Piece>() : null;
			if (piece == null || !piece.m_enabled) continue;
			if (noPlacementCost || !hideUnavailable || knownRecipes.Contains(piece.m_name)) m_availablePieces.Add(piece);
		}
	}
}

public class TerrainOp : MonoBehaviour { }

public class TimedDestruction : MonoBehaviour
{
	public float m_timeout = 1f;
	public bool m_triggerOnAwake;

	public void Awake()
	{
		if (m_triggerOnAwake) Trigger(m_timeout);
	}

	public void Trigger(float timeout) => Invoke(nameof(DestroyNow), timeout);

	private void DestroyNow() => Destroy(gameObject);
}

[Serializable]
public class EffectList
{
	[Serializable]
	public class EffectData
	{
		public GameObject? m_prefab;
		public bool m_enabled = true;
		public bool m_attach;
		public bool m_follow;
		public bool m_scale;
	}

	public EffectData[] m_effectPrefabs = Array.Empty<EffectData>();

	/// <summary>Instantiates each enabled effect at the position (attached to the parent where asked).</summary>
	public GameObject[] Create(Vector3 basePos, Quaternion baseRot, Transform? baseParent = null, float scale = 1f, int variant = -1)
	{
		// The scale and variant arguments are ignored, as are m_follow and m_scale, so each effect
		// keeps its prefab's size. The game scales effects marked m_scale.
		var created = new List<GameObject>();
		foreach (var effect in m_effectPrefabs)
		{
			if (!effect.m_enabled || effect.m_prefab == null) continue;
			var go = UnityEngine.Object.Instantiate(effect.m_prefab, basePos, baseRot);
			if (effect.m_attach && baseParent != null) go.transform.SetParent(baseParent, true);
			created.Add(go);
		}

		return created.ToArray();
	}
}

public class ObjectDB : MonoBehaviour
{
	public static ObjectDB? instance;
	public List<GameObject> m_items = new();
	public List<Recipe> m_recipes = new();
	public List<StatusEffect> m_StatusEffects = new();
	public List<TerrainOp> m_terrainOps = new();
	private readonly Dictionary<int, GameObject> m_itemByHash = new();

	public void Awake()
	{
		instance = this;
		UpdateRegisters();
	}

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>Takes the other database's items, recipes and status effects (as the game does on the menu and in the world).</summary>
	public void CopyOtherDB(ObjectDB other)
	{
		m_items = other.m_items.ToList();
		m_recipes = other.m_recipes.ToList();
		m_StatusEffects = other.m_StatusEffects.ToList();
		m_terrainOps = other.m_terrainOps.ToList();
		UpdateRegisters();
	}

	public void UpdateRegisters()
	{
		m_itemByHash.Clear();
		foreach (var item in m_items)
			if (item) m_itemByHash[item.name.GetStableHashCode()] = item;
	}

	public GameObject? GetItemPrefab(string name) => GetItemPrefab(name.GetStableHashCode());

	public GameObject? GetItemPrefab(int hash) => m_itemByHash.TryGetValue(hash, out var item) ? item : null;

	public StatusEffect? GetStatusEffect(int nameHash) => m_StatusEffects.FirstOrDefault(se => se && se.NameHash() == nameHash);
}

public class InventoryGui : MonoBehaviour
{
	public static InventoryGui? instance;
	public Recipe? m_craftRecipe;
	public EffectList m_craftItemDoneEffects = new();

	public void Awake() => instance = this;

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>Crafts m_craftRecipe: takes its resources from the player and adds its item.</summary>
	public void DoCrafting(Player player)
	{
		// This stub checks only the recipe and the player's requirements at quality 1, and it
		// takes no crafting station, upgrade or quality into account. The game's crafting does
		// consider these.
		if (m_craftRecipe == null || m_craftRecipe.m_item == null) return;
		if (!player.HaveRequirements(m_craftRecipe, 1)) return;
		var inventory = player.GetInventory();
		foreach (var resource in m_craftRecipe.m_resources)
			if (resource.m_resItem != null)
				inventory.RemoveItem(resource.m_resItem.m_itemData.m_shared.m_name, resource.GetAmount(1));
		var prefab = ObjectDB.instance?.GetItemPrefab(m_craftRecipe.m_item.gameObject.name) ?? m_craftRecipe.m_item.gameObject;
		inventory.AddItem(prefab, m_craftRecipe.m_amount);
		m_craftItemDoneEffects.Create(player.transform.position, Quaternion.identity);
	}
}
