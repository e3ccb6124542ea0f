/*
 * Loads a WorkflowAgent from a YAML file embedded in the assembly and caches one result per
 * resource name for the life of the process. YAML keys must match the property names exactly, and
 * unknown keys are skipped.
 */
using System.IO;
using System.Collections.Concurrent;
using System.Reflection;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace ElbeLia.AI.Chat.Workflows;

internal class WorkflowAgent
{
    private static readonly ConcurrentDictionary<string, WorkflowAgent> AgentCache = new();
    public string Name { get; init; }
    public ChatOptions Options { get; init; }
    public string Instructions { get; init; }

    public static WorkflowAgent? LoadFromYaml(string resourceName)
    {
        // A missing resource stores null, so later calls with that name return null without
        // searching again.
        return AgentCache.GetOrAdd(resourceName, static name =>
        {
            var assembly = Assembly.GetExecutingAssembly();
            using var stream = assembly.GetManifestResourceStream(name);
            if (stream is null)
            {
                return null;
            }

            using var reader = new StreamReader(stream);
            var yaml = reader.ReadToEnd();
            var deserializer = new DeserializerBuilder()
                .WithNamingConvention(NullNamingConvention.Instance)
                .IgnoreUnmatchedProperties()
                .Build();

            return deserializer.Deserialize<WorkflowAgent>(yaml);
        });
    }
}
