/*
 * Names editor states; None is zero, so an unset status reads as None.
 */
namespace Zaldaren.Audio.Design
{
    public enum AudioEditorStatus
    {
        None,
        Playing,
        Paused,
        Recording,
        Ready,
        Normalizing,
        Custom
    }
}
