/*
 * Delegate type that passes one float position value.
 */
namespace Zaldaren.Audio.Design
{
    public delegate void AudioPositionChangeEventHandler(float position);
}
