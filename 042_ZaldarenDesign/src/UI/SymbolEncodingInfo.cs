/*
 * Extension that maps SymbolEncoding.Unicode, AsciiDecimal and AsciiHex to their display strings
 * from the project resources. Any other value throws ArgumentOutOfRangeException naming the
 * parameter.
 */
#pragma warning disable SA1200 // Using directives should be placed correctly
using System;
using Zaldaren.Design.Properties;
#pragma warning restore SA1200 // Using directives should be placed correctly

namespace Zaldaren.Design.UI;

using Resources = Zaldaren.Design.Properties.Resources;

internal static class SymbolEncodingInfo
{
    public static string GetDescription(this SymbolEncoding symbolEncoding)
    {
        string result;

        switch (symbolEncoding)
        {
            case SymbolEncoding.Unicode:
                result = Resources.SymbolEncodingUnicode;
                break;
            case SymbolEncoding.AsciiDecimal:
                result = Resources.SymbolEncodingAsciiDecimal;
                break;
            case SymbolEncoding.AsciiHex:
                result = Resources.SymbolEncodingAsciiHex;
                break;
            default:
                // This is reached for any value not listed, including an integer cast to
                // SymbolEncoding.
                throw new ArgumentOutOfRangeException(nameof(symbolEncoding));
        }

        return result;
    }
}
