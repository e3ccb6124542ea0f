/*
 * Delegate type for a callback that takes one boolean and returns nothing.
 */
namespace Zaldaren.Audio
{
    public delegate void AudioRedrawWavesDelegate(bool value);
}
