namespace ElbeLia.Commands.FormViewCommands {

    /// <summary>
    /// Combo box - Form View - Results slide
    /// </summary>
    internal sealed class RibbonFormViewResultsSurveyCommand : RibbonFormViewResultsGradedCommand {
    }
}
