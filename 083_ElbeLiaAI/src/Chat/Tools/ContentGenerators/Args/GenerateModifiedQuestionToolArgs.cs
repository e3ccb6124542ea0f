/*
 * Question arguments that add a required Replace flag to the inherited directions, slide ids and
 * iteration guid.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

internal sealed class GenerateModifiedQuestionToolArgs : GenerateQuestionToolArgs
{
    /// <summary>True if replacing the modified question</summary>
    [JsonRequired, Description("True if replacing the modified question")]
    public bool Replace { get; set; }
}
