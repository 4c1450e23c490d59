/*
 * Holds a single AssetBundle for the mod's sprites. If a bundle named rd_extras is already loaded,
 * that bundle is reused; otherwise the bundle is read from an embedded resource. While no bundle
 * is held, every sprite request retries the load.
 */
using System.Reflection;
using UnityEngine;

namespace Vikings_Extras;

internal static class Extras_AssetLoader
{
    private static AssetBundle? _bundle;

    private const string ResourceName = "Vikings_Extras.assets.rd_extras"; // esse tem que ser o embedded.

    internal static void Init()
    {
        LoadBundle();
    }

    private static void LoadBundle()
    {
        if (_bundle != null) return;

        try
        {
            // caso o bundle já esteja carregado por outro plugin, usar.
            var loaded = AssetBundle.GetAllLoadedAssetBundles();
            foreach (var b in loaded)
            {
                if (b == null) continue;
                if (b.name == "rd_extras")
                {
                    _bundle = b;
                    return;
                }
            }

            // Embedded.
            var asm = Assembly.GetExecutingAssembly();
            // A missing resource leaves _bundle null, and GetSprite then returns null.
            using var stream = asm.GetManifestResourceStream(ResourceName);
            if (stream == null)
                return;

            var bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);

            _bundle = AssetBundle.LoadFromMemory(bytes);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns null when no bundle is held, the named sprite is absent, or loading throws.
    /// </summary>
    internal static Sprite? GetSprite(string name)
    {
        LoadBundle();
        if (_bundle == null) return null;

        try
        {
            return _bundle.LoadAsset<Sprite>(name);
        }
        catch
        {
            return null;
        }
    }
}
