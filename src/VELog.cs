using System;
using System.Collections.Generic;
using BepInEx.Logging;

namespace Vikings_Extras;

// Mod-specific logging and exception reporting.
internal static class VELog
{
    private static readonly ManualLogSource Source = Logger.CreateLogSource("Vikings_Extras");
    /// <summary>
    /// Contexts are never removed, so each context is logged at most once for the whole session,
    /// even if the exception differs.
    /// </summary>
    private static readonly HashSet<string> ReportedContexts = new();

    internal static void Info(string message) => Source.LogInfo(message);
    internal static void Warning(string message) => Source.LogWarning(message);

    // Report an exception once per context to avoid log spam.
    internal static void ExceptionOnce(string context, Exception ex)
    {
        // HashSet.Add returns false for a context that was already seen, so that exception is
        // silently dropped.
        if (ReportedContexts.Add(context))
            Source.LogWarning($"[{context}] {ex}");
    }
}
