/*
 * Exception for font validation failures; Data["FontName"] holds the given name or "Unknown".
 */
using System;
namespace Zaldaren.Player.Fonts.Diagnostics;

[Serializable]
public sealed class FontValidationException : Exception
{
    public FontValidationException(string message, string? fontName = null) :
        base(message)
    {
        Data["FontName"] = fontName ?? "Unknown";
    }

}
