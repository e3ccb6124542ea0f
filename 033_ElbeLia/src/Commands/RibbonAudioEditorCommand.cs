using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;

namespace ElbeLia.Commands;

/// <summary>
/// Opens the audio editor for the sound returned by GetSound, together with its time-layer context.
/// It does nothing when no sound is found.
/// </summary>
public class RibbonAudioEditorCommand : RibbonAudioEditorBaseCommand
{
    protected override void OnExecute(params object[] values)
    {
        ISound? sound = GetSound();
        if (sound is null)
        {
            return;
        }

        ISoundTimeLayerContext soundContext = sound.SoundTimeLayerContext;
        EditAudio(sound, soundContext);
    }
}
