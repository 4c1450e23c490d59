// Stand-in for the game (Valheim): networking. ZNet as server or client, peers joined by an
// in-process loopback, RPCs carried in ZPackages, ZNetScene's prefab table and ZNetView's RPCs.
// Public members, as in the publicized game assembly that mods build against.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class StringExtensionMethods
{
	/// <summary>A hash of the text that is the same on every run and machine.</summary>
	public static int GetStableHashCode(this string str)
	{
		unchecked
		{
			int hash = (int)2166136261;
			foreach (char c in str) hash = (hash ^ c) * 16777619;
			return hash;
		}
	}
}

public static class Utils
{
	public static string GetPrefabName(GameObject gameObject) => GetPrefabName(gameObject.name);

	public static string GetPrefabName(string name)
	{
		int clone = name.IndexOf("(Clone)", StringComparison.Ordinal);
		return (clone >= 0 ? name.Substring(0, clone) : name).Trim();
	}

	public static Camera? GetMainCamera() => Camera.main;
}

/// <summary>A package of values written and read in order, as RPC arguments travel.</summary>
public sealed class ZPackage
{
	private readonly List<object?> m_values = new();
	private int m_read;

	public void Write(object? value) => m_values.Add(value);

	public string ReadString() => (string)m_values[m_read++]!;
	public int ReadInt() => (int)m_values[m_read++]!;
	public bool ReadBool() => (bool)m_values[m_read++]!;
	internal object? ReadObject() => m_values[m_read++];
}

public interface ISocket
{
	string GetHostName();
	bool IsConnected();
}

/// <summary>One end of an in-process connection: what is sent arrives at the other end.</summary>
public sealed class ZLoopbackSocket : ISocket
{
	private readonly string m_hostName;
	internal bool m_connected = true;

	public ZLoopbackSocket(string hostName) => m_hostName = hostName;

	public string GetHostName() => m_hostName;
	public bool IsConnected() => m_connected;
}

public sealed class ZRpc
{
	private readonly Dictionary<int, Action<ZRpc, ZPackage>> m_functions = new();
	internal ZRpc? m_other;
	public readonly ISocket m_socket;

	public ZRpc(ISocket socket) => m_socket = socket;

	public void Register<T>(string name, Action<ZRpc, T> f) => m_functions[name.GetStableHashCode()] = (rpc, pkg) => f(rpc, (T)pkg.ReadObject()!);

	/// <summary>Sends to the other end, which runs the method registered under that name.</summary>
	public void Invoke(string method, params object?[] parameters)
	{
		if (m_other == null || !m_socket.IsConnected()) return;
		var pkg = new ZPackage();
		foreach (var p in parameters) pkg.Write(p);
		if (m_other.m_functions.TryGetValue(method.GetStableHashCode(), out var f)) f(m_other, pkg);
	}
}

public sealed class ZNetPeer
{
	public readonly ZRpc m_rpc;
	public readonly ISocket m_socket;
	public long m_uid;
	public bool m_server;

	public ZNetPeer(ISocket socket, bool server)
	{
		m_socket = socket;
		m_rpc = new ZRpc(socket);
		m_server = server;
	}
}

public class ZNet : MonoBehaviour
{
	public static ZNet? instance;
	private static long s_nextUid = 1;

	public bool m_isServer;
	public bool m_dedicated;
	public List<string> m_adminList = new();
	public List<ZNetPeer> m_peers = new();
	public long m_uid = s_nextUid++;
	public string m_hostName = "0";

	/// <summary>Set on a client by the server when it joins: whether this client is on the server's admin list.</summary>
	public bool m_localIsAdmin;

	public virtual void Awake() => instance = this;

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public bool IsServer() => m_isServer;
	public long GetUID() => m_uid;

	public bool LocalPlayerIsAdminOrHost() => m_isServer && !m_dedicated || m_localIsAdmin;

	public bool ListContainsId(List<string> list, string id) => list.Contains(id);

	public ZNetPeer? GetPeer(long uid) => m_peers.FirstOrDefault(p => p.m_uid == uid);

