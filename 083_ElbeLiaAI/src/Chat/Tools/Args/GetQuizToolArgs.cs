/*
 * Lists the question slides to inspect. The key must appear in the JSON, and the empty-array
 * initializer only covers instances built in code.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class GetQuizToolArgs
{
    [JsonRequired]
    [Description("Question slide ids to inspect. Use the question slide ids from context, question bank results, or prior quiz tool results.")]
    public string[] QuestionSlideIds { get; set; } = [];
}
