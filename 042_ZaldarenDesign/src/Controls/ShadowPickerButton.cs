using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Controls;

/// <summary>
/// A Metro button that opens the shadow preset gallery under itself, for the shapes of the
/// formatter context it is given, and raises the picked preset through <see cref="ShadowSelected"/>.
/// </summary>
[ToolboxItem(false)]
public class ShadowPickerButton : MetroButton
{
    private IFormatterContext formatterContext;
    private ShadowRibbonPopup popup;

    public ShadowPickerButton()
    {
        ShowDropArrow = true;
    }

    /// <summary>Raised when a preset is picked in the gallery.</summary>
    public event ShadowEventHandler ShadowSelected;

    /// <summary>The formatter context whose shapes the gallery marks and previews.</summary>
    public void SetFormatterContext(IFormatterContext newFormatterContext)
    {
        formatterContext = newFormatterContext;
        popup?.SetFormatterContext(newFormatterContext);
    }

    /// <summary>Opens the gallery below the button (above it when there is no room below).</summary>
    public void ShowPopup()
    {
        if (formatterContext == null)
        {
            return;
        }

        if (popup == null)
        {
            popup = new ShadowRibbonPopup(formatterContext);
            popup.ShadowSelected += (sender, e) => ShadowSelected?.Invoke(this, e);
        }

        var position = new Point(0, Height);
        if (PointToScreen(position).Y + popup.Bounds.Height > Screen.GetWorkingArea(this).Bottom)
        {
            position.Offset(0, -(popup.Bounds.Height + Height));
        }

        popup.ShowStandalone(this, position, false);
    }

    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);
        ShowPopup();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            popup?.Dispose();
            popup = null;
        }

        base.Dispose(disposing);
    }
}
