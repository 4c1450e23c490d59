// Stand-in for the Marketplace plug-in (another plug-in this one works with): its server-side
// leaderboard, which records the events players' clients send and syncs the table to players,
// and a plug-in with its GUID that a host may load.
using System;
using System.Collections.Generic;
using BepInEx;

namespace Marketplace
{
	[BepInPlugin(GUID, "Marketplace", "9.0.0")]
	public class MarketplacePlugin : BaseUnityPlugin
	{
		public const string GUID = "MarketplaceAndServerNPCs";
	}
}

namespace Marketplace.Modules.Leaderboard
{
	/// <summary>A value kept on the server and sent to every player each time Update runs.</summary>
	public class CustomSyncedValue<T>
	{
		public CustomSyncedValue(T value) => Value = value;

		public T Value { get; set; }

		/// <summary>How many times the value was sent to the players.</summary>
		public int SentCount { get; private set; }

		public event Action? ValueChanged;

		public void Update()
		{
			SentCount++;
			ValueChanged?.Invoke();
		}
	}

	public class LeaderboardEntry
	{
		public string PlayerName = "";
		public Dictionary<int, int> Events = new();
	}

	public static class Leaderboard_DataTypes
	{
		public static CustomSyncedValue<Dictionary<string, LeaderboardEntry>> SyncedClientLeaderboard = new(new Dictionary<string, LeaderboardEntry>());
	}

	public static class Leaderboard_Server_Main
	{
		/// <summary>The server's table: key "&lt;host id&gt;_&lt;player name&gt;".</summary>
		public static readonly Dictionary<string, LeaderboardEntry> ServerLeaderboard = new();

		/// <summary>A player's event (kill, craft, build...): the package holds the player's name and a count.</summary>
		public static void RPC_ReceiveLeaderboardEvent(long sender, int type, ZPackage pkg)
		{
			var peer = ZNet.instance?.GetPeer(sender);
			if (peer == null) return;
			string playerName = pkg.ReadString();
			int count = pkg.ReadInt();
			string key = peer.m_socket.GetHostName() + "_" + playerName;
			if (!ServerLeaderboard.TryGetValue(key, out var entry)) ServerLeaderboard[key] = entry = new LeaderboardEntry { PlayerName = playerName };
			entry.Events[type] = (entry.Events.TryGetValue(type, out int n) ? n : 0) + count;
		}

		/// <summary>Copies the server's table into the synced value and sends it.</summary>
		public static void SendToPlayers()
		{
			Leaderboard_DataTypes.SyncedClientLeaderboard.Value = new Dictionary<string, LeaderboardEntry>(ServerLeaderboard);
			Leaderboard_DataTypes.SyncedClientLeaderboard.Update();
		}
	}
}
