/*
 * Reads a list style from an inline CSS declaration. The constructor splits the style into
 * name/value pairs, and an mso-special-format value selects ListType and ListTypeFormat: "bullet"
 * or any unrecognised value gives a bullet list, and numbullet0 to numbullet9 give numbered
 * styles. BulletChar and Name then read the bullet text and the first font-family entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model.Text;

namespace ElbeLia.Shapes.Controls.Tables;

internal sealed class HtmlBulletStyleHelper
{
    #region Constants

    private const string NumberBulletStyle0 = "numbullet0";
    private const string NumberBulletStyle1 = "numbullet1";
    private const string NumberBulletStyle2 = "numbullet2";
    private const string NumberBulletStyle3 = "numbullet3";
    private const string NumberBulletStyle4 = "numbullet4";
    private const string NumberBulletStyle5 = "numbullet5";
    private const string NumberBulletStyle6 = "numbullet6";
    private const string NumberBulletStyle7 = "numbullet7";
    private const string NumberBulletStyle8 = "numbullet8";
    private const string NumberBulletStyle9 = "numbullet9";
    private const string UnNumberedBulletStyle = "bullet";
    private const string TagFontFamily = "font-family";
    private const string TagMsoSpecialFormat = "mso-special-format";

    #endregion Constants

    private readonly string bulletText;

    /// <summary>
    /// Keys and values are trimmed, but keys keep their case, so lookups match only names written
    /// as in the constants.
    /// </summary>
    private readonly Dictionary<string, string> styleAttributes;

    #region Properties

    /// <summary>
    /// Null unless the list is a bullet list with non-empty text; only the first character of that
    /// text is used.
    /// </summary>
    public char? BulletChar => ListType == ListType.Bullet && !string.IsNullOrEmpty(bulletText) ? Convert.ToChar(bulletText[0]) : null;

    public ListTypeFormat ListTypeFormat { get; private set; }

    public ListType ListType { get; private set; }

    /// <summary>
    /// Returns the first family in the list, so "A, B" gives "A". Returns null when font-family is
    /// absent.
    /// </summary>
    public string Name
    {
        get
        {
            if (!styleAttributes.TryGetValue(TagFontFamily, out string fontName))
            {
                return null;
            }

            return fontName.Split(',')[0];
        }
    }

	#endregion Properties

	#region Constructors
	public HtmlBulletStyleHelper(string style, string bulletText)
    {
        this.bulletText = bulletText;
        // "mso-special-format:bullet;font-family:Symbol" becomes two entries keyed by the trimmed
        // names before each colon.
        styleAttributes = style.Split(';').Select(pair => pair.Split(':')).ToDictionary(keyValue => keyValue[0].Trim(), keyValue => keyValue[1].Trim());

        // The format defaults to Period. ListType keeps its enum default when no
        // mso-special-format is present.
        ListTypeFormat = ListTypeFormat.Period;

        if (styleAttributes.TryGetValue(TagMsoSpecialFormat, out string value))
        {
            ParseListType(value);
        }
    }
    #endregion Constructors

    /// <summary>
    /// Checks run in order and stop at the first match, each one also setting the format. Values
    /// are lower-cased before the numbered checks, so "NumBullet3" gives Arabic numbers with a
    /// period.
    /// </summary>
    private void ParseListType(string htmlBulletType)
    {
        // This exact comparison runs before lower-casing, so only lower-case "bullet" matches
        // here; other casings reach the fallback at the end, which also gives Bullet.
        if (htmlBulletType.Equals(UnNumberedBulletStyle, StringComparison.InvariantCulture))
        {
            ListType = ListType.Bullet;
            return;
        }

        htmlBulletType = htmlBulletType.ToLower();

        // Uses Contains rather than equality, so a value with other text around the style name
        // still matches.
        if (htmlBulletType.Contains(NumberBulletStyle0))
        {
            ListType = ListType.ListNumberAsLCRoman;
            ListTypeFormat = ListTypeFormat.Period;
            return;
        }

        if (htmlBulletType.Contains(NumberBulletStyle1))
        {
            ListType = ListType.ListNumberAsUCRoman;
            ListTypeFormat = ListTypeFormat.Period;
            return;
        }

        // numbullet2 and numbullet3 both give Arabic numbers and differ only in format:
        // parentheses versus period.
        if (htmlBulletType.Contains(NumberBulletStyle2))
        {
            ListType = ListType.ListNumberedAsArabic;
            ListTypeFormat = ListTypeFormat.Parentheses;
            return;
        }

        if (htmlBulletType.Contains(NumberBulletStyle3))
        {
            ListType = ListType.ListNumberedAsArabic;
            ListTypeFormat = ListTypeFormat.Period;
            return;
        }

        // numbullet4 and numbullet5 both give upper-case letters in parentheses.
        if (htmlBulletType.Contains(NumberBulletStyle4))
        {
            ListType = ListType.ListNumberAsUCLetter;
            ListTypeFormat = ListTypeFormat.Parentheses;
            return;
        }

        if (htmlBulletType.Contains(NumberBulletStyle5))
        {
            ListType = ListType.ListNumberAsUCLetter;
            ListTypeFormat = ListTypeFormat.Parentheses;
            return;
        }

        if (htmlBulletType.Contains(NumberBulletStyle6))
        {
            ListType = ListType.ListNumberAsUCLetter;
            ListTypeFormat = ListTypeFormat.Period;
            return;
        }

        if (htmlBulletType.Contains(NumberBulletStyle7))
        {
            ListType = ListType.ListNumberAsLCLetter;
            ListTypeFormat = ListTypeFormat.Period;
            return;
        }

        // numbullet8 and numbullet9 both give lower-case Roman numerals in parentheses.
        if (htmlBulletType.Contains(NumberBulletStyle8))
        {
            ListType = ListType.ListNumberAsLCRoman;
            ListTypeFormat = ListTypeFormat.Parentheses;
            return;
        }

        if (htmlBulletType.Contains(NumberBulletStyle9))
        {
            ListType = ListType.ListNumberAsLCRoman;
            ListTypeFormat = ListTypeFormat.Parentheses;
            return;
        }

        // Any other value becomes a plain bullet list.
        ListType = ListType.Bullet;
    }
}
