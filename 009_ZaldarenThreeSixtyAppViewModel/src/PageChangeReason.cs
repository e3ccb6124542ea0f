namespace Zaldaren.ThreeSixty.App.ViewModel;

public enum PageChangeReason
{
    /// <summary>
    /// Workflow or error as the cause of a page change.
    /// </summary>
    Workflow,
    Error,
    /// <summary>
    /// The user asked for the change (for example signing out from the menu).
    /// </summary>
    UserInitiated
}
