namespace Zaldaren.Audio.Design;

/// <summary>
/// The numbers of the messages <see cref="ErrorHandling.ShowError(int)"/> shows. Only the one the
/// code names is here; its number is assigned (the first, general message).
/// </summary>
public static class ErrorNumber
{
    public const int ConversionError = 0;
}
