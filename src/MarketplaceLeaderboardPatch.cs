/*
 * Everything is reached through reflection against Marketplace types looked up by name. The two
 * patches are applied by hand in TryPatch, and only after both methods and the synced field are
 * found. Every hook checks the config entry and that this instance is the server. Every reflective
 * step catches exceptions and falls back to leaving Marketplace's behaviour as is. A peer counts
 * as admin when ZNet's admin list contains its host id. That id comes from the peer's socket for
 * incoming submissions, or from the part of a leaderboard key before the first underscore.
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace Vikings_Extras
{
    /// <summary>
    /// Keeps admin accounts off the Marketplace leaderboard.
    /// On the server, leaderboard submissions from admin peers are dropped, and after each
    /// SendToPlayers any synced entry whose key starts with an admin host id is removed and
    /// the synced value is updated.
    /// </summary>
    internal static class MarketplaceLeaderboardPatch
    {
        /// <summary>
        /// Full type names resolved with AccessTools.TypeByName. If either is not found,
        /// ResolveMarketplaceRefs returns false and nothing is patched.
        /// </summary>
        private const string TLeaderboardServerMain = "Marketplace.Modules.Leaderboard.Leaderboard_Server_Main";
        private const string TLeaderboardDataTypes = "Marketplace.Modules.Leaderboard.Leaderboard_DataTypes";

        /// <summary>
        /// Reflection handles cached with ??=, so each is resolved once it is found. One still null
        /// is looked up again on the next call.
        /// </summary>
        private static Type? _tLeaderboardServerMain;
        private static Type? _tLeaderboardDataTypes;

        private static MethodInfo? _miSendToPlayers;
        private static MethodInfo? _miRpcReceiveLeaderboardEvent;
        private static FieldInfo? _fiSyncedClientLeaderboard;
        private static PropertyInfo? _piSyncedValueValue;
        private static MethodInfo? _miSyncedValueUpdate;

        /// <summary>
        /// Set only after both Patch calls succeed, so a successful TryPatch is not repeated.
        /// </summary>
        private static bool _patched;

        internal static void TryPatch(Harmony harmony)
        {
            if (_patched)
                return;

            if (harmony == null)
                return;

            // Requires SendToPlayers, RPC_ReceiveLeaderboardEvent and SyncedClientLeaderboard. If
            // any is missing, no patch is applied.
            if (!ResolveMarketplaceRefs())
                return;

            try
            {
                // The prefix can veto an incoming submission. The postfix strips admin entries
                // after each SendToPlayers, so admins are handled both on input and on sync.
                harmony.Patch(
                    original: _miRpcReceiveLeaderboardEvent!,
                    prefix: new HarmonyMethod(typeof(MarketplaceLeaderboardPatch), nameof(RPC_ReceiveLeaderboardEvent_Prefix)));

                harmony.Patch(
                    original: _miSendToPlayers!,
                    postfix: new HarmonyMethod(typeof(MarketplaceLeaderboardPatch), nameof(SendToPlayers_Postfix)));

                _patched = true;
            }
            catch (Exception e)
            {
                Log($"Failed to patch Marketplace leaderboard: {e}");
            }
        }

        private static bool ResolveMarketplaceRefs()
        {
            try
            {
                _tLeaderboardServerMain ??= AccessTools.TypeByName(TLeaderboardServerMain);
                _tLeaderboardDataTypes ??= AccessTools.TypeByName(TLeaderboardDataTypes);

                if (_tLeaderboardServerMain is null || _tLeaderboardDataTypes is null)
                    return false;

                // Explicit parameter lists select the parameterless SendToPlayers and the (long,
                // int, ZPackage) RPC overload. The prefix's parameters mirror that signature.
                _miSendToPlayers ??= AccessTools.Method(_tLeaderboardServerMain, "SendToPlayers", Array.Empty<Type>());
                _miRpcReceiveLeaderboardEvent ??= AccessTools.Method(
                    _tLeaderboardServerMain,
                    "RPC_ReceiveLeaderboardEvent",
                    new[] { typeof(long), typeof(int), typeof(ZPackage) });

                _fiSyncedClientLeaderboard ??= AccessTools.Field(_tLeaderboardDataTypes, "SyncedClientLeaderboard");

                // Each missing member is logged separately before the combined result is returned.
                if (_miSendToPlayers is null)
                    Log("Marketplace leaderboard SendToPlayers() not found.");
                if (_miRpcReceiveLeaderboardEvent is null)
                    Log("Marketplace leaderboard RPC_ReceiveLeaderboardEvent(long,int,ZPackage) not found.");
                if (_fiSyncedClientLeaderboard is null)
                    Log("Marketplace leaderboard SyncedClientLeaderboard not found.");

                return _miSendToPlayers is not null && _miRpcReceiveLeaderboardEvent is not null && _fiSyncedClientLeaderboard is not null;
            }
            catch (Exception e)
            {
                Log($"Failed to resolve Marketplace leaderboard refs: {e}");
                return false;
            }
        }

        /// <summary>
        /// Read on every call, so a config change takes effect without re-patching. A null config
        /// entry counts as disabled.
        /// </summary>
        private static bool Enabled()
        {
            try
            {
                return Vikings_ExtrasPlugin.CE_ExcludeAdminsFromMarketplaceLeaderboard is not null &&
                       Vikings_ExtrasPlugin.CE_ExcludeAdminsFromMarketplaceLeaderboard.Value;
            }
            catch (Exception e)
            {
                VELog.ExceptionOnce("Marketplace.Enabled", e);
                return false;
            }
        }

        private static void Log(string message) => VELog.Warning("[MarketplaceLeaderboard] " + message);

        private static bool IsAdminHostId(string hostId)
        {
            // A blank id, a missing ZNet or a missing admin list all mean "not admin", so the
            // leaderboard is left unfiltered in those cases.
            if (string.IsNullOrWhiteSpace(hostId))
                return false;

            try
            {
                ZNet? znet = ZNet.instance;
                if (znet == null || znet.m_adminList is null)
                    return false;

                return znet.ListContainsId(znet.m_adminList, hostId);
            }
            catch (Exception e)
            {
                VELog.ExceptionOnce("Marketplace.IsAdminHostId", e);
                return false;
            }
        }

        private static bool IsExcludedPeer(ZNetPeer? peer)
        {
            if (!Enabled())
                return false;

            if (peer is null)
                return false;

            try
            {
                string? hostId = peer.m_socket?.GetHostName();
                if (string.IsNullOrWhiteSpace(hostId))
                    return false;

                // A host id of "0" is never treated as admin.
                if (hostId == "0")
                    return false;

                return IsAdminHostId(hostId!);
            }
            catch (Exception e)
            {
                VELog.ExceptionOnce("Marketplace.IsExcludedPeer", e);
                return false;
            }
        }

        private static bool IsExcludedLeaderboardKey(string? key)
        {
            if (!Enabled())
                return false;

            if (string.IsNullOrWhiteSpace(key))
                return false;

            try
            {
                // The host id is the text before the first underscore. Example: key "123_Gold"
                // gives "123". Keys with no underscore (idx -1) or starting with one (idx 0) are
                // never excluded.
                int idx = key!.IndexOf('_');
                if (idx <= 0)
                    return false;

                string hostId = key.Substring(0, idx);
                if (string.IsNullOrWhiteSpace(hostId))
                    return false;

                if (hostId == "0")
                    return false;

                return IsAdminHostId(hostId);
            }
            catch (Exception e)
            {
                VELog.ExceptionOnce("Marketplace.IsExcludedLeaderboardKey", e);
                return false;
            }
        }

        /// <summary>
        /// The static field holds an object whose Value property is read as a non-generic
        /// IDictionary. The PropertyInfo is cached from the first runtime type seen. Anything that
        /// is not an IDictionary yields null, and the postfix then does nothing.
        /// </summary>
        private static IDictionary? GetSyncedLeaderboardDictionary()
        {
            try
            {
                if (_fiSyncedClientLeaderboard is null)
                    return null;

                object? syncValue = _fiSyncedClientLeaderboard.GetValue(null);
                if (syncValue is null)
                    return null;

                Type t = syncValue.GetType();
                _piSyncedValueValue ??= AccessTools.Property(t, "Value");
                if (_piSyncedValueValue is null)
                    return null;

                object? dictObj = _piSyncedValueValue.GetValue(syncValue);
                return dictObj as IDictionary;
            }
            catch (Exception e)
            {
                VELog.ExceptionOnce("Marketplace.GetSyncedLeaderboardDictionary", e);
                return null;
            }
        }

        /// <summary>
        /// After entries are removed from the dictionary, the parameterless Update on the same
        /// synced object is invoked. The change goes through that object's own method.
        /// </summary>
        private static void UpdateSyncedLeaderboard()
        {
            try
            {
                if (_fiSyncedClientLeaderboard is null)
                    return;

                object? syncValue = _fiSyncedClientLeaderboard.GetValue(null);
                if (syncValue is null)
                    return;

                Type t = syncValue.GetType();
                _miSyncedValueUpdate ??= AccessTools.Method(t, "Update", Array.Empty<Type>());
                _miSyncedValueUpdate?.Invoke(syncValue, null);
            }
            catch (Exception e)
            {
                VELog.ExceptionOnce("Marketplace.UpdateSyncedLeaderboard", e);
            }
        }

        /// <summary>
        /// Returning false skips Marketplace's handler, dropping the submission, while true lets it
        /// run. Clients, unknown senders, errors and a disabled setting all return true.
        /// </summary>
        private static bool RPC_ReceiveLeaderboardEvent_Prefix(long sender, int type, ZPackage pkg)
        {
            try
            {
                if (!Enabled())
                    return true;

                if (ZNet.instance == null || !ZNet.instance.IsServer())
                    return true;

                ZNetPeer peer = ZNet.instance.GetPeer(sender);
                if (peer is null)
                    return true;

                return !IsExcludedPeer(peer);
            }
            catch (Exception e)
            {
                VELog.ExceptionOnce("Marketplace.RPC_ReceiveLeaderboardEvent_Prefix", e);
                return true;
            }
        }

        private static void SendToPlayers_Postfix()
        {
            try
            {
                if (!Enabled())
                    return;

                if (ZNet.instance == null || !ZNet.instance.IsServer())
                    return;

                IDictionary? dict = GetSyncedLeaderboardDictionary();
                if (dict is null || dict.Count == 0)
                    return;

                // Keys are collected first and removed afterwards, because changing an IDictionary
                // while enumerating it invalidates the enumerator.
                List<object> toRemove = new List<object>();
                foreach (DictionaryEntry de in dict)
                {
                    string? key = de.Key as string;
                    if (!IsExcludedLeaderboardKey(key))
                        continue;

                    toRemove.Add(de.Key);
                }

                // Update is invoked only when something was actually removed.
                if (toRemove.Count == 0)
                    return;

                for (int i = 0; i < toRemove.Count; i++)
                    dict.Remove(toRemove[i]);

                UpdateSyncedLeaderboard();
            }
            catch (Exception e)
            {
                VELog.ExceptionOnce("Marketplace.SendToPlayers_Postfix", e);
            }
        }
    }
}
