using ElbeLia.Quiz;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Moves focus between a project's files so a question bank and the slides that draw from it can be looked at together.
/// </summary>
internal interface IQuestionBankNavigator
{
    /// <summary>Focuses the question bank's editor.</summary>
    void ShowQuestionBank(IQuestionBankScene questionBank);

    /// <summary>Focuses the scene a draw slide lives in. <see langword="false"/> when the editor is not open.</summary>
    bool ShowDrawSlide(IQuestionBankSlide drawSlide);
}
