/*
 * Lists the bullet and numbering schemes ITextPara can use, with ListTypeFormat for how a number
 * is set off.
 */
namespace Zaldaren.Model.Text;

/// <summary>
/// Values are explicit and run without gaps from None at 0 to 23, so they can be stored as integers
/// and read back.
/// </summary>
public enum ListType
{
    None = 0,
    
    Bullet = 1,

    ListNumberedAsArabic = 2,
    ListNumberAsLCLetter = 3,
    ListNumberAsUCLetter = 4,

    ListNumberAsLCRoman = 5,
    ListNumberAsUCRoman = 6,

    ListNumberAsSequence = 7,

    ListNumberedCircle = 8,

    ListNumberedBlackCircleWingding = 9,
    ListNumberedWhiteCircleWingding = 10,

    ListNumberedArabicWide = 11,

    ListNumberedChS = 12,
    ListNumberedChT = 13,

    ListNumberedJpnChs = 14,
    ListNumberedJpnKor = 15,

    ListNumberedArabic1 = 16,
    ListNumberedArabic2 = 17,

    ListNumberedHebrew = 18,

    ListNumberedThaiAlpha = 19,
    ListNumberedThaiNum = 20,

    ListNumberedHindiAlpha = 21,
    ListNumberedHindiAlpha1 = 22,
    ListNumberedHindiNum = 23

}

/// <summary>
/// Parentheses is 0, so a default-initialized ListTypeFormat is Parentheses, not Plain.
/// </summary>
public enum ListTypeFormat
{
    Parentheses = 0,
    Minus = 1,
    Period = 2,
    Plain = 3
}
