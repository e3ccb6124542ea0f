using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

/// <summary>
/// IsSingleQuestion lacks JsonRequired, so an omitted value reads as false. Only ContentType has to
/// be supplied.
/// </summary>
internal sealed class ContentTypeToolArgs
{
    /// <summary>The type of content being generated.</summary>
    [JsonRequired, Description("The type of content being generated.")]
    public ContentGenerationType ContentType { get; set; }

    /// <summary>For quizzes only: true when the request is for exactly one question, so the user is asked how to deliver the question instead of the quiz.</summary>
    [Description("For quizzes only: true when the request is for exactly one question, so the user is asked how to deliver the question instead of the quiz.")]
    public bool IsSingleQuestion { get; set; }
}
