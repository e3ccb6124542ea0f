/*
 * Delegate type for a callback that takes one long value and returns nothing.
 */
namespace Zaldaren.Audio
{
    public delegate void AudioScrollIntoViewDelegate(long value);
}
