/*
 * Parameterless delegate type used as a change notification handler.
 */
namespace Zaldaren.Audio.Design;

public delegate void AudioChangeEventHandler();
