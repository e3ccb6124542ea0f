namespace ElbeLia.Commands.FormViewCommands {
    
    /// <summary>
    /// Combo box - Form View - User May Skip
    /// </summary>
    internal class RibbonFormViewUserMaySkipComboQuestionBankCommand : RibbonFormViewUserMaySkipComboCommand {
    }
}
