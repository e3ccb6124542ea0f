using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Ribbon;

/// <summary>
/// Provides data for an event raised before a popup is displayed.
/// </summary>
public class BeforePopupEventArgs : EventArgs {

    private Control control;
    private bool keyboard;
    private Point justifyPosition;
    private bool cancel;

    /// <summary>
    /// Initializes a new instance of the <see cref="BeforePopupEventArgs"/> class.
    /// </summary>
    public BeforePopupEventArgs(Control control, bool keyboard) {
        this.control = control;
        this.keyboard = keyboard;
    }

    /// <summary>
    /// The public constructor leaves JustifyPosition at Point.Empty; only internal callers supply a
    /// position.
    /// </summary>
    internal BeforePopupEventArgs(Control control, bool keyboard, Point justifyPosition)
        : this(control, keyboard) {

        this.justifyPosition = justifyPosition;
    }

    /// <summary>
    /// Gets or sets whether the popup should be displayed.
    /// </summary>
    public bool Cancel {
        get {
            return cancel;
        }
        set {
            cancel = value;
        }
    }

    /// <summary>
    /// Gets whether the popup was triggered from the keyboard.
    /// </summary>
    public bool Keyboard {
        get { return keyboard; }
    }

    /// <summary>
    /// Gets the <see cref="Control"/> that the popup is displayed from.
    /// </summary>
    public Control Control {
        get {
            return control;
        }
    }

    /// <summary>
    /// Gets or sets the position where the popup should be justified against.
    /// </summary>
    public Point JustifyPosition {
        get {
            return justifyPosition;
        }
        set {
            justifyPosition = value;
        }
    }
}
