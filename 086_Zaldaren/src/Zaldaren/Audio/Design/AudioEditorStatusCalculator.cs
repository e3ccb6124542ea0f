/*
 * Maps an AudioEditorStatus value to the localized text shown in the status display.
 */
using Zaldaren.Audio.Properties;

namespace Zaldaren.Audio.Design;

using Resources = Zaldaren.Audio.Properties.Resources;

public static class AudioEditorStatusCalculator
{
    public static string StatusToString(AudioEditorStatus status)
    {
        switch (status)
        {
            case AudioEditorStatus.None:
                return string.Empty;
            case AudioEditorStatus.Playing:
                return Resources.StatusPlaying;
            case AudioEditorStatus.Paused:
                return Resources.StatusPaused;
            case AudioEditorStatus.Recording:
                return Resources.StatusRecording;
            case AudioEditorStatus.Ready:
                return Resources.StatusReady;
            // Normalizing shows the same text as Ready.
            case AudioEditorStatus.Normalizing:
                return Resources.StatusReady;
            // None, Custom and any value not listed all give an empty string.
            case AudioEditorStatus.Custom:
                return string.Empty;
        }

        return string.Empty;
    }
}
