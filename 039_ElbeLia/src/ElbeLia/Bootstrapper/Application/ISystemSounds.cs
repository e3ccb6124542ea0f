/*
 * Plays one of five named system sounds through a single method.
 */
namespace ElbeLia.Bootstrapper.Application;

internal interface ISystemSounds
{
    void PlaySound(SystemSound sound);
}

internal enum SystemSound
{
    Asterisk,
    Beep,
    Exclamation,
    Hand,
    Question
}
