/*
 * Keeps a single copy of the triage router's fixed system prompt and reuses it while a hash of its
 * inputs is unchanged. GetStaticPrompt hashes the agency name, its triage prompt, the triage mode
 * when mode triage is on, and each eligible agent's name and description, then rebuilds only when
 * the hash differs from the stored one. Because only one entry is held, alternating between
 * agencies rebuilds on each call.
 */
using Convert = System.Convert;
using Environment = System.Environment;
using System;
using System.Linq;
using ElbeLia.AI.Chat.Agents;
using System.Security.Cryptography;
using System.Text;

namespace ElbeLia.AI.Chat;
using Agent = ElbeLia.AI.Chat.Agents.Agent;

/// <summary>
/// Caches the stable part of the fast-triage system prompt.
/// Agent candidates only change when the authored agent names or descriptions change;
/// request-specific focus/valid-candidate text is appended by FastTriage each turn.
/// </summary>
internal static class TriageSystemPromptCache
{
    private static readonly object Sync = new();
    private static string? cachedKey;
    private static string? cachedStaticPrompt;

    internal static string GetStaticPrompt(Agency agency)
    {
        if (agency is null)
        {
            return string.Empty;
        }

        // The key is rebuilt and hashed on every call, outside the lock, so agency changes are
        // seen without calling Invalidate.
        var key = BuildCacheKey(agency);
        lock (Sync)
        {
            // Key and prompt are read and written together under Sync, so no caller pairs a new
            // key with an old prompt.
            if (string.Equals(cachedKey, key, StringComparison.Ordinal) && cachedStaticPrompt is not null)
            {
                return cachedStaticPrompt;
            }

            cachedKey = key;
            cachedStaticPrompt = BuildStaticPrompt(agency);
            return cachedStaticPrompt;
        }
    }

    /// <summary>
    /// Bypasses the cache and builds a new prompt each time, leaving out any agent whose name
    /// matches case-insensitively.
    /// </summary>
    internal static string BuildStaticPromptWithout(Agency agency, Agent? excludedAgent)
    {
        return agency is null ? string.Empty : BuildStaticPrompt(agency, excludedAgent);
    }

    internal static void Invalidate()
    {
        lock (Sync)
        {
            cachedKey = null;
            cachedStaticPrompt = null;
        }
    }

    private static string BuildCacheKey(Agency agency)
    {
        var builder = new StringBuilder();
        builder.Append(agency.Name);
        // NUL separators keep adjacent fields apart, so name ab with prompt c hashes differently
        // from name a with prompt bc.
        builder.Append('\0');
        builder.Append(agency.BuildTriagePrompt());

        if (agency.IsTriageByModeEnabled)
        {
            builder.Append('\0');
            builder.Append(agency.CurrentTriageMode);
        }

        // Sorting by name makes the key independent of the order in which eligible agents are
        // returned.
        foreach (var agent in FastTriage.GetTriageEligibleAgents(agency).OrderBy(a => a.Name, StringComparer.OrdinalIgnoreCase))
        {
            builder.Append('\0');
            builder.Append(agent.Name);
            builder.Append('\0');
            builder.Append(FastTriage.GetTriageDescription(agent));
        }

        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(builder.ToString())));
    }

    private static string BuildStaticPrompt(Agency agency, Agent? excludedAgent = null)
    {
        var eligibleAgents = FastTriage.GetTriageEligibleAgents(agency)
            .Where(a => excludedAgent is null || !string.Equals(a.Name, excludedAgent.Name, StringComparison.OrdinalIgnoreCase))
            .Select(a => $"{a.Name}: {FastTriage.GetTriageDescription(a)}")
            .ToList();

        return $"""
            You are a fast triage router.
            Choose the single best agent name from the following list of agents.
            Reply with ONLY the agent name, with no extra text.

            {agency.BuildTriagePrompt()}

            ONLY RESPOND WITH THE NAME OF AN AGENT - NEVER ANYTHING MORE

            Available agents:
            {string.Join(Environment.NewLine, eligibleAgents)}
            """;
    }
}
