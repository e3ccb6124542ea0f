/*
 * Three symbol encodings with localizable descriptions: Unicode, ASCII decimal and ASCII hex.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design.UI;

[LocalizableDescription(typeof(SymbolEncodingInfo))]
public enum SymbolEncoding
{
    Unicode,
    AsciiDecimal,
    AsciiHex
}
