/*
 * Paragraph alignments numbered 0 to 6; Left is 0 and so the default.
 */
namespace Zaldaren.Model.Text;

public enum TextAlignment
{
    Left = 0x0,
    Center = 0x1,
    Right = 0x2,
    Justified = 0x3,
    JustifiedLow = 0x4,
    Distributed = 0x5,
    ThaiDistributed = 0x6
}
