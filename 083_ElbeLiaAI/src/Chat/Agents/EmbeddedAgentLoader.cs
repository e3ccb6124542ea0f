/*
 * Loads agent definitions from YAML resources embedded in this assembly and caches one Agent per
 * resource name for the life of the process. Load returns the cached instance when there is one.
 * Otherwise it reads and deserializes the resource and publishes it with GetOrAdd, so concurrent
 * first loads of the same name all receive the same instance. EnsureInitialized then runs
 * Initialize once per name, and only the first caller's context provider reaches it.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using ElbeLia.AI.Chat.Context;

namespace ElbeLia.AI.Chat.Agents;

internal static class EmbeddedAgentLoader
{
    private static readonly ConcurrentDictionary<string, Agent> _agentCache = new();
    /// <summary>
    /// Used as a set: the byte value is ignored and only key presence marks a name as initialized.
    /// </summary>
    private static readonly ConcurrentDictionary<string, byte> _initializedAgents = new();
    private static readonly object _initLock = new();

    public static Agent? Load(string resourceName, IContextProvider contextProvider)
    {
        if (_agentCache.TryGetValue(resourceName, out var cachedAgent))
            return EnsureInitialized(cachedAgent, resourceName, contextProvider);

        var agent = LoadFromResource(resourceName);
        // A missing resource is not cached, so a later call for that name reads the assembly
        // again.
        if (agent == null)
            return null;

        var cached = _agentCache.GetOrAdd(resourceName, agent);
        return EnsureInitialized(cached, resourceName, contextProvider);
    }

    /// <summary>
    /// Clears both caches, so later loads re-read resources and run Initialize again.
    /// </summary>
    internal static void ResetForTests()
    {
        _agentCache.Clear();
        _initializedAgents.Clear();
    }

    private static Agent EnsureInitialized(Agent agent, string resourceName, IContextProvider contextProvider)
    {
        // The name is marked only after Initialize completes, under a lock, so Initialize runs once
        // per name even under concurrency and no caller gets the agent before it finishes.
        if (_initializedAgents.ContainsKey(resourceName))
            return agent;

        lock (_initLock)
        {
            if (!_initializedAgents.ContainsKey(resourceName))
            {
                agent.Initialize(contextProvider);
                _initializedAgents.TryAdd(resourceName, 0);
            }
        }

        return agent;
    }

    private static Agent? LoadFromResource(string resourceName)
    {
        var assembly = Assembly.GetExecutingAssembly();
        using var stream = assembly.GetManifestResourceStream(resourceName);
        if (stream == null)
        {
            // Resource not found, return null to indicate failure
            return null;
        }

        using var reader = new StreamReader(stream);
        var yaml = reader.ReadToEnd();

        var agent = AgencyYamlSerializer.DeserializeAgent(yaml);
        return agent;
    }
}
