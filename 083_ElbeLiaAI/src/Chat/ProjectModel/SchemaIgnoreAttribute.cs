using System;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Marks a property that the tool schema leaves out (<see cref="Tools.SchemaGenerator"/> removes it from "properties").
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
internal sealed class SchemaIgnoreAttribute : Attribute
{
}
