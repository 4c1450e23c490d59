// Stand-in for the Jewelcrafting plug-in (another plug-in this one works with): its API for an
// item's gem sockets, and a plug-in with its GUID that a host may load. The sockets are kept on
// the item itself, in its custom data.
using System.Collections.Generic;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using UnityEngine;

namespace Jewelcrafting
{
	[BepInPlugin(GUID, "Jewelcrafting", "1.5.0")]
	public class JewelcraftingPlugin : BaseUnityPlugin
	{
		public const string GUID = "org.bepinex.plugins.jewelcrafting";
	}

	public static class API
	{
		private const string SocketsKey = JewelcraftingPlugin.GUID + "#Sockets";

		public class GemInfo
		{
			public GemInfo(string gemPrefab, Sprite? gemSprite = null)
			{
				gemPrefabName = gemPrefab;
				this.gemSprite = gemSprite;
			}

			public readonly string gemPrefabName;
			public readonly Sprite? gemSprite;
		}

		public static bool IsLoaded() => Chainloader.PluginInfos.ContainsKey(JewelcraftingPlugin.GUID);

		/// <summary>The item's sockets, a null for each empty one; null when the item has no sockets.</summary>
		public static List<GemInfo?>? GetGems(ItemDrop.ItemData item)
		{
			if (!item.m_customData.TryGetValue(SocketsKey, out string? sockets)) return null;
			return sockets.Split(',').Select(gem => gem.Length == 0 ? null : new GemInfo(gem)).ToList();
		}

		public static bool SetGems(ItemDrop.ItemData item, List<GemInfo?> gems)
		{
			item.m_customData[SocketsKey] = string.Join(",", gems.Select(gem => gem?.gemPrefabName ?? ""));
			return true;
		}
	}
}
