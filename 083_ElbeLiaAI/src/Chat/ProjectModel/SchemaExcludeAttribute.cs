using System;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Marks a project model type that is not described to the model in tool schemas.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
internal sealed class SchemaExcludeAttribute : Attribute
{
}
