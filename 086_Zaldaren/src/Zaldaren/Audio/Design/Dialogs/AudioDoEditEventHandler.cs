/*
 * Delegate type that passes the file name to edit.
 */
namespace Zaldaren.Audio.Design.Dialogs
{
    public delegate void AudioDoEditEventHandler(string filename);
}
