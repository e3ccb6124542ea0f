/*
 * Delegate type that passes the percentage done as an integer.
 */
namespace Zaldaren.Audio.Design;

public delegate void AudioEventProgressDelegate(int percentagedone);
