// The start: does the host's part, as a dedicated server would, and no more. The loader loads
// Vikings_Extras, the game starts a server session and loads the "main" scene, frames run for a
// moment, then it prints what the plug-in added to the game.
using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using HarmonyLib;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vikings_Extras;

Application.isBatchMode = true;
Paths.ConfigPath = Path.Combine(Environment.CurrentDirectory, "BepInEx", "config");

var plugin = Chainloader.LoadPlugin<Vikings_ExtrasPlugin>();
GameHost.StartSession(server: true, dedicated: true);
SceneManager.LoadScene("main");
Host.Run(1f);

var vanilla = GameHost.VanillaPrefabs.ToHashSet();
var db = ObjectDB.instance!;
int items = db.m_items.Count(i => !vanilla.Contains(i));
int pieces = ZNetScene.instance!.m_prefabs.Count(p => !vanilla.Contains(p) && p.GetComponent<Piece>() != null);
int effects = db.m_StatusEffects.Count(se => !GameHost.Vanilla.Contains(se));
int patched = Harmony.GetAllPatchedMethods().Count(m => Harmony.GetPatchInfo(m).Owners.Contains(plugin.Info.Metadata.GUID));

Console.WriteLine($"{plugin.Info.Metadata.Name} {plugin.Info.Metadata.Version}");
Console.WriteLine($"Config file: {plugin.Config.ConfigFilePath}");
Console.WriteLine($"Items: {items}, recipes: {db.m_recipes.Count}, build pieces: {pieces}, status effects: {effects}, patched methods: {patched}");
