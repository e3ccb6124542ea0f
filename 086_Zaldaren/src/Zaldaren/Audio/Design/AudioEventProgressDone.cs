/*
 * Parameterless delegate type that signals that progress has finished.
 */
namespace Zaldaren.Audio.Design;

public delegate void AudioEventProgressDone();
