/*
 * Catch-all property keys in two families: font usage keys and shape geometry and text-layout
 * keys. All values are snake_case. The font key strings drop the font prefix, while every shape
 * key string keeps the shape_ prefix.
 */
namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable standard-owned analytics property keys that do not fit a narrower feature vocabulary.
    /// </summary>
    public static class StandardAnalyticsProperties
    {
        /// <summary>
        /// Unlike the shape keys, these strings have no font prefix. For example, usage_count
        /// carries no font context in the key itself.
        /// </summary>
        public const string FontReplacementScope = "replacement_scope";
        public const string FontUsageCount = "usage_count";
        public const string FontUsageLocationType = "usage_location_type";
        public const string FontUsageSource = "usage_source";

        /// <summary>
        /// Position and size keys. They describe the same dimensions as the layout_action_shape
        /// keys in LocalizationAnalyticsProperties, but under different strings.
        /// </summary>
        public const string ShapeType = "shape_type";
        public const string ShapeLeft = "shape_left";
        public const string ShapeTop = "shape_top";
        public const string ShapeWidth = "shape_width";
        public const string ShapeHeight = "shape_height";
        /// <summary>
        /// Four margin keys, one per side, in left, top, right and bottom order.
        /// </summary>
        public const string ShapeTextMarginLeft = "shape_text_margin_left";
        public const string ShapeTextMarginTop = "shape_text_margin_top";
        public const string ShapeTextMarginRight = "shape_text_margin_right";
        public const string ShapeTextMarginBottom = "shape_text_margin_bottom";
        public const string ShapeTextParagraphCount = "shape_text_paragraph_count";
        public const string ShapeTextLineCount = "shape_text_line_count";
        public const string ShapeTextWordCount = "shape_text_word_count";
        public const string ShapeTextWordWrap = "shape_text_word_wrap";
        public const string ShapeTextJustification = "shape_text_justification";
        public const string ShapeTextAlignment = "shape_text_alignment";
        public const string ShapeTextAutofit = "shape_text_autofit";
        public const string ShapeTextDirection = "shape_text_direction";
        /// <summary>
        /// Min and max font size form a pair. ShapeTextFonts is a separate key from the font usage
        /// keys above.
        /// </summary>
        public const string ShapeTextMinFontSize = "shape_text_min_font_size";
        public const string ShapeTextMaxFontSize = "shape_text_max_font_size";
        public const string ShapeTextFonts = "shape_text_fonts";
    }
}
