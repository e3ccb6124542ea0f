/*
 * Names player states; Recording is 2 and Paused is 3 here but swapped in AudioEditorStatus, so a
 * numeric cast between the two enums mixes those states up.
 */
namespace Zaldaren.Audio.Design
{
    public enum AudioStatus
    {
        None,
        Playing,
        Recording,
        Paused,
        Ready,
        Saving        
    }
}
