using System;
using System.Windows.Forms;

namespace Zaldaren.Ribbon;

/// <summary>
/// Provides data for an activation event.
/// </summary>
public class ActivateEventArgs : EventArgs {
    private bool keyboard;

    /// <summary>
    /// Initializes a new instance of the <c>ActivateEventArgs</c> class.
    /// </summary>
    public ActivateEventArgs(bool keyboard) {
        this.keyboard = keyboard;
    }

    /// <summary>
    /// Gets whether the activation occured via keyboard access.
    /// </summary>
    public bool Keyboard {
        get {
            return keyboard;
        }
    }
}
