using System;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Ribbon;

/// <summary>
/// Provides data for a popup customization event.
/// </summary>
public class CustomizePopupEventArgs : EventArgs {

    private QuickAccessToolBar toolbar;
    private Popup popup;

    internal CustomizePopupEventArgs(QuickAccessToolBar toolbar, Popup popup) {
        this.toolbar = toolbar;
        this.popup = popup;
    }

    /// <summary>
    /// Gets the <see cref="QuickAccessToolBar"/> that is being customized.
    /// </summary>
    public QuickAccessToolBar ToolBar {
        get {
            return toolbar;
        }
    }

    /// <summary>
    /// Gets the <see cref="Items.Menuing.Popup"/> to customize.
    /// </summary>
    public Popup Popup {
        get {
            return popup;
        }
    }
}
