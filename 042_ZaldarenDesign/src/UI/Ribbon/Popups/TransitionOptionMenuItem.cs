using System;
using System.Drawing;

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// One choice of the transition options pop-up. It carries no command: choosing it raises
/// Activate, and <see cref="Refresh"/> raises <see cref="Updating"/>, whose handler sets the check
/// mark from the current transition's setting.
/// </summary>
public sealed class TransitionOptionMenuItem : Windows.Forms.Ribbon.RibbonMenuItem
{
    public TransitionOptionMenuItem(Image image, string text) : base(text)
    {
        Image = image;
    }

    /// <summary>Raised by <see cref="Refresh"/>, so the handler can update the item's state.</summary>
    public event EventHandler Updating;

    public void Refresh() => Updating?.Invoke(this, EventArgs.Empty);
}
