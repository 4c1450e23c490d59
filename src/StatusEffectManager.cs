/*
 * Keeps a static list of stat-type status effects, each created with a name and added to that list
 * by its own constructor, and puts them into the game's ObjectDB through two Harmony postfixes,
 * one on Awake and one on CopyOtherDB. Each registration adds the effect to ObjectDB's status
 * effects unless one with its name hash is already there. It then sets the effect on every listed
 * item prefab found in that ObjectDB, in the equip, set or consume slot chosen by Type.
 */
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras;

/// <summary>
/// Custom status effects: each one is added to ObjectDB's status effects when it wakes, and set
/// on the item prefabs it was added to, as their equip, set or consume effect.
/// </summary>
public static class StatusEffectManager
{
    public enum EffectType
    {
        Equip,
        Set,
        Consume
    }

    private static readonly List<CustomSE> CustomSEs = new();

    public class CustomSE
    {
        public readonly StatusEffect Effect;
        public EffectType Type = EffectType.Equip;
        private readonly List<string> _prefabNames = new();

        public CustomSE(string name)
        {
            Effect = ScriptableObject.CreateInstance<SE_Stats>();
            Effect.name = name;
            CustomSEs.Add(this);
        }

        /// <summary>
        /// Appends to the prefab list of the customSE passed in, which need not be the instance
        /// this is called on; that entry's Register later sets its Effect on the named prefab.
        /// </summary>
        public void AddSEToPrefab(CustomSE customSE, string prefabName) => customSE._prefabNames.Add(prefabName);

        internal void Register(ObjectDB objectDB)
        {
            // Checking by name hash keeps the effect from being added twice when both postfixes
            // run on the same ObjectDB.
            if (objectDB.GetStatusEffect(Effect.NameHash()) == null)
                objectDB.m_StatusEffects.Add(Effect);

            foreach (string prefabName in _prefabNames)
            {
                ItemDrop.SharedData? shared = objectDB.GetItemPrefab(prefabName)?.GetComponent<ItemDrop>()?.m_itemData.m_shared;
                // Prefab names not found in this ObjectDB, and prefabs without an ItemDrop, are
                // skipped without any warning.
                if (shared == null) continue;
                switch (Type)
                {
                    case EffectType.Equip:
                        shared.m_equipStatusEffect = Effect;
                        break;
                    case EffectType.Set:
                        shared.m_setStatusEffect = Effect;
                        break;
                    case EffectType.Consume:
                        shared.m_consumeStatusEffect = Effect;
                        break;
                }
            }
        }
    }

    [HarmonyPatch(typeof(ObjectDB), nameof(ObjectDB.Awake))]
    private static class Patch_ObjectDB_Awake
    {
        private static void Postfix(ObjectDB __instance) => CustomSEs.ForEach(se => se.Register(__instance));
    }

    [HarmonyPatch(typeof(ObjectDB), nameof(ObjectDB.CopyOtherDB))]
    private static class Patch_ObjectDB_CopyOtherDB
    {
        private static void Postfix(ObjectDB __instance) => CustomSEs.ForEach(se => se.Register(__instance));
    }
}
