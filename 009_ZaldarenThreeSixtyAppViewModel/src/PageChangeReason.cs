namespace Zaldaren.ThreeSixty.App.ViewModel;

public enum PageChangeReason
{
    /// <summary>
    /// Workflow or error as the cause of a page change.
    /// </summary>
    Workflow,
    Error
}
