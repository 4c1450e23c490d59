// Stand-in for the game (Valheim): environment and weather, biomes, spawners, mob drops,
// fireplaces, the audio manager, the main menu, the HUD's messages and the localization.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Imitates the game's weather, biomes, spawners, main menu, HUD and localization with fixed data.
/// Nothing advances the time of day, spawners never spawn, and the HUD only records what it is
/// asked to show.
/// </summary>
[Serializable]
public class EnvSetup
{
	public string m_name = "";
	public bool m_isWet;
	public Color m_ambColorDay = Color.white, m_ambColorNight = Color.black;
	public Color m_fogColorDay = Color.white, m_fogColorNight = Color.black, m_fogColorMorning = Color.white, m_fogColorEvening = Color.white;
	public Color m_fogColorSunDay = Color.white, m_fogColorSunNight = Color.black, m_fogColorSunMorning = Color.white, m_fogColorSunEvening = Color.white;
	public float m_fogDensityDay = 0.01f, m_fogDensityNight = 0.01f, m_fogDensityMorning = 0.01f, m_fogDensityEvening = 0.01f;
	public Color m_sunColorDay = Color.white, m_sunColorNight = Color.black, m_sunColorMorning = Color.white, m_sunColorEvening = Color.white;
	public float m_lightIntensityDay = 1.2f, m_lightIntensityNight;
	public float m_rainCloudAlpha;
}

public class Heightmap : MonoBehaviour
{
	[Flags]
	public enum Biome
	{
		None = 0,
		Meadows = 1,
		Swamp = 2,
		Mountain = 4,
		BlackForest = 8,
		Plains = 16,
		AshLands = 32,
		DeepNorth = 64,
		Ocean = 256,
		Mistlands = 512
	}
}

public class EnvMan : MonoBehaviour
{
	public static EnvMan? instance;
	public static readonly int s_sunFogColor = Shader.PropertyToID("_SunFogColor");
	public static readonly int s_rain = Shader.PropertyToID("_Rain");
	public static readonly int s_sunColor = Shader.PropertyToID("_SunColor");
	public static readonly int s_ambientColor = Shader.PropertyToID("_AmbientColor");

	public Light? m_dirLight;
	public MeshRenderer? m_clouds;
	public List<EnvSetup> m_environments = new();
	[NonSerialized] public EnvSetup? m_currentEnv;
	/// <summary>
	/// Nothing here moves this away from noon, whereas in the game the time of day follows the
	/// world clock. IsNight therefore stays false until a value below 0.25 or above 0.75 is set.
	/// </summary>
	[NonSerialized] public float m_dayFraction = 0.5f;
	[NonSerialized] public float m_smoothDayFraction = 0.5f;
	[NonSerialized] public Color m_sunFogColor = Color.white;
	[NonSerialized] public Heightmap.Biome m_currentBiome = Heightmap.Biome.Meadows;

	public void Awake()
	{
		instance = this;
		m_currentEnv ??= m_environments.FirstOrDefault();
	}

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public void FixedUpdate() => UpdateEnvironment(Time.fixedDeltaTime);

	public static bool IsWet() => instance != null && instance.m_currentEnv != null && instance.m_currentEnv.m_isWet;

	/// <summary>The world's time of day, 0 to 1 (0.5 is noon).</summary>
	public float GetDayFraction() => m_dayFraction;

	public static bool IsNight() => instance != null && (instance.GetDayFraction() < 0.25f || instance.GetDayFraction() > 0.75f);

	public Heightmap.Biome GetCurrentBiome() => m_currentBiome;

	public EnvSetup? GetCurrentEnvironment() => m_currentEnv;

	public void SetForceEnvironment(string env) => m_currentEnv = m_environments.FirstOrDefault(e => e.m_name == env) ?? m_currentEnv;

	/// <summary>Blends the environment by the time of day: dawn around 0.25, dusk around 0.75.</summary>
	public void UpdateEnvironment(float dt)
	{
		if (m_currentEnv == null) return;
		m_smoothDayFraction = Mathf.MoveTowards(m_smoothDayFraction, GetDayFraction(), dt * 0.1f);
		float f = m_smoothDayFraction;
		float morning = Mathf.Clamp01(1f - Mathf.Abs(f - 0.25f) / 0.1f);
		float evening = Mathf.Clamp01(1f - Mathf.Abs(f - 0.75f) / 0.1f);
		float day = f > 0.25f && f < 0.75f ? 1f - morning - evening : 0f;
		float night = Mathf.Clamp01(1f - day - morning - evening);
		SetEnv(m_currentEnv, day, night, morning, evening, dt);
	}

