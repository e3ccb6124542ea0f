using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Configuration;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools;
using YamlDotNet.Serialization;

namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// A tool as an agent offers it to the model: the tool registered under Name, the description and
/// argument descriptions the agent gives it, whether its result always goes back to the model, and
/// whether its schema is strict. Read from the agent's YAML.
/// </summary>
internal sealed class AgentTool
{
    private ITool? tool;
    private string? description;

    public string Name { get; set; }

    /// <summary>
    /// When the agent gives none, the tool's own description (its class's Description attribute).
    /// </summary>
    public string? Description
    {
        get => description ?? Tool?.GetType().GetCustomAttribute<DescriptionAttribute>()?.Description;
        set => description = value;
    }

    public bool SendReturnValue { get; set; }

    public bool IsSchemaStrict { get; set; }

    /// <summary>
    /// Argument descriptions that replace the argument types' own, by property name.
    /// </summary>
    public Dictionary<string, string>? PropertyDescriptions { get; set; }

    /// <summary>
    /// The tool registered under Name; null when no tool has that name.
    /// </summary>
    [YamlIgnore]
    public ITool? Tool => tool ??= ContainerFactoryBase.Container.ResolveOptionalNamed<ITool>(Name);

    [YamlIgnore]
    public string? TaskTypeOverride => Tool?.TaskTypeOverride;

    [YamlIgnore]
    public ResponseType ResponseType => Tool?.ResponseType ?? default;

    /// <summary>
    /// The tool reports its analytics under the agent's task type and resource type.
    /// </summary>
    public void Initialize(string? taskType, string? taskResourceType)
    {
        if (Tool is { } agentTool)
        {
            agentTool.TaskType = taskType;
            agentTool.TaskResourceType = taskResourceType;
        }
    }

    /// <summary>
    /// The JSON schema of the tool's arguments.
    /// </summary>
    public Task<string> GetSchemaAsync()
    {
        return ContainerFactoryBase.Container.Resolve<ISchemaGenerator>()
            .GenerateSchemaAsync(Tool!.ArgType, PropertyDescriptions ?? new Dictionary<string, string>(), isSchemaStrict: IsSchemaStrict);
    }

    public override string ToString() => Name;
}
