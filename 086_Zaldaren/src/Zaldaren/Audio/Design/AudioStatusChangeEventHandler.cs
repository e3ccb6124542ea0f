/*
 * Delegate type that passes a status change as a string.
 */
namespace Zaldaren.Audio.Design
{
    public delegate void AudioStatusChangeEventHandler(string value);
}
