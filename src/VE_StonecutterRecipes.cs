/*
 * Adds four crafting recipes (Tar, BlackMarble, Grausten, Blackwood) to the game's ObjectDB and
 * binds them to the stonecutter station. Harmony postfixes on ObjectDB.Awake and
 * ObjectDB.CopyOtherDB both call TryRegisterAll. TryRegisterAll resolves the station through
 * ZNetScene, skips definitions that are already present, and passes the rest to RegisterRecipe.
 * RegisterRecipe looks up the result and ingredient items in that same ObjectDB and builds a
 * Recipe only when every one of them resolves. Each pass checks for existing entries first, so
 * running both hooks, or either hook more than once, adds no duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras
{
    /// <summary>
    /// Recipe registration for Stonecutter (piece_stonecutter).
    ///
    /// Injects into ObjectDB once the station prefab can be resolved.
    /// </summary>
    internal static class VE_StonecutterRecipes
    {
        /// <summary>
        /// This prefab name is used to look up the station in ZNetScene, and HasRecipe also uses it
        /// to recognise recipes that already exist at this station.
        /// </summary>
        private const string StationPrefab = "piece_stonecutter";

        /// <summary>
        /// Each entry yields Amount of Result at a minimum station level of StationLevel; for
        /// example, Tar takes 10 Coal, 5 Resin and 1 Ooze and gives 10 Tar at level 1.
        /// </summary>
        private static readonly RecipeDef[] Recipes =
        {
            new RecipeDef
            {
                Name = "VE_Recipe_Tar",
                Result = "Tar",
                Amount = 10,
                StationLevel = 1,
                Resources = new[]
                {
                    new IngredientDef { Prefab = "Coal",  Amount = 10 },
                    new IngredientDef { Prefab = "Resin", Amount = 5 },
                    new IngredientDef { Prefab = "Ooze",  Amount = 1 },
                },
            },
            new RecipeDef
            {
                Name = "VE_Recipe_BlackMarble",
                Result = "BlackMarble",
                Amount = 10,
                StationLevel = 1,
                Resources = new[]
                {
                    new IngredientDef { Prefab = "Coal",  Amount = 10 },
                    new IngredientDef { Prefab = "Stone", Amount = 10 },
                    new IngredientDef { Prefab = "Resin", Amount = 10 },
                },
            },
            new RecipeDef
            {
                Name = "VE_Recipe_Grausten",
                Result = "Grausten",
                Amount = 10,
                StationLevel = 1,
                Resources = new[]
                {
                    new IngredientDef { Prefab = "Flint", Amount = 10 },
                    new IngredientDef { Prefab = "Stone", Amount = 20 },
                    new IngredientDef { Prefab = "Resin", Amount = 20 },
                },
            },
            new RecipeDef
            {
                Name = "VE_Recipe_Blackwood",
                Result = "Blackwood",
                Amount = 10,
                StationLevel = 1,
                Resources = new[]
                {
                    new IngredientDef { Prefab = "SurtlingCore", Amount = 1 },
                    new IngredientDef { Prefab = "RoundLog",     Amount = 20 },
                    new IngredientDef { Prefab = "Resin",        Amount = 20 },
                },
            },
        };

        private static void TryRegisterAll(ObjectDB db)
        {
            if (!db) return;

            // The station comes from ZNetScene, not from db. While ZNetScene.instance is unset the
            // whole pass does nothing, and the next hooked call tries again.
            var station = ResolveStation();
            if (!station) return;

            foreach (var def in Recipes)
            {
                // Skipping here stops repeated hook calls from adding a second copy of a recipe.
                if (HasRecipe(db, def)) continue;
                RegisterRecipe(db, station, def);
            }
        }

        private static void RegisterRecipe(ObjectDB db, CraftingStation station, RecipeDef def)
        {
            var itemDrop = GetItem(db, def.Result);
            if (!itemDrop) return;

            // Resolve resources (best effort: if a resource is missing, skip whole recipe)
            var reqs = new List<Piece.Requirement>(def.Resources.Length);
            foreach (var r in def.Resources)
            {
                var rd = GetItem(db, r.Prefab);
                // Returning before the Recipe is created leaves ObjectDB untouched for this
                // definition. The caller's loop still tries the remaining definitions.
                if (!rd) return;

                reqs.Add(new Piece.Requirement
                {
                    m_resItem = rd,
                    m_amount = r.Amount,
                    m_recover = true,
                });
            }

            var recipe = ScriptableObject.CreateInstance<Recipe>();
            recipe.name = def.Name;
            recipe.m_item = itemDrop;
            recipe.m_amount = def.Amount;
            recipe.m_enabled = true;
            recipe.m_craftingStation = station;
            recipe.m_minStationLevel = def.StationLevel;
            recipe.m_resources = reqs.ToArray();

            // The recipe lives only in this ObjectDB instance's list, so every instance that
            // reaches a hooked method gets its own copy.
            db.m_recipes.Add(recipe);
        }

        /// <summary>
        /// A definition counts as present when any non-null recipe shares its Name. It also counts
        /// as present when a recipe produces the same Result item at a station named
        /// piece_stonecutter, wherever that recipe came from.
        /// </summary>
        private static bool HasRecipe(ObjectDB db, RecipeDef def)
        {
            return db.m_recipes.Any(r =>
                r && (r.name == def.Name ||
                      (r.m_item && r.m_item.name == def.Result && r.m_craftingStation &&
                       r.m_craftingStation.name == StationPrefab)));
        }

        /// <summary>
        /// Returns null when db has no prefab with that name or when the prefab has no ItemDrop
        /// component.
        /// </summary>
        private static ItemDrop? GetItem(ObjectDB db, string prefabName)
        {
            var go = db.GetItemPrefab(prefabName);
            return go ? go.GetComponent<ItemDrop>() : null;
        }

        private static CraftingStation? ResolveStation()
        {
            if (!ZNetScene.instance) return null;
            var stgo = ZNetScene.instance.GetPrefab(StationPrefab);
            return stgo ? stgo.GetComponent<CraftingStation>() : null;
        }

        /// <summary>
        /// Plain data holders, filled only by the Recipes table above.
        /// </summary>
        private sealed class RecipeDef
        {
            public string Name = "";
            public string Result = "";
            public int Amount = 1;
            public int StationLevel = 1;
            public IngredientDef[] Resources = Array.Empty<IngredientDef>();
        }

        private sealed class IngredientDef
        {
            public string Prefab = "";
            public int Amount = 1;
        }

        /// <summary>
        /// Hooks both ObjectDB.Awake and ObjectDB.CopyOtherDB; recipes already present are skipped.
        /// </summary>
        [HarmonyPatch(typeof(ObjectDB), "Awake")]
        private static class Patch_ObjectDB_Awake
        {
            private static void Postfix(ObjectDB __instance) => TryRegisterAll(__instance);
        }

        /// <summary>
        /// This second entry point runs the same duplicate-checked pass on the instance after
        /// CopyOtherDB completes.
        /// </summary>
        [HarmonyPatch(typeof(ObjectDB), nameof(ObjectDB.CopyOtherDB))]
        private static class Patch_ObjectDB_CopyOtherDB
        {
            private static void Postfix(ObjectDB __instance) => TryRegisterAll(__instance);
        }
    }
}