	public ZNetPeer? GetServerPeer() => m_peers.FirstOrDefault(p => p.m_server);

	public List<ZNetPeer> GetPeers() => m_peers.ToList();

	/// <summary>
	/// Joins a client ZNet to a server ZNet with a loopback pair of peers: each side gets a peer for
	/// the other (the client's carries the client's host name), the server's side first, and the
	/// server tells the client whether it is on the admin list.
	/// </summary>
	public static void Connect(ZNet server, ZNet client)
	{
		var toClient = new ZNetPeer(new ZLoopbackSocket(client.m_hostName), false) { m_uid = client.m_uid };
		var toServer = new ZNetPeer(new ZLoopbackSocket(server.m_hostName), true) { m_uid = server.m_uid };
		toClient.m_rpc.m_other = toServer.m_rpc;
		toServer.m_rpc.m_other = toClient.m_rpc;
		client.m_localIsAdmin = server.m_adminList.Contains(client.m_hostName);
		server.OnNewConnection(toClient);
		client.OnNewConnection(toServer);
	}

	/// <summary>A new peer, on either side: it joins this session's peers.</summary>
	public void OnNewConnection(ZNetPeer peer) => m_peers.Add(peer);

	/// <summary>Ends the session: every connection left is closed.</summary>
	public void Shutdown()
	{
		m_localIsAdmin = false;
		foreach (var peer in GetPeers()) Disconnect(peer);
	}

	/// <summary>Ends the connection of a peer, on both sides.</summary>
	public void Disconnect(ZNetPeer peer)
	{
		RemovePeer(peer);
		foreach (var znet in FindObjectsOfType<ZNet>())
		foreach (var other in znet.m_peers.Where(p => p.m_rpc == peer.m_rpc.m_other).ToList())
		{
			znet.RemovePeer(other);
			if (other.m_server) znet.Shutdown();
		}

		if (peer.m_server) Shutdown();
	}

	private void RemovePeer(ZNetPeer peer)
	{
		((ZLoopbackSocket)peer.m_socket).m_connected = false;
		m_peers.Remove(peer);
	}
}

public sealed class ZDO
{
	public long m_owner;
	public bool IsOwner() => ZNet.instance == null || m_owner == 0 || m_owner == ZNet.instance.GetUID();
}

public class ZNetView : MonoBehaviour
{
	private readonly Dictionary<int, Action<long, object?[]>> m_functions = new();
	public ZDO? m_zdo;

	public void Awake() => m_zdo = new ZDO { m_owner = ZNet.instance != null ? ZNet.instance.GetUID() : 0 };

	public ZDO? GetZDO() => m_zdo;
	public bool IsValid() => m_zdo != null;
	public bool IsOwner() => m_zdo != null && m_zdo.IsOwner();

	public void Register<T>(string name, Action<long, T> f) => m_functions[name.GetStableHashCode()] = (s, a) => f(s, (T)a[0]!);

	/// <summary>Runs the RPC at the object's owner; in one process the owner is here.</summary>
	public void InvokeRPC(string method, params object?[] parameters)
	{
		if (m_zdo == null) return;
		long sender = ZNet.instance != null ? ZNet.instance.GetUID() : 0;
		if (m_functions.TryGetValue(method.GetStableHashCode(), out var f)) f(sender, parameters);
	}
}

public class ZNetScene : MonoBehaviour
{
	public static ZNetScene? instance;
	public List<GameObject> m_prefabs = new();
	public Dictionary<int, GameObject> m_namedPrefabs = new();

	public void Awake()
	{
		instance = this;
		foreach (var prefab in m_prefabs)
			if (prefab) m_namedPrefabs[prefab.name.GetStableHashCode()] = prefab;
	}

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public GameObject? GetPrefab(string name) => GetPrefab(name.GetStableHashCode());

	public GameObject? GetPrefab(int hash) => m_namedPrefabs.TryGetValue(hash, out var prefab) ? prefab : null;
}
