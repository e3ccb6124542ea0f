/*
 * Holds the arguments, bound from JSON, for adding a slide that draws its questions from a
 * question bank, with a Description text guiding each parameter. The bank id and the slide name
 * must be present in the JSON, while the placement fields are optional and combine as their
 * descriptions state.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Quizzes.Args;

internal sealed class AddQuestionBankSlideToolArgs
{
    [Description("Id of the question bank to draw questions from. Use a question bank id from FetchQuestionBanksTool.")]
    [JsonRequired]
    public string QuestionBankId { get; set; }

    [Description("Name for the new slide, written in the user's language, for example \"Draw from Question Bank 1\".")]
    [JsonRequired]
    public string SlideName { get; set; }

    /// <summary>
    /// This property is not marked JsonRequired, so it may be absent and then stays null, which is
    /// the case the description ties to a new scene.
    /// </summary>
    [Description("Id of an existing slide to place the new slide directly after, or id of an existing scene to add the slide to the end of. Omit to add the slide to a new scene.")]
    public string InsertAfterId { get; set; }

    /// <summary>
    /// This is a plain bool, so when it is omitted it is false and placement defaults to after the
    /// target.
    /// </summary>
    [Description("True to place the new slide directly before the insertAfterId slide instead of after it, so it takes that slide's position. Use the first slide of a scene to add the slide at the start of that scene. Ignored when insertAfterId is a scene.")]
    public bool InsertBefore { get; set; }

    [Description("Name for the new scene, written in the user's language. Only used when insertAfterId is omitted.")]
    public string SceneName { get; set; }
}
