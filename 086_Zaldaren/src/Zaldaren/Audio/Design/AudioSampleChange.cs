/*
 * Delegate type that passes one integer sample number.
 */
namespace Zaldaren.Audio.Design;

public delegate void AudioSampleChange(int sample);
