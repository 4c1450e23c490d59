/*
 * Lazily provides the mod's sprite bundle: LoadBundle first reuses an already-loaded bundle named
 * rd_extras, otherwise reads the embedded resource into memory and loads it, and GetSprite
 * triggers that load on every call before looking up a sprite.
 */
using System.Reflection;
using UnityEngine;

namespace Vikings_Extras;

internal static class VE_AssetLoader
{
    private static AssetBundle? _bundle;

    private const string ResourceName = "Vikings_Extras.assets.rd_extras";

    // Load the asset bundle during initialization.
    internal static void Init()
    {
        LoadBundle();
    }

    // Prefer an already-loaded bundle, otherwise load the embedded resource.
    private static void LoadBundle()
    {
        // Only a successful load is cached; after a failure _bundle stays null and every later
        // call retries.
        if (_bundle != null) return;
        try
        {
            foreach (var loaded in AssetBundle.GetAllLoadedAssetBundles())
            {
                if (loaded == null) continue;
                if (loaded.name == "rd_extras")
                {
                    _bundle = loaded;
                    return;
                }
            }

            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream(ResourceName);
            // A missing embedded resource is not logged here; GetSprite reports the null bundle
            // instead.
            if (stream == null) return;
            using (stream)
            {
                var data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
                _bundle = AssetBundle.LoadFromMemory(data);
            }
        }
        catch (System.Exception ex)
        {
            // ExceptionOnce logs only the first failure under this context, so repeated load
            // errors stay silent after that.
            VELog.ExceptionOnce("AssetLoader.LoadBundle", ex);
        }
    }

    // Get a sprite from the bundle by name.
    internal static Sprite? GetSprite(string name)
    {
        LoadBundle();
        if (_bundle == null)
        {
            VELog.Warning($"Asset bundle not loaded; sprite '{name}' unavailable.");
            return null;
        }
        try
        {
            var sprite = _bundle.LoadAsset<Sprite>(name);
            // The caller receives null in this case and must cope with it.
            if (sprite == null)
                VELog.Warning($"Sprite '{name}' not found in asset bundle '{_bundle.name}'.");
            return sprite;
        }
        catch (System.Exception ex)
        {
            VELog.ExceptionOnce("AssetLoader.GetSprite", ex);
            return null;
        }
    }
}
