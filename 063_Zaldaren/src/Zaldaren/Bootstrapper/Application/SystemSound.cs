namespace Zaldaren.Bootstrapper.Application;

internal enum SystemSound
{
    Asterisk = 0,
    Beep = 1,
    Exclamation = 2,
    Hand = 3,
    Question = 4
}
