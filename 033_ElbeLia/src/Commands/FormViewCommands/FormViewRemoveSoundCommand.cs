/*
 * Removes the sound attached to the current question's interaction and refreshes the other sound
 * commands. The command is visible only while such a sound exists.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;
using System.Diagnostics.CodeAnalysis;

internal sealed class FormViewRemoveSoundCommand : BaseCommand
{
    public override string Text => Resources.AndRemoveSound;

    public override string ToolTipTitle => Resources.RemoveSoundToolTip;

    public FormViewRemoveSoundCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Delete2_Alt2_16);
        Events = ProjectEvent.CurrentProjectChanged |
                  ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnUpdate()
    {
        Visible = RibbonFormViewSoundCommand.HasSound;
        Enabled = true;
    }

    protected override void OnExecute(params object?[]? values)
    {
        var interaction = RibbonTabQuestionCommand.GetInteraction();
        var sound = interaction?.Shapes.GetShape(interaction.SoundGuid);

        // A found shape is stopped first when it is an ISound. It is then removed from its own
        // shape collection.
        if (sound is not null)
        {
            (sound as ISound)?.Stop();

            // Wrapping the removal in an undo group makes it one undo step labelled RemoveSound.
            using (UndoManager.BeginUndoGrouping(Resources.RemoveSound))
            {
                sound.Shapes.Remove(sound);
            }
        }

        // Runs even when no sound was found, so the sound commands refresh in either case.
        RibbonFormViewSoundCommand.DoUpdate();
    }
}
