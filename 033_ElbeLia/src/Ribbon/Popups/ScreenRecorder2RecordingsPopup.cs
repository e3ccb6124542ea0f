/*
 * Popup listing screen recording tiles from ScreenRecorder2RecordingsContext in a 250 by 400
 * viewport, with a menu of two commands added after the base setup.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Design;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Ribbon.Popups;

internal sealed class ScreenRecorder2RecordingsPopup : Zaldaren.Design.UI.Ribbon.Popups.RibbonPopup<ScreenRecorder2GalleryButton, ScreenRecorder2RecordingData, ScreenRecorder2RecordingsContext>
{
    public override void SetViewPortSize()
    {
        Gallery.ViewportSize = new System.Drawing.Size(250, 400);
    }

    protected override void InitializeComponent()
    {
        base.InitializeComponent();

        var menu = new RibbonMenu();
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("StartScreenRecorder2Popup"), "Recording", false));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("DeleteUnusedScreenRecorder2RecordingsPopup"), "Recording", false));

        Items.Add(menu);
    }
}
