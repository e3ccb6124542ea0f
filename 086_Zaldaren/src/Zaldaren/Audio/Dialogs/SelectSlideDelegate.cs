/*
 * Delegate type that passes the AudioSlide to select.
 */
using Zaldaren.Audio.Design;

namespace Zaldaren.Audio.Dialogs
{
    public delegate void SelectSlideDelegate(AudioSlide selectslide);
}
