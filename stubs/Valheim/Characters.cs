// Stand-in for the game (Valheim): characters, players, status effects, hits and skills, with
// the plain behaviour of each method a patch wraps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Imitates the game's character classes with a small part of their behaviour: hits lower health,
/// status effects are cloned for each character and expire after their time to live, equipped
/// items' effects come and go with the items, skills rise by fixed steps, and players get wet in
/// rain or water and hold build and recipe state.
/// </summary>
public class HitData
{
	public enum HitType
	{
		Undefined,
		EnemyHit,
		PlayerHit,
		Fall,
		Drowning,
		Burning,
		Freezing,
		Poisoned,
		Water,
		Smoke
	}

	public enum DamageModifier
	{
		Normal,
		Resistant,
		Weak,
		Immune,
		Ignore,
		VeryResistant,
		VeryWeak
	}

	[Serializable]
	public struct DamageTypes
	{
		public float m_damage, m_blunt, m_slash, m_pierce, m_chop, m_pickaxe, m_fire, m_frost, m_lightning, m_poison, m_spirit;

		public float GetTotalDamage() =>
			m_damage + m_blunt + m_slash + m_pierce + m_fire + m_frost + m_lightning + m_poison + m_spirit;
	}

	public DamageTypes m_damage;
	public Vector3 m_point;
	public Vector3 m_dir;
	public float m_pushForce;
	public HitType m_hitType;
	public bool m_ignorePVP;

	/// <summary>Who struck the blow.</summary>
	public Character? m_attacker;

	public float GetTotalDamage() => m_damage.GetTotalDamage();
	public Character? GetAttacker() => m_attacker;
}

public class Skills : MonoBehaviour
{
	public enum SkillType
	{
		None = 0,
		Swords = 1,
		Knives = 2,
		Clubs = 3,
		Polearms = 4,
		Spears = 5,
		Blocking = 6,
		Axes = 7,
		Bows = 8,
		Unarmed = 11,
		Pickaxes = 12,
		WoodCutting = 13,
		Jump = 100,
		Sneak = 101,
		Run = 102,
		Swim = 103
	}

	public Dictionary<SkillType, float> m_levels = new();

	/// <summary>The skill's level as a factor from 0 to 1 (level 100 gives 1).</summary>
	public float GetSkillFactor(SkillType skillType) => Mathf.Clamp01((m_levels.TryGetValue(skillType, out var l) ? l : 0f) / 100f);

	public void RaiseSkill(SkillType skillType, float factor = 1f) =>
		m_levels[skillType] = Math.Min(100f, (m_levels.TryGetValue(skillType, out var l) ? l : 0f) + 0.1f * factor);
}

public class StatusEffect : ScriptableObject
{
	public string m_name = "";
	public string m_category = "";
	public string m_tooltip = "";
	public Sprite? m_icon;
	public bool m_flashIcon;
	public bool m_cooldownIcon;
	public MessageHud.MessageType m_startMessageType = MessageHud.MessageType.TopLeft;
	public string m_startMessage = "";
	public MessageHud.MessageType m_stopMessageType = MessageHud.MessageType.TopLeft;
	public string m_stopMessage = "";
	public float m_ttl;
	public EffectList m_startEffects = new();
	public int m_nameHash;
	[NonSerialized] public Character? m_character;
	[NonSerialized] public float m_time;

	public int NameHash()
	{
		if (m_nameHash == 0) m_nameHash = name.GetStableHashCode();
		return m_nameHash;
	}

	public virtual bool CanAdd(Character character) => true;

	public virtual void Setup(Character character)
	{
		m_character = character;
		if (m_startEffects != null) m_startEffects.Create(character.transform.position, character.transform.rotation, character.transform);
	}

	public virtual void UpdateStatusEffect(float dt) => m_time += dt;

	public virtual bool IsDone() => m_ttl > 0f && m_time > m_ttl;

	public void ResetTime() => m_time = 0f;

	public virtual void Stop() { }

	/// <summary>A copy for one character, keeping the name (and so the hash).</summary>
	public StatusEffect Clone()
	{
		var copy = Instantiate(this);
		copy.name = name;
		copy.m_nameHash = m_nameHash;
		return copy;
	}

	public virtual void ModifySpeed(float baseSpeed, ref float speed, Character character, Vector3 dir) { }

	public virtual void ModifyJump(Vector3 baseJump, ref Vector3 jump) { }
}


