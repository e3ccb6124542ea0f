/*
 * Backs the sound-volume ribbon item with a popup that is created on first use. Before the popup
 * opens, it is filled with the formatter's current volume. A volume picked from it is written back
 * only when a sound is selected. Executing the command itself does nothing, and disposing the
 * command also disposes the popup.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonSoundVolumeCommand : BaseCommand, IRibbonPopupCommand
{
    private SoundVolumeRibbonPopup? popup;

    private RibbonSoundVolumeCommand()
    {
        Image = Resources.StockResources.GetSharedImage(StockImages.MediaSettingspng);
        Enabled = true;
        Visible = true;
    }

    public override string Text => Properties.Resources.SoundVolume;

    public override string? ToolTipTitle => Resources.Properties.Resources.SoundVolumeToolTip;

    protected override void OnExecute(params object?[] values)
    {
    }

    private void popup_SoundVolumeSelected(object? sender, SoundVolumeEventArgs e)
    {
        // The selection is ignored when the formatter has no sound, so no volume is set with
        // nothing selected.
        ISound? sound = FormatterContext.Sound;
        if (sound != null)
        {
            FormatterContext.SoundVolume = e.Volume;
        }
    }

    private void popup_BeforePopup(object? sender, Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        if (popup != null)
        {
            // Filling the menu just before it opens keeps the shown volume in step with the
            // current selection.
            popup.PopulateMenu(FormatterContext.SoundVolume);
        }
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
    }

    public IRibbonPopup Popup
    {
        get
        {
            // The popup and both of its handlers are created once, on the first read of Popup.
            if (popup == null)
            {
                popup = new SoundVolumeRibbonPopup();
                popup.BeforePopup += popup_BeforePopup;
                popup.SoundVolumeSelected += popup_SoundVolumeSelected;
            }
            return popup;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (popup != null)
            {
                popup.Dispose();
                // Clearing the field means a later read of Popup builds a new popup instead of
                // returning the disposed one.
                popup = null;
            }
        }
    }
}
