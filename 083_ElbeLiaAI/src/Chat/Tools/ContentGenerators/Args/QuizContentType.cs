using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

/// <summary>
/// Specifies how quiz content should be generated - as new slides or for the Question Manager.
/// </summary>
internal enum QuizContentType {
    /// <summary>
    /// Insert new quiz slides directly into the project.
    /// </summary>
    NewSlides,

    /// <summary>
    /// Add questions to the Storyline Question Manager for reuse across slides.
    /// </summary>
    QuestionBank
}
