/*
 * Describes one referenced object; UniqueKey must match an optional minus followed by one to
 * eleven ASCII letters or digits, and Name and AdditionalInformation are marked SchemaIgnore.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ElbeLia.AI.Chat.Tools.ToolResults;

internal sealed class ChatReference
{
    [Description("The unique key for the referenced object.")]
    [RegularExpression(@"^-?[0-9A-Za-z]{1,11}$")]
    public string UniqueKey { get; init; }

    [Chat.ProjectModel.SchemaIgnore]
    public string Name { get; init; }

    [Chat.ProjectModel.SchemaIgnore]
    public string AdditionalInformation { get; init; }
}