public class SE_Stats : StatusEffect { }

public class SE_Rested : SE_Stats
{
	public static int CalculateComfortLevel(bool inShelter, Vector3 position)
	{
		int comfort = 1;
		if (!inShelter) return comfort;
		comfort++;
		var pieces = GetNearbyComfortPieces(position);
		pieces.Sort(PieceComfortSort);
		for (int i = 0; i < pieces.Count; i++)
		{
			var piece = pieces[i];
			if (i > 0)
			{
				var prev = pieces[i - 1];
				if (piece.m_comfortGroup != Piece.ComfortGroup.None && piece.m_comfortGroup == prev.m_comfortGroup || piece.m_name == prev.m_name)
					continue;
			}

			comfort += piece.GetComfort();
		}

		return comfort;
	}

	public static List<Piece> GetNearbyComfortPieces(Vector3 point)
	{
		var pieces = new List<Piece>();
		Piece.GetAllComfortPiecesInRadius(point, 10f, pieces);
		return pieces;
	}

	/// <summary>By comfort group, then by comfort from high to low, then by name.</summary>
	public static int PieceComfortSort(Piece x, Piece y)
	{
		if (x.m_comfortGroup != y.m_comfortGroup) return x.m_comfortGroup.CompareTo(y.m_comfortGroup);
		int cx = x.GetComfort(), cy = y.GetComfort();
		if (cx != cy) return cy.CompareTo(cx);
		return string.CompareOrdinal(y.m_name, x.m_name);
	}
}

public class SEMan
{
	public readonly Character m_character;
	public readonly List<StatusEffect> m_statusEffects = new();

	public SEMan(Character character) => m_character = character;

	public StatusEffect? AddStatusEffect(int nameHash, bool resetTime = false, int itemLevel = 0, float skillLevel = 0f, short worldLevel = 0)
	{
		var statusEffect = ObjectDB.instance?.GetStatusEffect(nameHash);
		return statusEffect == null ? null : AddStatusEffect(statusEffect, resetTime, itemLevel, skillLevel, worldLevel);
	}

	public StatusEffect? AddStatusEffect(StatusEffect statusEffect, bool resetTime = false, int itemLevel = 0, float skillLevel = 0f, short worldLevel = 0)
	{
		var existing = GetStatusEffect(statusEffect.NameHash());
		if (existing != null)
		{
			if (resetTime) existing.ResetTime();
			return existing;
		}

		if (!statusEffect.CanAdd(m_character)) return null;
		var copy = statusEffect.Clone();
		m_statusEffects.Add(copy);
		copy.Setup(m_character);
		return copy;
	}

	public bool RemoveStatusEffect(int nameHash, bool quiet = false)
	{
		var se = GetStatusEffect(nameHash);
		return se != null && RemoveStatusEffect(se, quiet);
	}

	public bool RemoveStatusEffect(StatusEffect se, bool quiet = false)
	{
		if (!m_statusEffects.Remove(se)) return false;
		se.Stop();
		return true;
	}

	public bool HaveStatusEffect(int nameHash) => GetStatusEffect(nameHash) != null;

	public StatusEffect? GetStatusEffect(int nameHash) => m_statusEffects.FirstOrDefault(se => se.NameHash() == nameHash);

	public List<StatusEffect> GetStatusEffects() => m_statusEffects;

	/// <summary>Updates each effect and removes those that are done.</summary>
	public void Update(float dt)
	{
		foreach (var se in m_statusEffects.ToList())
		{
			se.UpdateStatusEffect(dt);
			if (se.IsDone()) RemoveStatusEffect(se);
		}
	}

	public void ApplyStatusEffectSpeedMods(ref float speed, Vector3 dir)
	{
		float baseSpeed = speed;
		foreach (var se in m_statusEffects) se.ModifySpeed(baseSpeed, ref speed, m_character, dir);
	}

	public void ApplyStatusEffectJumpMods(ref Vector3 jump)
	{
		Vector3 baseJump = jump;
		foreach (var se in m_statusEffects) se.ModifyJump(baseJump, ref jump);
	}
}

public class Character : MonoBehaviour
{
	public static readonly List<Character> s_characters = new();

	public string m_name = "";
	public float m_health = 100f;
	public float m_speed = 4f;
	public float m_jumpForce = 10f;
	public float m_jumpForceForward;
	public float m_jumpForceTiredFactor = 0.7f;
	public float m_jumpStaminaUsage = 10f;
	public float m_swimDepth = 2f;

