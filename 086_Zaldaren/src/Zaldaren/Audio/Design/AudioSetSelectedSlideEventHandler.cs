/*
 * Delegate type that passes the AudioSlide to be set as selected.
 */
namespace Zaldaren.Audio.Design;

public delegate void AudioSetSelectedSlideEventHandler(AudioSlide slide);
