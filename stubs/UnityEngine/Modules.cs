// Stand-in for the Unity engine's other modules: rendering settings, lights, materials, physics
// bodies, sprites, audio and mixers, scenes, UI (Button, Text), TextMeshPro and asset bundles.
// Nothing is drawn or heard: each keeps the values that code reads and writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Audio;

namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog = true;
		public static float fogDensity { get; set; } = 0.01f;
		public static Color fogColor { get; set; } = Color.gray;
		public static Color ambientLight { get; set; } = Color.gray;
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> s_ids = new();
		private static readonly Dictionary<int, Color> s_colors = new();
		private static readonly Dictionary<string, Shader> s_shaders = new();

		/// <summary>The game's shaders by name; a name never seen before makes a new one, as a loaded game would have it.</summary>
		public static Shader Find(string name)
		{
			// Unity returns null for a shader it cannot find, but here any name yields a shader,
			// so Find never fails.
			if (!s_shaders.TryGetValue(name, out var shader)) s_shaders[name] = shader = new Shader { name = name };
			return shader;
		}

		public static int PropertyToID(string name)
		{
			if (!s_ids.TryGetValue(name, out int id)) s_ids[name] = id = s_ids.Count + 1;
			return id;
		}

		public static void SetGlobalColor(string name, Color value) => SetGlobalColor(PropertyToID(name), value);
		public static void SetGlobalColor(int nameID, Color value) => s_colors[nameID] = value;
		public static Color GetGlobalColor(string name) => GetGlobalColor(PropertyToID(name));
		public static Color GetGlobalColor(int nameID) => s_colors.TryGetValue(nameID, out var c) ? c : default;
	}

	public sealed class Material : Object
	{
		private readonly Dictionary<int, float> m_floats = new();
		public Shader shader;
		public Color color = Color.white;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public void SetFloat(int nameID, float value) => m_floats[nameID] = value;
		public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
		public float GetFloat(int nameID) => m_floats.TryGetValue(nameID, out var f) ? f : 0f;
		public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = Array.Empty<Material>();
		/// <summary>
		/// In Unity, reading materials or material gives the renderer its own copies. Here both
		/// return the shared materials, so a change reaches every renderer that shares them.
		/// </summary>
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }

		public Material? sharedMaterial
		{
			get => sharedMaterials.FirstOrDefault();
			set => sharedMaterials = value == null ? Array.Empty<Material>() : new[] { value };
		}

		public Material? material { get => sharedMaterial; set => sharedMaterial = value; }
	}

	public class MeshRenderer : Renderer { }

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 linearVelocity;
		public Vector3 velocity { get => linearVelocity; set => linearVelocity = value; }
	}

	public sealed class Sprite : Object { }

	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// Unity's Camera.main is the first enabled camera tagged MainCamera, while here it is any
		/// active and enabled camera, since tags are not checked.
		/// </summary>
		public static Camera? main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioMixerGroup? outputAudioMixerGroup;
	}

	/// <summary>
	/// An asset bundle read from the placeholder format: an optional first line "@bundle name",
	/// then one asset a line, its name and the components (or the asset type: Sprite, a
	/// ScriptableObject type) it carries. Lines starting with # are comments.
	/// </summary>
	public sealed class AssetBundle : Object
	{
		private static readonly List<AssetBundle> s_loaded = new();
		private readonly List<Object> m_assets = new();

		public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => s_loaded.Where(b => b).ToList();

		public static AssetBundle? LoadFromMemory(byte[] binary) => Load(Encoding.UTF8.GetString(binary));

		public static AssetBundle? LoadFromStream(Stream stream)
		{
			using var reader = new StreamReader(stream);
			return Load(reader.ReadToEnd());
		}

		private static AssetBundle? Load(string text)
		{
			var bundle = new AssetBundle();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (parts[0] == "@bundle")
				{
					bundle.name = parts[1];
					continue;
				}

				bundle.m_assets.Add(CreateAsset(parts[0], parts.Skip(1)));
			}

			if (bundle.name.Length > 0 && s_loaded.Any(b => b && b.name == bundle.name))
			{
				Debug.LogError($"The AssetBundle '{bundle.name}' can't be loaded because another AssetBundle with the same files is already loaded.");
				bundle.Unload(true);
				return null;
			}

			s_loaded.Add(bundle);
			return bundle;
		}

		/// <summary>Makes one asset: a Sprite or ScriptableObject when the first type is one, else a prefab with those components.</summary>
		internal static Object CreateAsset(string name, IEnumerable<string> typeNames)
		{
			var types = typeNames.Select(ResolveType).ToList();
			if (types.Count > 0 && !typeof(Component).IsAssignableFrom(types[0]))
			{
				var asset = (Object)Activator.CreateInstance(types[0], true)!;
				asset.name = name;
				return asset;
			}

			var prefab = GameObject.CreateAsset(name);
			foreach (var type in types) prefab.AddComponent(type);
			return prefab;
		}

		private static readonly Lazy<Dictionary<string, Type>> s_assetTypes = new(() =>
			typeof(Object).Assembly.GetTypes().Where(t => typeof(Object).IsAssignableFrom(t)).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First()));

		/// <summary>
		/// An unknown type name throws here, whereas Unity logs an error for a damaged bundle and
		/// returns null.
		/// </summary>
		private static Type ResolveType(string typeName) =>
			s_assetTypes.Value.TryGetValue(typeName, out var type) ? type : throw new InvalidDataException($"Unknown asset type '{typeName}'.");

		public T? LoadAsset<T>(string name) where T : Object => LoadAllAssets<T>().FirstOrDefault(a => a.name == name);

		public Object? LoadAsset(string name) => m_assets.FirstOrDefault(a => a.name == name);

		public T[] LoadAllAssets<T>() where T : Object =>
			m_assets.Select(a => a is T t ? t : a is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : null)
				.Where(a => a != null).Select(a => a!).ToArray();

		public void Unload(bool unloadAllLoadedObjects)
		{
			s_loaded.Remove(this);
			if (unloadAllLoadedObjects) foreach (var asset in m_assets) Destroy(asset);
			Destroy(this);
		}
	}
}

