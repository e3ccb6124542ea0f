/*
 * Captures a sound's duration, volume and loop, mute and play-all flags. Each is read by name from
 * the source object through primary-constructor initializers when an instance is created.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// SlideAudioProperties
/// </summary>
[Serializable()]
public sealed class SoundProperties(object sound) : ImportBase
{
    public int Duration { get; private set; } = GetProperty<int>(sound, "Duration");

    public bool Loop { get; private set; } = GetProperty<bool>(sound, "Loop");

    public bool Mute { get; private set; } = GetProperty<bool>(sound, "Mute");

    public bool PlayAll { get; private set; } = GetProperty<bool>(sound, "PlayAll");

    public int Volume { get; private set; } = GetProperty<int>(sound, "Volume");
}
