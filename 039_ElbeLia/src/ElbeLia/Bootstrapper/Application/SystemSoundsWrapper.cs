using System;

namespace ElbeLia.Bootstrapper.Application;

/// <summary>
/// Plays the standard Windows sounds.
/// </summary>
internal sealed class SystemSoundsWrapper : ISystemSounds
{
    public void PlaySound(SystemSound sound)
    {
        switch (sound)
        {
            case SystemSound.Asterisk:
                System.Media.SystemSounds.Asterisk.Play();
                break;
            case SystemSound.Beep:
                System.Media.SystemSounds.Beep.Play();
                break;
            case SystemSound.Exclamation:
                System.Media.SystemSounds.Exclamation.Play();
                break;
            case SystemSound.Hand:
                System.Media.SystemSounds.Hand.Play();
                break;
            case SystemSound.Question:
                System.Media.SystemSounds.Question.Play();
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(sound));
        }
    }
}
