/*
 * Adds four fixed recipes to the stonecutter, each turning common materials into 10 of a building
 * resource. TryRegisterAll takes the ObjectDB and resolves the stonecutter's CraftingStation from
 * ZNetScene. For each definition in Recipes, it skips the definition when HasRecipe finds a match
 * and otherwise builds it with RegisterRecipe. Because of that check, repeated calls add no
 * duplicates. Without ZNetScene or the station prefab nothing is added, and a later call can try
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vikings_Extras
{
    internal static class StonecutterRecipes_Patches
    {
        /// <summary>
        /// Prefab name used both to fetch the station from ZNetScene and to recognise recipes
        /// already tied to it.
        /// </summary>
        private const string StationPrefab = "piece_stonecutter";

        internal static void TryRegisterAll(ObjectDB db)
        {
            if (!db) return;

            var station = ResolveStation();
            if (!station) return;

            foreach (var def in Recipes)
            {
                if (HasRecipe(db, def))
                    continue;

                RegisterRecipe(db, station, def);
            }
        }

        private static void RegisterRecipe(
            ObjectDB db,
            CraftingStation station,
            RecipeDef def)
        {
            // A missing result item skips only this recipe; the loop in TryRegisterAll goes on to
            // the next definition.
            var result = GetItem(db, def.Result);
            if (!result) return;

            var requirements = new List<Piece.Requirement>(def.Resources.Length);

            foreach (var res in def.Resources)
            {
                var prefab = GetItem(db, res.Prefab);
                // One missing ingredient abandons the whole recipe and drops the requirements
                // gathered so far, so no recipe is added with a partial cost.
                if (!prefab) return;

                // Each ingredient keeps its defined amount and is marked recoverable.
                requirements.Add(new Piece.Requirement
                {
                    m_resItem = prefab,
                    m_amount = res.Amount,
                    m_recover = true
                });
            }

            var recipe = ScriptableObject.CreateInstance<Recipe>();
            recipe.name = def.Name;
            recipe.m_item = result;
            // m_amount is the output per craft, 10 for every definition here, and
            // m_minStationLevel is 1 for each of them.
            recipe.m_amount = def.Amount;
            recipe.m_enabled = true;
            recipe.m_craftingStation = station;
            recipe.m_minStationLevel = def.StationLevel;
            recipe.m_resources = requirements.ToArray();

            db.m_recipes.Add(recipe);
        }

        /// <summary>
        /// A recipe counts as present if any entry shares this definition's name, or produces the
        /// same result item at a station named piece_stonecutter. For example, a Tar recipe on the
        /// stonecutter under any name blocks VE_Recipe_Tar, while Tar at another station does not;
        /// destroyed or null entries fail the Unity truth test and are skipped.
        /// </summary>
        private static bool HasRecipe(ObjectDB db, RecipeDef def)
        {
            return db.m_recipes.Any(r =>
                r &&
                (r.name == def.Name ||
                 (r.m_item &&
                  r.m_item.name == def.Result &&
                  r.m_craftingStation &&
                  r.m_craftingStation.name == StationPrefab)));
        }

        private static ItemDrop? GetItem(ObjectDB db, string prefabName)
        {
            var prefab = db.GetItemPrefab(prefabName);
            // Returns null when the prefab is missing or has no ItemDrop, and both callers treat
            // that as a reason to skip.
            return prefab ? prefab.GetComponent<ItemDrop>() : null;
        }

        private static CraftingStation? ResolveStation()
        {
            if (!ZNetScene.instance) return null;

            var prefab = ZNetScene.instance.GetPrefab(StationPrefab);
            return prefab ? prefab.GetComponent<CraftingStation>() : null;
        }

        /// <summary>
        /// One recipe definition; its defaults are an empty name, one output, station level 1 and
        /// no ingredients.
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
        /// Name becomes the Recipe object's name and is also one of the keys HasRecipe matches on.
        /// </summary>
        private static readonly RecipeDef[] Recipes =
        {
            new()
            {
                // Tar: 10 Coal, 5 Resin and 1 Ooze give 10 Tar at station level 1.
                Name = "VE_Recipe_Tar",
                Result = "Tar",
                Amount = 10,
                StationLevel = 1,
                Resources = new[]
                {
                    new IngredientDef { Prefab = "Coal", Amount = 10 },
                    new IngredientDef { Prefab = "Resin", Amount = 5 },
                    new IngredientDef { Prefab = "Ooze", Amount = 1 }
                }
            },
            new()
            {
                Name = "VE_Recipe_BlackMarble",
                Result = "BlackMarble",
                Amount = 10,
                StationLevel = 1,
                Resources = new[]
                {
                    new IngredientDef { Prefab = "Coal", Amount = 10 },
                    new IngredientDef { Prefab = "Stone", Amount = 10 },
                    new IngredientDef { Prefab = "Resin", Amount = 10 }
                }
            },
            new()
            {
                Name = "VE_Recipe_Grausten",
                Result = "Grausten",
                Amount = 10,
                StationLevel = 1,
                Resources = new[]
                {
                    new IngredientDef { Prefab = "Flint", Amount = 10 },
                    new IngredientDef { Prefab = "Stone", Amount = 20 },
                    new IngredientDef { Prefab = "Resin", Amount = 20 }
                }
            },
            new()
            {
                Name = "VE_Recipe_Blackwood",
                Result = "Blackwood",
                Amount = 10,
                StationLevel = 1,
                Resources = new[]
                {
                    new IngredientDef { Prefab = "SurtlingCore", Amount = 1 },
                    new IngredientDef { Prefab = "RoundLog", Amount = 20 },
                    new IngredientDef { Prefab = "Resin", Amount = 20 }
                }
            }
        };
    }
}