	/// <summary>Writes the light, fog, ambient and rain clouds: the environment's values weighted by the four intensities.</summary>
	public void SetEnv(EnvSetup env, float dayInt, float nightInt, float morningInt, float eveningInt, float dt)
	{
		Color Blend(Color d, Color n, Color m, Color e) => d * dayInt + n * nightInt + m * morningInt + e * eveningInt;
		float BlendF(float d, float n, float m, float e) => d * dayInt + n * nightInt + m * morningInt + e * eveningInt;

		Color ambient = env.m_ambColorDay * (dayInt + morningInt + eveningInt) + env.m_ambColorNight * nightInt;
		RenderSettings.ambientLight = ambient;
		RenderSettings.fogColor = Blend(env.m_fogColorDay, env.m_fogColorNight, env.m_fogColorMorning, env.m_fogColorEvening);
		RenderSettings.fogDensity = BlendF(env.m_fogDensityDay, env.m_fogDensityNight, env.m_fogDensityMorning, env.m_fogDensityEvening);
		m_sunFogColor = Blend(env.m_fogColorSunDay, env.m_fogColorSunNight, env.m_fogColorSunMorning, env.m_fogColorSunEvening);
		if (m_dirLight != null)
		{
			m_dirLight.color = Blend(env.m_sunColorDay, env.m_sunColorNight, env.m_sunColorMorning, env.m_sunColorEvening);
			m_dirLight.intensity = BlendF(env.m_lightIntensityDay, env.m_lightIntensityNight, env.m_lightIntensityDay, env.m_lightIntensityDay);
		}

		Shader.SetGlobalColor(s_sunFogColor, m_sunFogColor);
		Shader.SetGlobalColor(s_sunColor, m_dirLight != null ? m_dirLight.color * m_dirLight.intensity : Color.black);
		Shader.SetGlobalColor(s_ambientColor, ambient);
		if (m_clouds != null && m_clouds.material != null) m_clouds.material.SetFloat(s_rain, env.m_rainCloudAlpha);
	}
}

public class SpawnSystem : MonoBehaviour
{
	[Serializable]
	public class SpawnData
	{
		public string m_name = "";
		public bool m_enabled = true;
		public GameObject? m_prefab;
		public Heightmap.Biome m_biome;
		public float m_minAltitude = -1000f, m_maxAltitude = 1000f;
		public float m_minOceanDepth, m_maxOceanDepth;
		public float m_spawnChance = 100f;
		public int m_groupSizeMin = 1, m_groupSizeMax = 1;
		public float m_spawnInterval = 4f;
		public int m_maxSpawned = 1;
		public bool m_spawnAtDay = true, m_spawnAtNight = true;
		public bool m_inForest = true, m_outsideForest = true;
		public bool m_inLava, m_outsideLava = true;
	}

	public List<SpawnSystemList> m_spawnLists = new();

	/// <summary>
	/// Empty in this stub, so no creature is ever spawned. The game's spawn system spawns creatures
	/// over time.
	/// </summary>
	public void Awake() { }
}

public class SpawnSystemList : MonoBehaviour
{
	public List<SpawnSystem.SpawnData> m_spawners = new();
}

public class CharacterDrop : MonoBehaviour
{
	[Serializable]
	public class Drop
	{
		public GameObject? m_prefab;
		public int m_amountMin = 1;
		public int m_amountMax = 1;
		public float m_chance = 1f;
		public bool m_onePerPlayer;
		public bool m_levelMultiplier = true;
		public bool m_dontScale;
	}

	public List<Drop> m_drops = new();
}

public class Fireplace : MonoBehaviour
{
	public float m_startFuel;
	[NonSerialized] public float m_fuel;

	public void Awake() => m_fuel = m_startFuel;

	public bool IsBurning() => m_fuel > 0f;
}

public class AudioMan : MonoBehaviour
{
	public static AudioMan? instance;
	public AudioMixer? m_masterMixer;

	public void Awake() => instance = this;
}

public class Hud : MonoBehaviour
{
	public static Hud? instance;
	[NonSerialized] public int m_staminaFlashes;

	public void Awake() => instance = this;

