namespace ElbeLia.Commands.FormViewCommands {
        
    /// <summary>
    /// Combo box - Form View - Feedback
    /// </summary>
    internal class RibbonFormViewFeedbackTypeQuestionBankCommand : RibbonFormViewFeedbackTypeCommand {
    }
}
