/*
 * Quiz-generation arguments, plus a required choice between a quiz on new slides and one from a
 * question bank.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class GenerateQuizArgs : ContentGenerationArgsBase
{
    [Description("The type of quiz to include.")]
    [JsonRequired]
    public QuizContentType QuizType { get; set; }
}

internal enum QuizContentType
{
    NewSlides,
    QuestionBank
}
