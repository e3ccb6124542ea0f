/*
 * Exception for subsetting failures that keeps an optional inner cause and stores the family and
 * face names in Data, substituting "Unknown" for either one when it is null.
 */
using System;
namespace Zaldaren.Player.Fonts.Diagnostics;

[Serializable]
public sealed class FontSubsetException : Exception
{
    private const string UnknownString = "Unknown";

    public FontSubsetException(string message,
        string? fontFamilyName = null,
        string? fontFaceName = null,
        Exception? innerException = null) : base(message, innerException)
    {

        Data["FontFamilyName"] = fontFamilyName ?? UnknownString;
        Data["FontFaceName"] = fontFaceName ?? UnknownString;
    }
}