	[NonSerialized] public ZNetView? m_nview;
	[NonSerialized] public SEMan m_seman = null!;
	[NonSerialized] public Rigidbody? m_body;
	[NonSerialized] public Vector3 m_currentVel;
	[NonSerialized] public Vector3 m_moveDir;
	[NonSerialized] public float m_hp;
	[NonSerialized] public float m_stamina = 100f;
	[NonSerialized] public bool m_groundContact = true;
	[NonSerialized] public bool m_swimming;
	[NonSerialized] public float m_liquidLevel = -10000f;
	[NonSerialized] public bool m_attached, m_inAttack, m_encumbered, m_inDodge, m_staggering, m_blocking;
	[NonSerialized] public Vector3 m_pushForce;

	public virtual void Awake()
	{
		s_characters.Add(this);
		m_nview = GetComponent<ZNetView>();
		m_body = GetComponent<Rigidbody>();
		m_seman = new SEMan(this);
		m_hp = m_health;
		m_nview?.Register<HitData>("RPC_Damage", RPC_Damage);
	}

	public virtual void OnDestroy() => s_characters.Remove(this);

	public virtual void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		UpdateWater(dt);
		m_seman.Update(dt);
	}

	public virtual bool IsPlayer() => false;

	public bool IsDead() => m_hp <= 0f;
	public float GetHealth() => m_hp;
	public void SetHealth(float health) => m_hp = Mathf.Clamp(health, 0f, GetMaxHealth());
	public float GetMaxHealth() => m_health;

	public void SetMaxHealth(float health)
	{
		m_health = health;
		m_hp = Math.Min(m_hp, health);
	}

	public Vector3 GetCenterPoint() => transform.position + Vector3.up;
	public SEMan GetSEMan() => m_seman;
	public virtual Skills? GetSkills() => null;
	public void RaiseSkill(Skills.SkillType skill, float value = 1f) => GetSkills()?.RaiseSkill(skill, value);

	public bool IsOnGround() => m_groundContact;
	public bool IsSwimming() => m_swimming;
	public bool InLiquidSwimDepth() => m_liquidLevel - transform.position.y > m_swimDepth;
	public bool IsAttached() => m_attached;
	public bool InAttack() => m_inAttack;
	public bool IsEncumbered() => m_encumbered;
	public bool InDodge() => m_inDodge;
	public bool IsKnockedBack() => m_pushForce != Vector3.zero;
	public bool IsStaggering() => m_staggering;
	public bool IsBlocking() => m_blocking;
	public virtual bool HaveStamina(float amount = 0f) => m_stamina >= amount;
	public virtual void UseStamina(float amount) => m_stamina = Math.Max(0f, m_stamina - amount);

	/// <summary>Swimming follows the liquid depth at the character's position.</summary>
	public void UpdateWater(float dt) => m_swimming = InLiquidSwimDepth();

	/// <summary>A jump from the ground: the upward speed becomes the jump force, stamina is used.</summary>
	public virtual void Jump(bool force = false)
	{
		if (!force && (!IsOnGround() || IsDead() || InAttack() || IsEncumbered() || InDodge())) return;
		if (m_body == null) return;
		Vector3 velocity = m_body.linearVelocity;
		velocity.y = m_jumpForce;
		velocity += m_moveDir * m_jumpForceForward;
		UseStamina(m_jumpStaminaUsage);
		ForceJump(velocity);
	}

	public void ForceJump(Vector3 vel, bool effects = true)
	{
		if (m_body == null) return;
		m_body.linearVelocity = vel;
		m_groundContact = false;
	}

	/// <summary>A hit: sent to the owner of the character, which applies it (RPC_Damage).</summary>
	public void Damage(HitData hit)
	{
		if (m_nview != null && m_nview.IsValid()) m_nview.InvokeRPC("RPC_Damage", hit);
		else RPC_Damage(0, hit);
	}

	public void RPC_Damage(long sender, HitData hit)
	{
		if (IsDead() || IsBlocking() && hit.m_hitType != HitData.HitType.Burning) return;
		ApplyDamage(hit, true, true);
	}

	/// <summary>
	/// Only lowers health by the hit's total damage, clamped at zero; the text, effects and
	/// modifier arguments are ignored here, whereas the game's ApplyDamage also shows damage text,
	/// plays hit effects and starts death when health reaches zero.
	/// </summary>
	public void ApplyDamage(HitData hit, bool showDamageText, bool triggerEffects, HitData.DamageModifier mod = HitData.DamageModifier.Normal)
	{
		if (IsDead()) return;
		SetHealth(m_hp - hit.GetTotalDamage());
	}
}

