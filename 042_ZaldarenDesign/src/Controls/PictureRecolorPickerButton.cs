using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Controls;

/// <summary>
/// A Metro button that opens the picture recolor gallery under itself and applies the picked
/// recolor, or colour variation, to the pictures it is given, as one undo step.
/// </summary>
[ToolboxItem(false)]
public class PictureRecolorPickerButton : MetroButton
{
    private PictureRecolorRibbonPopup popup;

    public PictureRecolorPickerButton()
    {
        ShowDropArrow = true;
    }

    /// <summary>The pictures a picked recolor is applied to.</summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IList<IPictureFormat> Pictures { get; set; }

    /// <summary>Opens the gallery below the button (above it when there is no room below).</summary>
    public void ShowPopup()
    {
        if (popup == null)
        {
            popup = new PictureRecolorRibbonPopup();
            popup.PictureRecolorSelected += Popup_PictureRecolorSelected;
            if (popup.Variations != null)
            {
                popup.Variations.ColorPicked += Variations_ColorPicked;
            }
        }

        var position = new Point(0, Height);
        if (PointToScreen(position).Y + popup.Bounds.Height > Screen.GetWorkingArea(this).Bottom)
        {
            position.Offset(0, -(popup.Bounds.Height + Height));
        }

        popup.ShowStandalone(this, position, false);
    }

    private void Popup_PictureRecolorSelected(object sender, PictureRecolorEventArgs e)
    {
        if (Pictures == null)
        {
            return;
        }

        using (new WaitCursor())
        {
            FormatterContext.SetPictureRecolor(Pictures, e.Recolor);
        }
    }

    private void Variations_ColorPicked(object sender, ThemeColorContextEventArgs e)
    {
        var undoManager = ProjectFile.Current?.UndoManager;
        if (Pictures == null || undoManager == null)
        {
            return;
        }

        using (new WaitCursor())
        using (var history = undoManager.BeginUndoGrouping(Properties.Resources.RecolorPicture))
        {
            foreach (var picture in Pictures)
            {
                history.Add(picture);
                picture.RecolorVariation = e.Color;
            }
        }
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
