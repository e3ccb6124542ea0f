/*
 * Defines a serializable abstract base for the formatting of a run of text, where each nullable
 * property is null when that attribute is not set on the span. Derived classes supply the storage
 * for every property and the reset logic. The base adds shared behaviour on top: setting the four
 * font flags from a FontStyle, value equality with a matching hash code, and a readable summary
 * for debugging.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text
{
    /// <summary>
    /// Equality, hashing and ToString read only the abstract properties, so a derived class just
    /// stores values and gets consistent comparison for free.
    /// </summary>
    [Serializable]
    public abstract class SpanStyleBase : StyleBase, ISpanStyle, IEquatable<ISpanStyle>, IBoxedStyle, IMutableBoxedStyle
    {
        #region Fields
        #region States
        /// <summary>
        /// Null means the attribute is not set on this span rather than false or zero; Equals,
        /// GetHashCode, ToString and the extension methods all treat it that way.
        /// </summary>
        public abstract string    FontFamily         { get; set; }
        public abstract float?    FontSize           { get; set; }
        public abstract bool?     FontIsBold         { get; set; }
        public abstract bool?     FontIsItalic       { get; set; }
        public abstract bool?     FontIsUnderline    { get; set; }
        public abstract bool?     FontIsStrikeout    { get; set; }
        public abstract TextUnderlineStyle? UnderlineStyle          { get; set; }
        public abstract TextColor? ForegroundColor       { get; set; }
        public abstract TextColor? BackgroundColor       { get; set; }
        public abstract TextColor? UnderlineColor        { get; set; }
        public abstract TextColor? LinkColor             { get; set; }
        public abstract IShadowStyle Shadow      { get; set; }
        public abstract Elevation? Elevation  { get; set; }
        public abstract float?    Spacing      { get; set; }
        public abstract bool?     IgnoreKerningTable { get; set; }
        public abstract TextCase? DisplayCase   { get; set; }
        public abstract int?     LanguageId   { get; set; }
        public abstract Guid?     LinkId       { get; set; }
        public abstract IImageGlyph   Image        { get; set; }
        public abstract Color?           WavyUnderlineColor { get; set; }
        public abstract ITextStyleRef    TextStyle              { get; set; }
        /// <summary>
        /// The two factory properties take no part in Equals or GetHashCode, so two styles that
        /// differ only in their factories compare equal.
        /// </summary>
        public abstract ITextStyleFactory        TextStyleFactory       { get; set; }
        public abstract IThemeTextStyleFactory   ThemeTextStyleFactory  { get; set; }
        public ITextRange VariableRange
        {
            // Always null at this level; it takes no part in equality or hashing.
            get { return null; }
        }
        public abstract ISpanStyle ExplicitProperties { get; }
        public abstract string VariableName { get; set; }

        #endregion Fields
        #endregion States

        #region Methods

        #region Utility Methods

        /// <summary>
        /// Turns the four font flags into explicit values, never null. Bold | Italic, for example,
        /// gives bold true, italic true, underline false and strikeout false. A flag left out of
        /// value is set to false, not cleared, so it counts as set in Equals and Alters.
        /// </summary>
        public void SetFontStyle(FontStyle value)
        {
            FontIsBold = (value & FontStyle.Bold) != 0;
            FontIsItalic = (value & FontStyle.Italic) != 0;
            FontIsUnderline = (value & FontStyle.Underline) != 0;
            FontIsStrikeout = (value & FontStyle.Strikeout) != 0;
        }

        public abstract void ResetMatchingProperties(ISpanStyle spanStyle);
        public abstract void ResetMatchingProperties(ITextStyleSpanStyle textStyleSpanStyle);
        public abstract void ResetFormatting(bool preserveFont);

        /// <summary>
        /// The three boxed properties take part in Equals and GetHashCode but are not printed by
        /// ToString.
        /// </summary>
        public abstract TextColor? BoxedLightColor { get; set; }

        public abstract TextColor? BoxedDarkColor { get; set; }

        public abstract BoxedStyle? BoxedStyle { get; set; }

        /// <summary>
        /// Compares all 25 style properties, using the static object.Equals on each pair. Two unset
        /// (null) values count as equal, while an unset value never equals a set one. Shadow, Image
        /// and TextStyle are compared through their own Equals implementations.
        /// </summary>
        public bool Equals(ISpanStyle other)
        {
            if (other == null)
            {
                return false;
            }
            // Shortcut for the same instance; the full comparison would also return true.
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(other.FontFamily, FontFamily) &&
                   Equals(other.FontSize, FontSize) &&
                   Equals(other.FontIsBold, FontIsBold) &&
                   Equals(other.FontIsItalic, FontIsItalic) &&
                   Equals(other.FontIsUnderline, FontIsUnderline) &&
                   Equals(other.FontIsStrikeout, FontIsStrikeout) &&
                   Equals(other.UnderlineStyle, UnderlineStyle) &&
                   Equals(other.ForegroundColor, ForegroundColor) &&
                   Equals(other.BackgroundColor, BackgroundColor) &&
                   Equals(other.UnderlineColor, UnderlineColor) &&
                   Equals(other.Shadow, Shadow) &&
                   Equals(other.Elevation, Elevation) &&
                   Equals(other.Spacing, Spacing) &&
                   Equals(other.IgnoreKerningTable, IgnoreKerningTable) &&
                   Equals(other.DisplayCase, DisplayCase) &&
                   Equals(other.LanguageId, LanguageId) &&
                   Equals(other.LinkId, LinkId) &&
                   Equals(other.Image, Image) &&
                   Equals(other.WavyUnderlineColor, WavyUnderlineColor) &&
                   Equals(other.LinkColor, LinkColor) &&
                   Equals(other.BoxedLightColor, BoxedLightColor) &&
                   Equals(other.BoxedDarkColor, BoxedDarkColor) &&
                   Equals(other.BoxedStyle, BoxedStyle) &&
                   Equals(other.VariableName, VariableName) &&
                   Equals(other.TextStyle, TextStyle);
        }

        /// <summary>
        /// Anything that is not an ISpanStyle becomes null through the as cast and so compares
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ISpanStyle);
        }

        /// <summary>
        /// Mixes the same 25 properties that Equals compares, so equal styles get equal hashes. A
        /// property added to one method must be added to the other, or dictionary and set lookups
        /// will miss.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplying by 397 repeatedly overflows int quickly; unchecked makes it wrap instead
            // of throwing when the build enables overflow checking.
            unchecked
            {
                // Each unset property contributes 0. The result then depends on the order of the
                // steps, so reordering them changes every stored hash.
                var hashCode = (FontFamily != null ? FontFamily.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FontSize.HasValue ? FontSize.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FontIsBold.HasValue ? FontIsBold.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FontIsItalic.HasValue ? FontIsItalic.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FontIsUnderline.HasValue ? FontIsUnderline.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FontIsStrikeout.HasValue ? FontIsStrikeout.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (UnderlineStyle.HasValue ? UnderlineStyle.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ForegroundColor.HasValue ? ForegroundColor.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BackgroundColor.HasValue ? BackgroundColor.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (UnderlineColor.HasValue ? UnderlineColor.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Shadow != null ? Shadow.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Elevation.HasValue ? Elevation.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Spacing.HasValue ? Spacing.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (IgnoreKerningTable.HasValue ? IgnoreKerningTable.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DisplayCase.HasValue ? DisplayCase.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LanguageId.HasValue ? LanguageId.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LinkId.HasValue ? LinkId.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Image != null ? Image.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (WavyUnderlineColor.HasValue ? WavyUnderlineColor.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LinkColor.HasValue ? LinkColor.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BoxedLightColor.HasValue ? BoxedLightColor.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BoxedDarkColor.HasValue ? BoxedDarkColor.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BoxedStyle.HasValue ? BoxedStyle.Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (VariableName != null ? VariableName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (TextStyle != null ? TextStyle.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Lists only the properties that are set, joined by ", ". For example, Arial at 12 with
        /// bold true and italic false gives "Arial, 12pt, bold, not italic". The boxed properties
        /// and TextStyle are not included.
        /// </summary>
        public override string ToString()
        {
            var properties = new System.Collections.Generic.List<string>();
            if (FontFamily != null)
            {
                properties.Add(FontFamily);
            }
            if (FontSize.HasValue)
            {
                properties.Add(string.Format("{0}pt", FontSize));
            }
            if (FontIsBold.HasValue)
            {
                properties.Add(FontIsBold.Value ? "bold" : "not bold");
            }
            if (FontIsItalic.HasValue)
            {
                properties.Add(FontIsItalic.Value ? "italic" : "not italic");
            }
            if (FontIsUnderline.HasValue)
            {
                properties.Add(FontIsUnderline.Value ? "underline" : "not underline");
            }
            if (FontIsStrikeout.HasValue)
            {
                properties.Add(FontIsStrikeout.Value ? "strikeout" : "not strikeout");
            }
            if (UnderlineStyle.HasValue)
            {
                properties.Add(string.Format("underline style:{0}", UnderlineStyle));
            }
            if (ForegroundColor.HasValue)
            {
                properties.Add(string.Format("fg:{0}", ForegroundColor));
            }
            if (BackgroundColor.HasValue)
            {
                properties.Add(string.Format("bg:{0}", BackgroundColor));
            }
            if (UnderlineColor.HasValue)
            {
                properties.Add(string.Format("underline color:{0}", UnderlineColor));
            }
            if (Shadow != null)
            {
                properties.Add(string.Format("shadow:{0}", Shadow));
            }
            if (Elevation.HasValue)
            {
                properties.Add(string.Format("elevation:{0}", Elevation));
            }
            if (Spacing.HasValue)
            {
                properties.Add(string.Format("spacing:{0}", Spacing));
            }
            if (IgnoreKerningTable.HasValue)
            {
                properties.Add(IgnoreKerningTable.Value ? "ignore kerning table" : "use kerning table");
            }
            if (DisplayCase.HasValue)
            {
                properties.Add(string.Format("display case:{0}", DisplayCase));
            }
            if (LanguageId.HasValue)
            {
                properties.Add(string.Format("lcid:{0}", LanguageId));
            }
            if (LinkId.HasValue)
            {
                properties.Add(string.Format("link:{0}", LinkId));
            }
            if (Image != null)
            {
                properties.Add(string.Format("image:{0}", Image));
            }
            if (WavyUnderlineColor.HasValue)
            {
                properties.Add(string.Format("wavy underline color:{0}", WavyUnderlineColor));
            }
            if (LinkColor.HasValue)
            {
                properties.Add(string.Format("link color:{0}", LinkColor));
            }
            if (VariableName != null)
            {
                properties.Add("Variable Name:" + VariableName);
            }
            // A style with nothing set prints "None" rather than an empty string.
            return properties.Count > 0 ? string.Join(", ", properties) : "None";
        }

        #endregion Utility Methods

        #endregion Methods
    }
}
