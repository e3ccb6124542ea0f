/*
 * Quiz generation tool arguments: the shared generation fields plus a quiz type that JSON input
 * must include.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
internal sealed class GenerateQuizToolArgs : ContentGenerationArgsBase
{
    [JsonRequired]
    [Description("The type of quiz to include.")]
    public QuizContentType QuizType { get; set; }
}