namespace UnityEngine.Audio
{
	public sealed class AudioMixer : Object
	{
		private readonly List<AudioMixerGroup> m_groups = new();

		/// <summary>A mixer with the named groups (made by the game's or a bundle's data).</summary>
		public AudioMixer(string name, params string[] groups)
		{
			this.name = name;
			foreach (string group in groups) m_groups.Add(new AudioMixerGroup(this, group));
		}

		public AudioMixerGroup[] FindMatchingGroups(string subPath) =>
			m_groups.Where(g => g && g.name.StartsWith(subPath, StringComparison.OrdinalIgnoreCase)).ToArray();
	}

	public sealed class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; }

		internal AudioMixerGroup(AudioMixer mixer, string name)
		{
			audioMixer = mixer;
			this.name = name;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		private static Scene s_active;

		public static event Events.UnityAction<Scene, LoadSceneMode>? sceneLoaded;

		public static Scene GetActiveScene() => s_active;

		/// <summary>Makes the named scene the active one and raises sceneLoaded.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			// Unity loads the scene on the next frame and raises sceneLoaded then, while here the
			// switch and the event both happen at once, inside this call.
			s_active = new Scene { name = sceneName };
			sceneLoaded?.Invoke(s_active, mode);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public class UnityEvent
	{
		private List<UnityAction> m_calls = new();

		public void AddListener(UnityAction call) => m_calls.Add(call);
		public void RemoveAllListeners() => m_calls.Clear();

		public void Invoke()
		{
			foreach (var call in m_calls.ToList()) call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public struct Navigation
	{
		public int mode;
	}

	public class Selectable : Behaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		public bool interactable = true;
		public Navigation navigation;
		public Transition transition = Transition.ColorTint;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick = new();
	}
}

namespace TMPro
{
	public class TMP_Text : UnityEngine.UI.Graphic
	{
		public string text = "";
		public UnityEngine.Color faceColor = UnityEngine.Color.white;
		public bool enableVertexGradient;
		/// <summary>Nothing is drawn, so there is no mesh to rebuild.</summary>
		public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }
	}
}