public class Humanoid : Character
{
	[NonSerialized] public Inventory m_inventory = new("Inventory");
	[NonSerialized] public ItemDrop.ItemData? m_rightItem, m_leftItem, m_chestItem, m_legItem, m_helmetItem, m_shoulderItem, m_utilityItem, m_trinketItem;
	[NonSerialized] public readonly HashSet<StatusEffect> m_eqipmentStatusEffects = new();

	public Inventory GetInventory() => m_inventory;
	public ItemDrop.ItemData? GetRightItem() => m_rightItem;

	private ItemDrop.ItemData?[] EquippedItems() =>
		new[] { m_rightItem, m_leftItem, m_chestItem, m_legItem, m_helmetItem, m_shoulderItem, m_utilityItem, m_trinketItem };

	public bool IsItemEquiped(ItemDrop.ItemData item) => EquippedItems().Contains(item);

	/// <summary>Puts the item in its slot (by item type) and updates the equipment's status effects.</summary>
	public bool EquipItem(ItemDrop.ItemData item, bool triggerEquipEffects = true)
	{
		if (IsItemEquiped(item)) return true;
		switch (item.m_shared.m_itemType)
		{
			case ItemDrop.ItemData.ItemType.Helmet: Swap(ref m_helmetItem, item); break;
			case ItemDrop.ItemData.ItemType.Chest: Swap(ref m_chestItem, item); break;
			case ItemDrop.ItemData.ItemType.Legs: Swap(ref m_legItem, item); break;
			case ItemDrop.ItemData.ItemType.Shoulder: Swap(ref m_shoulderItem, item); break;
			case ItemDrop.ItemData.ItemType.Utility: Swap(ref m_utilityItem, item); break;
			case ItemDrop.ItemData.ItemType.Trinket: Swap(ref m_trinketItem, item); break;
			case ItemDrop.ItemData.ItemType.Shield: Swap(ref m_leftItem, item); break;
			case ItemDrop.ItemData.ItemType.Material:
			case ItemDrop.ItemData.ItemType.Consumable:
			case ItemDrop.ItemData.ItemType.Trophy:
				return false;
			default: Swap(ref m_rightItem, item); break;
		}

		item.m_equipped = true;
		UpdateEquipmentStatusEffects();
		return true;
	}

	public void UnequipItem(ItemDrop.ItemData? item, bool triggerEquipEffects = true)
	{
		if (item == null) return;
		if (m_rightItem == item) m_rightItem = null;
		if (m_leftItem == item) m_leftItem = null;
		if (m_chestItem == item) m_chestItem = null;
		if (m_legItem == item) m_legItem = null;
		if (m_helmetItem == item) m_helmetItem = null;
		if (m_shoulderItem == item) m_shoulderItem = null;
		if (m_utilityItem == item) m_utilityItem = null;
		if (m_trinketItem == item) m_trinketItem = null;
		item.m_equipped = false;
		UpdateEquipmentStatusEffects();
	}

	private void Swap(ref ItemDrop.ItemData? slot, ItemDrop.ItemData item)
	{
		if (slot != null) slot.m_equipped = false;
		slot = item;
	}

	/// <summary>The equipped items' equip effects are on the character; others are taken off.</summary>
	public void UpdateEquipmentStatusEffects()
	{
		var wanted = new HashSet<StatusEffect>();
		foreach (var item in EquippedItems())
			if (item?.m_shared.m_equipStatusEffect != null) wanted.Add(item.m_shared.m_equipStatusEffect);
		foreach (var se in m_eqipmentStatusEffects.Where(se => !wanted.Contains(se)).ToList())
		{
			m_seman.RemoveStatusEffect(se.NameHash(), true);
			m_eqipmentStatusEffects.Remove(se);
		}

		foreach (var se in wanted.Where(se => !m_eqipmentStatusEffects.Contains(se)))
		{
			m_seman.AddStatusEffect(se);
			m_eqipmentStatusEffects.Add(se);
		}
	}
}

