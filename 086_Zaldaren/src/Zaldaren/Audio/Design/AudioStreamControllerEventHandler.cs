/*
 * Delegate type that receives one AudioEventArgs per raised event.
 */
namespace Zaldaren.Audio.Design;

public delegate void AudioStreamControllerEventHandler(AudioEventArgs e);
