/*
 * Delegate type that passes one integer progress value.
 */
namespace Zaldaren.Audio.Design.Dialogs
{
    public delegate void AudioProgressEventHandler(int progress);
}
