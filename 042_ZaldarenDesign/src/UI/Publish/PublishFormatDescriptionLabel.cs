/*
 * A label drawn in the theme's italic font at size 13, made DPI-safe, with its text colour fixed
 * to the theme's disabled-button colour.
 */
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.Publish
{
    public sealed class PublishFormatDescriptionLabel : System.Windows.Forms.Label
    {
        public override Color ForeColor
        {

            get => MetroTheme.ColorTable.ButtonDisabledTextColor;
            // Assignments are discarded, so the getter keeps returning the theme colour.
            set { }
        }

        public PublishFormatDescriptionLabel()
        {
            Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.Fontname,
                 13, System.Drawing.FontStyle.Italic);
        }
    }
}
