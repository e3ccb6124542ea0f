/*
 * Sound options chunk that opens the audio settings dialog with the project's audio settings and
 * the workspace defaults.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkSoundOptionsCommand : RibbonChunkCommand
{
    internal RibbonChunkSoundOptionsCommand()
    {
        QuickAccessKey = "J";
    }
    public override string Text => Resources.SoundOptions;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.SoundOptionsToolTip;

    protected override void OnExecute(params object[] values)
    {
        
        var settings = BaseCommand.Project.AudioSettings;
        var defaultSettings = Workspace.AudioSettings;
        // Both settings are passed by reference. The project copy is stored only when the dialog
        // returns true, but the workspace defaults are written back either way.
        if(Zaldaren.Audio.Design.AudioDefaultsSettings.ShowAudioSettings(ref settings, ref defaultSettings))
        {
            BaseCommand.Project.AudioSettings = settings;
        }
        Workspace.AudioSettings = defaultSettings;
    }
}
