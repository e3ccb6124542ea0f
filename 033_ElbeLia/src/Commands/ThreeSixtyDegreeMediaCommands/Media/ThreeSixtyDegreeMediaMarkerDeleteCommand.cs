/*
 * Deletes the selected media or button from the current marker panel of the 360-degree editor.
 * Execution checks selection kinds in a fixed order (image, then video, then audio, then
 * media-or-button) and acts on the first match only. Image, video and audio are cleared by handing
 * the editor null with no selection source. A button is removed through a separate editor call.
 * OnUpdate shows the command only inside the 360-degree editor and enables it only while the
 * editor has focus.
 */
using System.Threading.Tasks;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Windows.Forms;
using SE = ElbeLia.Properties.Resources;
using UX = Zaldaren.Design.Properties.Resources;


namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public class ThreeSixtyDegreeMediaMarkerDeleteCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    protected ThreeSixtyDegreeMediaMarkerDeleteCommand()
    {
        Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Delete);
        Shortcut = System.Windows.Forms.Shortcut.Del;
        // Backspace exists only as a Keys value, so it is cast to Shortcut to act as a second key
        // for the same command.
        ShortcutAlias = (System.Windows.Forms.Shortcut)System.Windows.Forms.Keys.Back;
        // Adds slide changes to the inherited event flags instead of replacing them.
        Events |= ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => UX.Delete;

    public override string ToolTipTitle => UX.DeleteMediaTooltipText;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Each branch returns after acting, so an image selection wins over a video or audio one
        // and at most one item goes per invocation.
        var requiredCommands = CommandConditions.Requires.IsImageSelected | CommandConditions.Requires.IsImageSelected | CommandConditions.Requires.IsImageSelected;
        if (CommandConditions.AreRequiredCommandsEnabled(requiredCommands))
        {
            await Editor!.SetMarkerPanelImageAsync(null!, MediaSelectionSource.None).ConfigureAwait(true);
            return;
        }

        requiredCommands = CommandConditions.Requires.IsVideoSelected | CommandConditions.Requires.IsVideoSelected;
        if (CommandConditions.AreRequiredCommandsEnabled(requiredCommands))
        {
            await Editor!.SetMarkerPanelVideoAsync(null!, MediaSelectionSource.None).ConfigureAwait(true);
            return;
        }

        requiredCommands = CommandConditions.Requires.IsAudioSelected;
        if (CommandConditions.AreRequiredCommandsEnabled(requiredCommands))
        {
            await Editor!.SetMarkerPanelAudioAsync(null!, MediaSelectionSource.None).ConfigureAwait(true);
            return;
        }

        requiredCommands = CommandConditions.Requires.IsMediaOrButtonSelected;
        // Reached only when no image, video or audio condition held, so this covers the remaining
        // selected button.
        if (CommandConditions.AreRequiredCommandsEnabled(requiredCommands))
        {
            await Editor!.DeleteMarkerPanelButtonAsync().ConfigureAwait(true);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = CommandConditions.IsInThreeSixtyDegreeEditor;
        // Editor focus is required, so Delete and Backspace only act while the editor holds focus.
        Enabled = Visible && CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.None) && Editor!.Focused;
    }
}
