using System.Drawing;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// Interface for a caption color set
    /// </summary>
    public interface ICaptionColors
    {
        /// <summary>Gets the caption glyph disabled color.</summary>
        /// <value>The caption glyph disabled color.</value>
        Color CaptionGlyphDisabledColor { get; }

        /// <summary>Gets the caption glyph hover color.</summary>
        /// <value>The caption glyph hover color.</value>
        Color CaptionGlyphHoverColor { get; }

        /// <summary>Gets the caption glyph normal color.</summary>
        /// <value>The caption glyph normal color.</value>
        Color CaptionGlyphNormalColor { get; }

        /// <summary>Gets the caption glyph pushed color.</summary>
        /// <value>The caption glyph pushed color.</value>
        Color CaptionGlyphPushedColor { get; }

        /// <summary>Gets the caption button hover color.</summary>
        /// <value>The caption button hover color.</value>
        Color CaptionButtonHoverColor { get; }

        /// <summary>Gets the caption button pushed color.</summary>
        /// <value>The caption button pushed color.</value>
        Color CaptionButtonPushedColor { get; }

        /// <summary>Gets the caption highlight.</summary>
        /// <value>The caption highlight.</value>
        Color CaptionButtonHighlight { get; }

        /// <summary>Gets the caption background.</summary>
        /// <value>The caption background.</value>
        Color CaptionButtonBackground { get; }

        /// <summary>Gets the caption font Color.</summary>
        /// <value>The caption font color.</value>
        Color CaptionButtonFontColor { get; }
    }
}
