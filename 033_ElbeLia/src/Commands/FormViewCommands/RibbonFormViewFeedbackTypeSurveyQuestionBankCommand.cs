namespace ElbeLia.Commands.FormViewCommands {
    
    /// <summary>
    /// Combo box - Form View - Feedback
    /// </summary>
    internal class RibbonFormViewFeedbackTypeSurveyQuestionBankCommand : RibbonFormViewFeedbackTypeSurveyCommand {
    }
}
