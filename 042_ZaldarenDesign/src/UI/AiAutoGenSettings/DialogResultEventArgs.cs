using System;
// ReSharper disable CheckNamespace

namespace Zaldaren.Design.UI.AiAutoGenSettings;

/// <summary>
/// Event args for DialogResult events
/// </summary>
public class DialogResultEventArgs(bool dialogResultValue) : EventArgs
{
    /// <summary>
    /// The value of the dialog result
    /// </summary>
    public bool DialogResultValue { get; set; } = dialogResultValue;
}
