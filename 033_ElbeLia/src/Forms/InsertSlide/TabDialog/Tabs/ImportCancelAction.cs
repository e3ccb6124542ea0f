namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs;

/// <summary>
/// Represents the action to take when the user cancels in the import panel.
/// </summary>
public enum ImportCancelAction
{
    /// <summary>
    /// Restart the wizard from its beginning
    /// </summary>
    RestartWizard,

    /// <summary>
    /// Close the entire wizard dialog
    /// </summary>
    Close,
}