public class Player : Humanoid
{
	public static Player? m_localPlayer;
	public static readonly List<Player> s_players = new();
	private static readonly int s_wetHash = "Wet".GetStableHashCode();

	[NonSerialized] public long m_playerID;
	[NonSerialized] public Dictionary<string, string> m_customData = new();
	[NonSerialized] public PieceTable? m_buildPieces;
	[NonSerialized] public HashSet<string> m_knownRecipes = new();
	[NonSerialized] public bool m_noPlacementCost;
	[NonSerialized] public bool m_hideUnavailable;
	[NonSerialized] public CraftingStation? m_currentStation;
	[NonSerialized] public Skills m_skills = null!;
	[NonSerialized] public bool m_underRoof;
	[NonSerialized] public int m_buildGuiInputs;
	[NonSerialized] public int m_spawns;

	public override void Awake()
	{
		base.Awake();
		s_players.Add(this);
		m_skills = GetComponent<Skills>() ?? gameObject.AddComponent<Skills>();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		s_players.Remove(this);
		if (m_localPlayer == this) m_localPlayer = null;
	}

	/// <summary>Besides the character's update: rain and water make the player wet, build input is read.</summary>
	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if (IsSwimming() || EnvMan.IsWet() && !m_underRoof) m_seman.AddStatusEffect(s_wetHash, true);
		UpdateBuildGuiInput();
	}

	public override bool IsPlayer() => true;
	public override Skills? GetSkills() => m_skills;
	public long GetPlayerID() => m_playerID;
	public void SetLocalPlayer() => m_localPlayer = this;
	public CraftingStation? GetCurrentCraftingStation() => m_currentStation;

	public void Message(MessageHud.MessageType type, string msg, int amount = 0, Sprite? icon = null) =>
		MessageHud.instance?.ShowMessage(type, msg, amount, icon);

	/// <summary>Called when the player (re)enters the world.</summary>
	public void OnSpawned(bool spawnValkyrie)
	{
		m_spawns++;
		m_hp = GetMaxHealth();
	}

	/// <summary>While a build tool is held, reads the build menu's input (here: counts the frames it did).</summary>
	public void UpdateBuildGuiInput()
	{
		if (m_rightItem?.m_shared.m_buildPieces == null) return;
		m_buildGuiInputs++;
	}

	/// <summary>The build tool in hand must allow removing pieces.</summary>
	public bool CheckCanRemovePiece(Piece piece)
	{
		var table = m_rightItem?.m_shared.m_buildPieces;
		if (table == null || !table.m_canRemovePieces || !piece.m_canBeRemoved)
		{
			Message(MessageHud.MessageType.Center, "$msg_cantremovenow");
			return false;
		}

		return true;
	}

	public void UpdateAvailablePiecesList()
	{
		m_buildPieces = m_rightItem?.m_shared.m_buildPieces;
		m_buildPieces?.UpdateAvailable(m_knownRecipes, this, m_hideUnavailable, m_noPlacementCost);
	}

	public List<Piece> GetBuildPieces() => m_buildPieces?.m_availablePieces ?? new List<Piece>();

	public bool HaveRequirements(Recipe recipe, int qualityLevel) =>
		m_noPlacementCost || recipe.m_resources.All(r => r.m_resItem == null ||
			m_inventory.CountItems(r.m_resItem.m_itemData.m_shared.m_name) >= r.GetAmount(qualityLevel));

	/// <summary>Not while the item's effect is still on.</summary>
	public bool CanConsumeItem(ItemDrop.ItemData item, bool checkWorldLevel = false)
	{
		var se = item.m_shared.m_consumeStatusEffect;
		if (se != null && m_seman.HaveStatusEffect(se.NameHash()))
		{
			Message(MessageHud.MessageType.Center, "$msg_cantconsume");
			return false;
		}

		return true;
	}

	public bool ConsumeItem(Inventory inventory, ItemDrop.ItemData item, bool checkWorldLevel = false)
	{
		if (!CanConsumeItem(item, checkWorldLevel)) return false;
		if (item.m_shared.m_consumeStatusEffect != null) m_seman.AddStatusEffect(item.m_shared.m_consumeStatusEffect, true);
		inventory.RemoveOneItem(item);
		return true;
	}
}

public class GrapplingPoint : MonoBehaviour
{
	public static GrapplingPoint? m_localGrappler;
}
