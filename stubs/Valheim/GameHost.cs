// Stand-in for the game's own startup (Valheim): the vanilla content from vanilla.txt, a session
// (ZNet as server or client, ZNetScene and ObjectDB with that content, the environment and the
// HUD, and the main camera unless it is a dedicated server) and a player entering the world.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GameHost
{
	private static List<UnityEngine.Object>? s_vanilla;

	/// <summary>The game's prefabs and status effects that the plug-in names (loaded once).</summary>
	public static IReadOnlyList<UnityEngine.Object> Vanilla => s_vanilla ??= LoadVanilla();

	public static IEnumerable<GameObject> VanillaPrefabs => Vanilla.OfType<GameObject>();

	private static List<UnityEngine.Object> LoadVanilla()
	{
		using var stream = typeof(GameHost).Assembly.GetManifestResourceStream("Stubs.Valheim.vanilla.txt")!;
		var assets = new List<UnityEngine.Object>();
		foreach (string raw in new StreamReader(stream).ReadToEnd().Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var asset = AssetBundle.CreateAsset(parts[0], parts.Skip(1));
			if (asset is GameObject go) Describe(go);
			assets.Add(asset);
		}

		return assets;
	}

	/// <summary>The names and kinds the game gives its own items, stations and creatures.</summary>
	private static void Describe(GameObject go)
	{
		string token = go.name.ToLowerInvariant();
		if (go.GetComponent<ItemDrop>() is { } item)
		{
			var shared = item.m_itemData.m_shared;
			shared.m_name = "$item_" + token;
			shared.m_itemType = go.name.StartsWith("Trophy") ? ItemDrop.ItemData.ItemType.Trophy : ItemDrop.ItemData.ItemType.Material;
			shared.m_maxStackSize = 50;
			if (go.GetComponent<PieceTable>() is { } table)
			{
				shared.m_itemType = ItemDrop.ItemData.ItemType.Tool;
				shared.m_maxStackSize = 1;
				shared.m_useDurability = true;
				shared.m_buildPieces = table;
			}
		}

		if (go.GetComponent<CraftingStation>() is { } station) station.m_name = "$piece_" + token;
		if (go.GetComponent<Piece>() is { } piece) piece.m_name = "$piece_" + token;
		if (go.GetComponent<Character>() is { } character) character.m_name = "$enemy_" + token;
	}

	/// <summary>
	/// Starts a session: ZNet (server or client), ZNetScene and ObjectDB with the vanilla content,
	/// the environment (a clear and a rainy one), the crafting GUI and the HUD, woken in that order;
	/// unless it is a dedicated server, the main camera of the player who plays in it.
	/// </summary>
	public static GameObject StartSession(bool server, bool dedicated = true, string hostName = "0")
	{
		var main = new GameObject("_GameMain");
		main.SetActive(false);
		var znet = main.AddComponent<ZNet>();
		znet.m_isServer = server;
		znet.m_dedicated = server && dedicated;
		znet.m_hostName = hostName;
		var scene = main.AddComponent<ZNetScene>();
		scene.m_prefabs = VanillaPrefabs.ToList();
		var db = main.AddComponent<ObjectDB>();
		db.m_items = VanillaPrefabs.Where(p => p.GetComponent<ItemDrop>() != null).ToList();
		db.m_StatusEffects = Vanilla.OfType<StatusEffect>().ToList();
		var env = main.AddComponent<EnvMan>();
		env.m_environments = new List<EnvSetup>
		{
			new() { m_name = "Clear", m_fogDensityDay = 0.004f, m_fogDensityNight = 0.02f, m_lightIntensityDay = 1.2f, m_lightIntensityNight = 0.3f,
				m_sunColorNight = new Color(0.2f, 0.2f, 0.4f), m_fogColorNight = new Color(0.1f, 0.1f, 0.2f), m_ambColorNight = new Color(0.1f, 0.1f, 0.2f) },
			new() { m_name = "Rain", m_isWet = true, m_rainCloudAlpha = 1f, m_fogDensityDay = 0.01f, m_fogDensityNight = 0.03f }
		};
		var light = new GameObject("Sun");
		light.transform.SetParent(main.transform);
		env.m_dirLight = light.AddComponent<Light>();
		var clouds = new GameObject("Clouds");
		clouds.transform.SetParent(main.transform);
		env.m_clouds = clouds.AddComponent<MeshRenderer>();
		env.m_clouds.material = new Material(Shader.Find("Custom/Clouds"));
		main.AddComponent<InventoryGui>();
		main.AddComponent<MessageHud>();
		main.AddComponent<Hud>();
		if (!znet.m_dedicated) AddMainCamera().transform.SetParent(main.transform);
		main.SetActive(true);
		return main;
	}

	/// <summary>The camera a player sees the world through: a session with a player has one.</summary>
	private static Camera AddMainCamera() => new GameObject("Main Camera").AddComponent<Camera>();

	/// <summary>A player entering the world at the position: the local player, spawned.</summary>
	public static Player SpawnPlayer(long playerId, Vector3 position)
	{
		var go = new GameObject("Player");
		go.SetActive(false);
		go.transform.position = position;
		go.AddComponent<ZNetView>();
		go.AddComponent<Rigidbody>();
		var player = go.AddComponent<Player>();
		player.m_playerID = playerId;
		go.SetActive(true);
		player.SetLocalPlayer();
		if (Camera.main == null) AddMainCamera();
		player.OnSpawned(true);
		return player;
	}
}