	/// <summary>
	/// Only counts the calls, where the game flashes the stamina bar.
	/// </summary>
	public void StaminaBarEmptyFlash() => m_staminaFlashes++;
}

public class MessageHud : MonoBehaviour
{
	public enum MessageType
	{
		TopLeft = 1,
		Center = 2
	}

	public static MessageHud? instance;

	/// <summary>The messages shown, translated, newest last.</summary>
	[NonSerialized] public List<string> m_shown = new();

	public void Awake() => instance = this;

	/// <summary>
	/// The type, amount and icon are ignored and nothing is drawn. The game shows the message on
	/// screen.
	/// </summary>
	public void ShowMessage(MessageType type, string text, int amount = 0, Sprite? icon = null) =>
		m_shown.Add(Localization.instance.Localize(text));
}

public sealed class ServerJoinDataDedicated
{
	public ServerJoinDataDedicated(string host, ushort port)
	{
		m_host = host;
		m_port = port;
	}

	public string m_host;
	public ushort m_port;
}

public struct ServerJoinData
{
	public ServerJoinData(ServerJoinDataDedicated dedicated) => m_dedicated = dedicated;

	public ServerJoinDataDedicated? m_dedicated;
	public bool IsValid() => m_dedicated != null;
}

public class FejdStartup : MonoBehaviour
{
	public static FejdStartup? m_instance;
	public static string ServerPassword { get; set; } = "";

	public GameObject? m_menuList;
	private ServerJoinData m_queuedJoinServer;
	[NonSerialized] public bool m_mainMenuShown, m_characterSelectShown;

	public void Awake() => m_instance = this;

	public void OnDestroy()
	{
		if (m_instance == this) m_instance = null;
	}

	public ServerJoinData GetQueuedJoinServer() => m_queuedJoinServer;

	/// <summary>Builds the main menu (once): MenuEntries with a "Start game" entry, a Button with a Text child.</summary>
	public void SetupGui()
	{
		if (m_menuList == null)
		{
			m_menuList = new GameObject("Menu");
			var entries = new GameObject("MenuEntries");
			entries.transform.SetParent(m_menuList.transform, false);
			foreach (string entryName in new[] { "Start game", "Settings", "Exit" })
			{
				var entry = new GameObject(entryName);
				entry.transform.SetParent(entries.transform, false);
				var button = entry.AddComponent<Button>();
				var text = new GameObject("Text");
				text.transform.SetParent(entry.transform, false);
				text.AddComponent<Text>().text = entryName;
				text.GetComponent<Text>()!.color = new Color(1f, 0.8f, 0.4f);
				if (entryName == "Start game") button.onClick.AddListener(OnStartGame);
			}
		}

		m_mainMenuShown = true;
	}

	public void OnStartGame()
	{
		HideAll();
		ShowCharacterSelection();
	}

	private void HideAll()
	{
		m_mainMenuShown = false;
		m_characterSelectShown = false;
	}

	private void ShowCharacterSelection() => m_characterSelectShown = true;
}

public class Localization
{
	private static Localization? s_instance;
	public Dictionary<string, string> m_translations = new();
	private string m_language = "English";

	private Localization() => SetupLanguage(m_language);

	public static Localization instance => s_instance ??= new Localization();

	/// <summary>Raised after a language's words are loaded.</summary>
	public static event Action? OnLanguageChange;

	public string GetSelectedLanguage() => m_language;

	public void SetLanguage(string language)
	{
		m_language = language;
		SetupLanguage(language);
		OnLanguageChange?.Invoke();
	}

	/// <summary>Loads the language's words (the game's own are few here).</summary>
	public bool SetupLanguage(string language)
	{
		// Only these two keys are loaded, and for any language but English each key is mapped to
		// itself. The game reads its full translation tables.
		m_translations.Clear();
		AddWord("msg_cantconsume", language == "English" ? "You can't consume this now" : "msg_cantconsume");
		AddWord("msg_cantremovenow", language == "English" ? "Can't remove this now" : "msg_cantremovenow");
		return true;
	}

	public void AddWord(string key, string value) => m_translations[key] = value;

	/// <summary>Replaces each $token with its translation; an unknown token reads as [token].</summary>
	public string Localize(string text) =>
		System.Text.RegularExpressions.Regex.Replace(text ?? "", @"\$([\w\.]+)",
			m => m_translations.TryGetValue(m.Groups[1].Value, out var word) ? word : "[" + m.Groups[1].Value + "]");
}
