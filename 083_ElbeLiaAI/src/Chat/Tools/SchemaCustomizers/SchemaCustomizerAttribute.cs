using System;
namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;

/// <summary>
/// Declares a custom JSON schema customizer to apply when generating tool input schemas.
/// </summary>
/// <param name="customizerType">Described customizer type implementing <see cref="IToolArgsSchemaCustomizer"/>.</param>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property)]
internal class SchemaCustomizerAttribute(Type customizerType) : Attribute
{
    /// <summary>
    /// Gets customizer responsible for schema transformations.
    /// </summary>
    public Type CustomizerType { get; } = customizerType;
}
