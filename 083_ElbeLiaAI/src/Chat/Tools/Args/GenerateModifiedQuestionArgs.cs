/*
 * Question-generation arguments, plus a required flag saying whether the result replaces the
 * modified question.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class GenerateModifiedQuestionArgs : GenerateQuestionArgs
{
    [Description("True if replacing the modified question")]
    [JsonRequired]
    public bool Replace { get; set; }
}
