/*
 * Previews the sound attached to the current question as a single play/stop button. Sound resolves
 * the interaction's sound shape, and RibbonFormViewSoundCommand.HasSound decides visibility. Both
 * the image and Text follow the sound's IsPlaying state, so the button looks and reads as stop
 * while playback runs.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

internal sealed class FormViewPlaySoundCommand : SoundPreviewCommand, IMessageFilter
{
    public override string ToolTipTitle => Resources.PlaySoundToolTip;

    protected override ISound? Sound
    {
        get
        {
            var interaction = RibbonTabQuestionCommand.GetInteraction();
            // If there is no interaction, no shape has that Guid, or the shape is not an ISound,
            // the sound the base command would preview is used.
            return (interaction?.Shapes.GetShape(interaction.SoundGuid) as ISound) ?? base.Sound;
        }
    }

    /// <summary>
    /// Recomputes Sound on every read instead of caching it.
    /// </summary>
    protected override bool HasMedia => Sound is not null;

    public FormViewPlaySoundCommand()
    {
        ShowF1 = true;
        Image = StockResources.GetSharedImage(StockImages.DataSpeaker_SpeakerOnly_24);
        // These events replace the inherited ones rather than adding to them.
        Events = Zaldaren.Design.Commands.ProjectEvent.CurrentSceneChanged |
                 Zaldaren.Design.Commands.ProjectEvent.CurrentProjectChanged |
                 Zaldaren.Design.Commands.ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnUpdate()
    {
        Visible = RibbonFormViewSoundCommand.HasSound;
        Enabled = true;

        // With no resolved sound the current image is kept; otherwise the muted speaker shows
        // while the sound plays and the plain speaker shows when it is stopped.
        if (Sound is { } sound)
        {
            if (sound.IsPlaying)
            {
                Image = StockResources.GetSharedImage(StockImages.DataUnSpeaker_SpeakerOnly_24);
            }
            else
            {
                Image = StockResources.GetSharedImage(StockImages.DataSpeaker_SpeakerOnly_24);
            }
        }

        Refresh();
    }

    public override string Text
    {
        get
        {
            if (Sound?.IsPlaying ?? false)
            {
                return Resources.AndStopSound;
            }

            return Resources.AndPlaySound;
        }
    }

    // Message is not preprocessed (the filter is implemented again here, so Escape does not stop the
    // question's sound as it stops other previews)
    public new bool PreFilterMessage(ref Message m) => false;
}
