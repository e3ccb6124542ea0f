namespace Zaldaren.Windows.Forms;

/// <summary>
/// Result for displaying FileDialogWithButton in dialogs.
/// </summary>
public enum FileDialogWithButtonResult
{
    /// <summary>Cancelled</summary>
    /// <value>Cancelled</value>
    Cancelled,

    /// <summary>File chosen</summary>
    /// <value>File chosen</value>
    FileChosen,

    /// <summary>Button clicked</summary>
    /// <value>Button clicked</value>
    ButtonClicked
}
