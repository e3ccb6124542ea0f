/*
 * Opens the audio settings dialog with the project's and the workspace's audio settings, then
 * stores the edited values back. The command is always visible and enabled.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using static ElbeLia.Properties.Resources;
using CommonResources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonSoundOptionsCommand : BaseCommand
{
    internal RibbonSoundOptionsCommand()
    {
    }

    public override string Text => AndOptionsDotDotDot;

    public override string ToolTipTitle => CommonResources.SoundOptionsToolTip;

    protected override void OnExecute(params object[] values)
    {
        // project specific
        var projectValue = Project.AudioSettings;
        // app wide settings.
        var appValue = Workspace.AudioSettings;
        // The project settings are written back only when the dialog call returns true. The
        // workspace value passed by ref is assigned back whatever the result.
        if (Zaldaren.Audio.Design.AudioDefaultsSettings.ShowAudioSettings(ref projectValue, ref appValue))
            Project.AudioSettings = projectValue;

        Workspace.AudioSettings = appValue;
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
    }
}
