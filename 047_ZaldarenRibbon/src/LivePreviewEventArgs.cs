using System;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Ribbon;

/// <summary>
/// Contains information about a live preview operation.
/// </summary>
public class LivePreviewEventArgs : EventArgs {

    private WidgetBase item;
    private LivePreviewOperation operation;

    /// <summary>
    /// Operation starts at its enum default until it is set.
    /// </summary>
    internal LivePreviewEventArgs(WidgetBase item) {
        this.item = item;
    }

    /// <summary>
    /// Gets the <see cref="Items.WidgetBase"/> that is the subject of the operation.
    /// </summary>
    public WidgetBase Item {
        get {
            return item;
        }
    }

    /// <summary>
    /// Gets or sets the live preview operation.
    /// </summary>
    public LivePreviewOperation Operation {
        get {
            return operation;
        }
        set {
            operation = value;
        }
    }
}
