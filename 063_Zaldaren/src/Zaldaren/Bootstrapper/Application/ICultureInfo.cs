namespace Zaldaren.Bootstrapper.Application;

internal interface ICultureInfo
{
    string Name { get; }

    string DisplayName { get; }

    string NativeName { get; }

    string TwoLetterIsoLanguageName { get; }
}
