namespace Zaldaren.Bootstrapper.Application;

internal interface ISystemSounds
{
    void PlaySound(SystemSound sound);
}
