/*
 * An exception whose Data always carries font family and face names.
 */
using System;

namespace Zaldaren.Player.Fonts
{
    [Serializable]
    public sealed class FontSubsetException : Exception
    {
        public FontSubsetException(string message, string fontFamilyName = null, string fontFaceName = null)
            : base(message)
        {
            // Null names become "Unknown", so both keys always exist.
            Data["FontFamilyName"] = fontFamilyName ?? "Unknown";
            Data["FontFaceName"] = fontFaceName ?? "Unknown";
        }
    }
}
