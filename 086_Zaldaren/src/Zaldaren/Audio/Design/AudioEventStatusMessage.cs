/*
 * Delegate type that passes a single status message string.
 */
namespace Zaldaren.Audio.Design;

public delegate void AudioEventStatusMessage(string message);
