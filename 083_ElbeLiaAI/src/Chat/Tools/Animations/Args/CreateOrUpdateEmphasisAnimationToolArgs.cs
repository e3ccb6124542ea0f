using System.ComponentModel;
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
/// Represents arguments for adding or updating an emphasis animation tool.
/// </summary>
[SchemaCustomizer(typeof(TriggerUpdateModelSchemaCustomizer))]
sealed class CreateOrUpdateEmphasisAnimationToolArgs
{
    /// <summary>
    /// The emphasis animations to create/update
    /// </summary>
    [Description("The emphasis animations to create/update")]
    public EmphasisAnimationArgs[]? Animations { get; set; }
}
