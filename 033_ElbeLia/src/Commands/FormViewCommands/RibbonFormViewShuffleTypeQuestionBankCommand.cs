namespace ElbeLia.Commands.FormViewCommands {
    
    /// <summary>
    /// Combo box - Form View - Shuffle
    /// </summary>
    internal class RibbonFormViewShuffleTypeQuestionBankCommand : RibbonFormViewShuffleTypeCommand {
    }
}
