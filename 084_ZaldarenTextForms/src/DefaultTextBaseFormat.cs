/*
 * Supplies fallback text formatting for use where no text style applies, taking most values from
 * the library's default span and block styles and the rest from fixed choices such as blue links
 * and no small caps, all caps or shadow. Nearly every value is virtual, so a subclass can override
 * single defaults and call FireChanged to tell Changed subscribers; the base class never raises
 * the event itself. The constructor is protected, so outside code either uses the shared Instance
 * or derives its own subclass.
 */
using System;
using System.Drawing;

using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text.Forms
{
    public class DefaultTextBaseFormat : ITextBaseFormat
    {
        protected DefaultTextBaseFormat()
        {
        }

        public virtual string DefaultFontName => SpanStyles.DefaultBase.FontFamily;

        // DefaultTextBaseFormat is used in contexts where a text style would not make sense, as such this property is
        // set to null
        public ITextStyleRef DefaultTextStyle => null;
        // DefaultTextBaseFormat is used in contexts where a text style factory would not make sense, as such this
        // property is set to null
        public IThemeTextStyleFactory ThemeTextStyleFactory => null;

        /// <summary>
        /// Major and minor font names come from the GDI+ generic serif and monospace families, not
        /// from the default span style.
        /// </summary>
        public virtual string MajorFontName => FontFamily.GenericSerif.Name;

        public virtual string MinorFontName => FontFamily.GenericMonospace.Name;

        public virtual float DefaultFontSize => SpanStyles.DefaultBase.FontSize.Value;

        public virtual TextColor DefaultForeColor => SpanStyles.DefaultBase.ForegroundColor.Value.Color;

        public virtual Color DefaultLinkColor => Color.Blue;

        public virtual FontStyle DefaultFontStyle => SpanStyles.DefaultBase.GetFontStyle();

        public virtual bool DefaultSmallCaps => false;

        public virtual bool DefaultAllCaps => false;

        public virtual TextAlign DefaultTextAlign => BlockStyles.DefaultBase.Justification.Value;

        public virtual bool DefaultTextShadow => false;

        public virtual float DefaultLineSpacing => BlockStyles.DefaultBase.LineSpacing.Value;

        public virtual LineSpacingRule DefaultLineSpacingRule => BlockStyles.DefaultBase.LineSpacingRule.Value;

        public virtual float DefaultFirstLineMargin => BlockStyles.DefaultBase.FirstLineMargin.Value;

        public virtual float DefaultLeadingMargin => BlockStyles.DefaultBase.LeadingMargin.Value;

        public virtual float DefaultSpacingBefore => BlockStyles.DefaultBase.SpacingBefore.Value;

        public virtual float DefaultSpacingAfter => BlockStyles.DefaultBase.SpacingAfter.Value;

        /// <summary>
        /// Returns the stored Color of the TextColor as is; no theme lookup is done.
        /// </summary>
        public Color GetColor(TextColor textColor) => textColor.Color;

        public event EventHandler Changed;

        /// <summary>
        /// Only derived classes can raise Changed; the null-conditional call makes it a no-op when
        /// nobody has subscribed.
        /// </summary>
        protected void FireChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Created once when the type is initialized; with the constructor protected, this is the
        /// only base instance available outside subclasses.
        /// </summary>
        public static readonly ITextBaseFormat Instance = new DefaultTextBaseFormat();
    }
}
