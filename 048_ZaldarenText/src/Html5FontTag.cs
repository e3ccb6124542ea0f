/*
 * Font tag variant for HTML5 output. It opens a span with font-family, pixel font size, colour and
 * a fixed line-height instead of a font element, and the converter starts a new one for each
 * change in line spacing.
 */
using System.Drawing;
using System.Globalization;
using Zaldaren.Drawing.DirectWrite;

namespace Zaldaren.Text
{
    public class Html5FontTag : FontTag
    {
        public double LineSpacing { get; private set; }
        public Html5FontTag() : base("<span", "</span>")
        {
        }

        public Html5FontTag(double lineSpacing) : this()
        {
            LineSpacing = lineSpacing;
        }
        internal override Tag Clone()
        {
            // The base Clone already copied name, charset, colour and size, so the setters below
            // see equal values and leave the shared defaults untouched.
            var tag = (Html5FontTag)base.Clone();
            tag.LineSpacing = LineSpacing;
            tag.Name = Name;
            tag.Charset = Charset;
            tag.Color = Color;
            tag.Size = Size;
            return tag;
        }

        internal override string Start
        {
            get
            {
                var fontSize = (SpecificFontSize ?? Size).Pixels;

                var fontFamily = Name;
                // When DirectWrite resolves the name to a different family, both names are listed
                // as a fallback chain. For example, Foo matched to Bar becomes font-family:
                // 'Foo','Bar'.
                var match = Drawing.DirectWrite.DirectWrite.GetMatchingFontData(Name, System.Drawing.FontStyle.Regular);
                if (match != null && !match.FamilyName.Equals(fontFamily))
                {
                    fontFamily = Name + "','" + match.FamilyName;
                }

                if (BulletInfo != null)
                {
                    // The bullet margin goes on the right side for right-to-left bullets and on
                    // the left otherwise.
                    return string.Format(CultureInfo.InvariantCulture, "<span style=\"font-family: '{0}'; font-size:{1:0.####}px; color:{2};line-height:{3}px; display: inline-block; text-align:{4}; min-width: {5}px; margin-{6}: {7}px;\">",
                        fontFamily, fontSize, Color, LineSpacing, BulletInfo?.Align, BulletInfo?.Width, BulletInfo?.Rtl ?? false ? "right" : "left", BulletInfo?.Offset);
                }
                
                return string.Format(CultureInfo.InvariantCulture, "<span style=\"font-family: '{0}'; font-size:{1:0.####}px; color:{2};line-height:{3}px;\">",
                    fontFamily, fontSize, Color, LineSpacing);
            }
        }
    }
}
