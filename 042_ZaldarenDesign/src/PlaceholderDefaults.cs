/*
 * Holds a placeholder's own text-formatting defaults (font, size, style, colour, alignment,
 * direction, shadow, paragraph spacing and margins) as sparse overrides over an
 * IPlaceholderBaseProperties. Most getters consult that base while the local field still holds its
 * unset marker. Several setters record a history transaction through the base, and they clear the
 * override instead of storing it when the value equals the base's or the placeholder theme
 * style's. The same fields travel through XML (CreateXElement, ReadXElement), ISerializable
 * (GetObjectData, SetObjectData) and undo snapshots (Save, Restore). A nested class reports only
 * explicitly set values, scaled to document units, and falls back to a parent placeholder's.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Threading;
using System.Xml.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using Zaldaren.Windows.Forms;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;
using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;
using TextDirection = Zaldaren.Enums.TextDirection;

namespace Zaldaren.Design;

/// <summary>
/// Each field starts at a marker meaning "inherit": null, 0, NotSet, Empty or Indeterminate. Only a
/// field moved off its marker is a local override, and each Reset method puts its field back on the
/// marker.
/// </summary>
[Serializable]
internal sealed class PlaceholderDefaults : IPlaceholderDefaults, IHistoryData
{
    internal const string SerializationName = "defaults";

    /// <summary>
    /// The marker stored in defaultFontStyle while no local style is chosen. DefaultFontStyle and
    /// the explicit view both test against it, so a style equal to this exact value is always read
    /// back as unset.
    /// </summary>
    private const FontStyle FontStyleNotSet = (FontStyle)15;
    /// <summary>
    /// The fallback handed to Serialization.TryGetValue when reading the combined ContentAlignment
    /// entry. It lets an absent entry be told apart from any real alignment.
    /// </summary>
    private const ContentAlignment ContentAlignmentNotSet = (ContentAlignment)(-1);
    /// <summary>
    /// These are the keys of the SerializationInfo entries that GetObjectData writes and the
    /// entry-level SetObjectData matches one by one. Renaming a key stops data saved under the old
    /// key from being read into that field.
    /// </summary>
    private const string DefaultFontNamePropertyName = "defaultfontname";
    private const string DefaultFontSizePropertyName = "defaultfontsize";
    private const string DefaultFontStylePropertyName = "defaultfontstyle";
    private const string DefaultCapitalizationTypePropertyName = "defaultCapType";
    private const string DefaultForeColorPropertyName = "defaultforecolor";
    /// <summary>
    /// Read only during the ContentAlignment conversion in SetObjectData; nothing in this class
    /// writes this key.
    /// </summary>
    private const string DefaultContentAlignPropertyName = "defaultcontentalign";
    private const string DefaultHorizontalAlignPropertyName = "defaulthorizontalalign";
    private const string DefaultVerticalAlignPropertyName = "defaultverticalalign";
    private const string DefaultTextDirectionPropertyName = "defaulttextdirection";
    private const string DefaultTextShadowPropertyName = "defaulttextshadow";
    private const string DefaultTextStylePropertyName = "defaulttextstyle";
    private const string DefaultZoomPropertyName = "defaultZoom";
    private const string DefaultLineSpacingPropertyName = "DefaultLineSpacing";
    private const string DefaultLineSpacingRulePropertyName = "DefaultLineSpacingRule";
    private const string DefaultFirstLineMarginPropertyName = "DefaultFirstLineMargin";
    private const string DefaultLeadingMarginPropertyName = "DefaultLeadingMargin";
    private const string DefaultSpacingBeforePropertyName = "DefaultSpacingBefore";
    private const string DefaultSpacingAfterPropertyName = "DefaultSpacingAfter";
    /// <summary>
    /// Labels passed to AddHistory for the undo transaction that a setter opens.
    /// </summary>
    private const string FontNameTransactionName = "Font";
    private const string FontSizeTransactionName = "Font Size";
    private const string FontStyleTransactionName = "Font Style";
    private const string FontColorTransactionName = "Font Color";
    private const string AlignmentTransactionName = "Alignment";

    private string? defaultFontName;
    private ITextStyleRef? defaultTextStyle;
    /// <summary>
    /// Zero means unset, so the font-size getters defer to the base while this is 0.
    /// </summary>
    private float defaultFontSize;
    private bool defaultZoom;
    /// <summary>
    /// The paragraph fields are nullable, and null means inherited. Only non-null values are
    /// written to XML or SerializationInfo, and any non-null value adds the feature reported by
    /// ManifestFeatureNames.
    /// </summary>
    private float? defaultLineSpacing;
    private LineSpacingRule? defaultLineSpacingRule;
    private float? defaultFirstLineMargin;
    private float? defaultLeadingMargin;
    private float? defaultSpacingBefore;
    private float? defaultSpacingAfter;
    private FontStyle defaultFontStyle = FontStyleNotSet;
    private CapitalizationType defaultCapType = CapitalizationType.NotSet;
    private ThemeColor defaultForeColor = ThemeColor.Empty;
    private VerticalAlign defaultVerticalAlign = VerticalAlign.NotSet;
    private HorizontalAlign defaultHorizontalAlign = HorizontalAlign.NotSet;
    private TextDirection defaultTextDirection = TextDirection.NotSet;
    private BoolState defaultTextShadow = BoolState.Indeterminate;
    /// <summary>
    /// Assigned on the first read of ExplicitDefaults and reused after that.
    /// </summary>
    private IExplicitPlaceholderDefaults explicitDefaults = null!;

    /// <summary>
    /// True only when a base exists and the effective text style, whether local or inherited from
    /// the base, is null. Setters use it to decide whether matching the base's value should clear
    /// the local override.
    /// </summary>
    private bool ShouldCheckMatchingBaseProperty => BaseProperties != null && DefaultTextStyle is null;

    /// <summary>
    /// Theme text style of the placeholder, reached through the base. It is null when there is no
    /// base or the base has none, and then the theme comparisons in the setters cannot match.
    /// </summary>
    private Zaldaren.Model.Text.TextStyles.ITextStyle? PlaceholderThemeTextStyle =>
        BaseProperties?.PlaceholderThemeTextStyle;

    private Zaldaren.Model.Text.TextStyles.ITextStyleSpanStyle? PlaceholderThemeBaseSpanStyle =>
        PlaceholderThemeTextStyle?.BlockStyle.BaseSpanStyle;

    public void ResetDefaultFontName()
    {
        this.defaultFontName = null;
    }

    public void ResetDefaultTextStyle()
    {
        this.defaultTextStyle = null;
    }

    public void ResetDefaultFontSize()
    {
        this.defaultFontSize = 0;
    }

    public void ResetDefaultFontStyle()
    {
        this.defaultFontStyle = FontStyleNotSet;
    }

    public void ResetDefaultCapitalizationType()
    {
        this.defaultCapType = CapitalizationType.NotSet;
    }

    public void ResetDefaultForeColor()
    {
        this.defaultForeColor = ThemeColor.Empty;
    }

    public void ResetDefaultVerticalAlign()
    {
        this.defaultVerticalAlign = VerticalAlign.NotSet;
    }

    /// <summary>
    /// Clears both alignment axes in one call.
    /// </summary>
    public void ResetDefaultAlign()
    {
        this.defaultVerticalAlign = VerticalAlign.NotSet;
        this.defaultHorizontalAlign = HorizontalAlign.NotSet;
    }

    public void ResetDefaultHorizontalAlign()
    {
        this.defaultHorizontalAlign = HorizontalAlign.NotSet;
    }

    public void ResetDefaultTextShadow()
    {
        this.defaultTextShadow = BoolState.Indeterminate;
    }

    public void ResetDefaultTextDirection()
    {
        this.defaultTextDirection = TextDirection.NotSet;
    }

    /// <summary>
    /// Clears line spacing, its rule and the paragraph spacing. Once the margins are null as well,
    /// ManifestFeatureNames no longer reports the paragraph-formatting feature.
    /// </summary>
    private void ResetDefaultSpacing()
    {
        this.defaultLineSpacing = null;
        this.defaultLineSpacingRule = null;
        this.defaultSpacingBefore = null;
        this.defaultSpacingAfter = null;
    }

    private void ResetDefaultMargins()
    {
        this.defaultFirstLineMargin = null;
        this.defaultLeadingMargin = null;
    }

    /// <summary>
    /// Returns every override to its marker so the falling-back getters inherit again. defaultZoom,
    /// BaseProperties and any live-preview state are left as they are.
    /// </summary>
    public void Reset()
    {
        ResetDefaultAlign();
        ResetDefaultFontName();
        ResetDefaultTextStyle();
        ResetDefaultFontSize();
        ResetDefaultFontStyle();
        ResetDefaultCapitalizationType();
        ResetDefaultForeColor();
        ResetDefaultHorizontalAlign();
        ResetDefaultVerticalAlign();
        ResetDefaultTextDirection();
        ResetDefaultTextShadow();
        ResetDefaultSpacing();
        ResetDefaultMargins();
    }

    /// <summary>
    /// A null or empty name counts as unset, so the base's GetDefaultFontName answers. With no
    /// base, the local value is returned, and it may be null or empty.
    /// </summary>
    public string? GetDefaultFontName()
    {
        if (String.IsNullOrEmpty(this.defaultFontName) && this.BaseProperties != null)
        {
            return this.BaseProperties.GetDefaultFontName();
        }

        return this.defaultFontName;
    }

    //
    // The property grid will trigger property changes events whenever the value changes while scrolling, but
    // we only want to commit a single history record when the user finalizes their edit (i.e. presses enter or losses focus). 
    //
    // So these methods provide a way to make changes that should not trigger a new history record until it ends.
    //
    private int livePreviewCount;
    /// <summary>
    /// Snapshot taken when the outermost BeginLivePreview runs; nested begins reuse it.
    /// </summary>
    private IHistoryState? liveState;

    /// <summary>
    /// Calls nest. Only the call made while the count is 0 saves a snapshot, and each call raises
    /// the count by one, so every begin needs a matching EndLivePreview.
    /// </summary>
    public void BeginLivePreview()
    {
        if (this.livePreviewCount == 0)
        {
            this.liveState = this.Save();
        }

        Interlocked.Increment(ref this.livePreviewCount);
    }

    /// <summary>
    /// When the last nested end brings the count to 0, the snapshot from the first begin is written
    /// back, followed by its child states. This happens inside a scope that turns off undo
    /// registration, so the write-back records no undo step; with no current project or undo
    /// manager the using receives null and the restore still runs. The snapshot is then disposed
    /// and cleared so the next begin takes a fresh one.
    /// </summary>
    public void EndLivePreview()
    {
        if (Interlocked.Decrement(ref this.livePreviewCount) == 0 && this.liveState != null)
        {
            using (ProjectProvider.Current?.UndoManager?.DisableUndoRegistration())
            {
                Restore(this.liveState);
                // restore child states, WITHOUT triggering normal property changes
                // because we don't want to trigger events
                foreach (IHistoryState state in this.liveState.ChildStates)
                {
                    Restore(state);
                }
            }

            this.liveState.Dispose();
            this.liveState = null;
        }
    }

    /// <summary>
    /// True from the first BeginLivePreview until the EndLivePreview that balances it.
    /// </summary>
    public bool LivePreviewing => this.livePreviewCount > 0;

    //
    // Text Formatting 
    //
    public ITextStyleRef DefaultTextStyle
    {
        get
        {
            // A null local style defers to the base's style, which may itself be null. Without a
            // base, the local field is returned as is.
            if (BaseProperties != null && this.defaultTextStyle is null)
            {
                return BaseProperties.DefaultTextStyle;
            }

            return this.defaultTextStyle;
        }
        set
        {
            // Compared by reference, so a distinct but equal style reference still counts as a
            // change. History is added before the base test, so choosing the base's own style
            // still opens a transaction, and then clears the override instead of storing it.
            if (!ReferenceEquals(this.defaultTextStyle, value))
            {
                AddHistory(Zaldaren.Design.Properties.Resources.ApplyTextStyleCommandTransactionName);

                if (ShouldCheckMatchingBaseProperty && Equals(BaseProperties.DefaultTextStyle, value))
                {
                    ResetDefaultTextStyle();
                    return;
                }

                this.defaultTextStyle = value;
            }
        }
    }

    public string? DefaultFontName
    {
        get
        {
            if (String.IsNullOrEmpty(this.defaultFontName) && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultFontName;
            }

            return this.defaultFontName;
        }
        // The incoming name is cleaned first, so the stored name and every comparison use the
        // cleaned form. The override is dropped when the name matches, ignoring case, either the
        // cleaned base font (only while ShouldCheckMatchingBaseProperty holds) or the theme span's
        // font family. For example, with theme family "Sans", setting "SANS" clears the local name
        // so it keeps inheriting.
        set
        {
            value = CleanFont(value);

            if (this.defaultFontName != value)
            {
                AddHistory(FontNameTransactionName);

                if (
                    (ShouldCheckMatchingBaseProperty &&
                     CleanFont(BaseProperties.DefaultFontName).Equals(value, StringComparison.OrdinalIgnoreCase))
                    || (PlaceholderThemeBaseSpanStyle?.FontFamily?.Equals(value, StringComparison.OrdinalIgnoreCase) ?? false)
                )
                {
                    ResetDefaultFontName();
                    return;
                }

                this.defaultFontName = value;
            }
        }
    }

    /// <summary>
    /// Forwards to ThemeFontNames.CreateFontNameWithoutTheme. The setter applies it to both the new
    /// name and the base name so the two are compared in the same form.
    /// </summary>
    internal static string? CleanFont(string? fontName)
    {
        return ThemeFontNames.CreateFontNameWithoutTheme(fontName);
    }

    /// <summary>
    /// Zero means unset, so the base's size answers. A stored non-zero size is returned without
    /// document scaling, unlike the size reported by ExplicitDefaults.
    /// </summary>
    public float GetDefaultFontSize()
    {
        if (this.defaultFontSize == default(float) && this.BaseProperties != null)
        {
            return this.BaseProperties.GetDefaultFontSize();
        }

        return this.defaultFontSize;
    }

    /// <summary>
    /// The test reads as (base match) || (theme match) because &amp;&amp; binds tighter than ||. So
    /// a size equal to the theme span's FontSize clears the override even when
    /// ShouldCheckMatchingBaseProperty is false, and a cleared size is 0 again. History is added
    /// whenever the stored size differs, including when the change ends in a reset.
    /// </summary>
    public void SetDefaultFontSize(float scaledFontSize)
    {
        float newFontSize = scaledFontSize;

        if (this.defaultFontSize != newFontSize)
        {
            AddHistory(FontSizeTransactionName);

            if (
                ShouldCheckMatchingBaseProperty && BaseProperties.GetDefaultFontSize() == scaledFontSize
                || PlaceholderThemeBaseSpanStyle?.FontSize == scaledFontSize
            )
            {
                ResetDefaultFontSize();
            }
            else
            {
                this.defaultFontSize = newFontSize;
            }
        }
    }

    /// <summary>
    /// With no local size (0) and a base present, the base's size is scaled instead; the multiply
    /// that follows leaves 0 at 0. A local 12 scaled by 1.5 becomes 18, and the base is not
    /// touched.
    /// </summary>
    public void ScaleDefaultFontSize(float scale)
    {
        if (this.defaultFontSize == default(float) && this.BaseProperties != null)
        {
            this.BaseProperties.ScaleDefaultFontSize(scale);
        }

        this.defaultFontSize *= scale;
    }

    /// <summary>
    /// The base is scaled only when the local value is exactly 0. A null local value is not 0, and
    /// multiplying a null float? leaves it null, so an unset value stays unset. A local 6 scaled by
    /// 2 becomes 12.
    /// </summary>
    public void ScaleDefaultSpacingBefore(float scale)
    {
        if (this.defaultSpacingBefore is 0 && this.BaseProperties != null)
        {
            this.BaseProperties.ScaleDefaultSpacingBefore(scale);
        }

        this.defaultSpacingBefore *= scale;
    }

    /// <summary>
    /// Same rule as ScaleDefaultSpacingBefore, applied to the spacing after paragraphs.
    /// </summary>
    public void ScaleDefaultSpacingAfter(float scale)
    {
        if (this.defaultSpacingAfter is 0 && this.BaseProperties != null)
        {
            this.BaseProperties.ScaleDefaultSpacingAfter(scale);
        }

        this.defaultSpacingAfter *= scale;
    }

    /// <summary>
    /// The multiply depends on the locally stored rule through IsScalable, not on a rule inherited
    /// from the base. A null line spacing stays null after it.
    /// </summary>
    public void ScaleDefaultLineSpacing(float scale)
    {
        if (this.defaultLineSpacing is 0 && this.BaseProperties != null)
        {
            this.BaseProperties.ScaleDefaultLineSpacing(scale);
        }

        if (this.defaultLineSpacingRule.IsScalable())
        {
            this.defaultLineSpacing *= scale;
        }
    }

    /// <summary>
    /// Same pattern as the spacing scalers: the base is scaled only when the local margin is
    /// exactly 0, and a null margin stays null.
    /// </summary>
    public void ScaleDefaultFirstLineMargin(float scale)
    {
        if (this.defaultFirstLineMargin is 0 && this.BaseProperties != null)
        {
            this.BaseProperties.ScaleDefaultFirstLineMargin(scale);
        }

        this.defaultFirstLineMargin *= scale;
    }

    /// <summary>
    /// Same pattern as ScaleDefaultFirstLineMargin, applied to the leading margin.
    /// </summary>
    public void ScaleDefaultLeadingMargin(float scale)
    {
        if (this.defaultLeadingMargin is 0 && this.BaseProperties != null)
        {
            this.BaseProperties.ScaleDefaultLeadingMargin(scale);
        }

        this.defaultLeadingMargin *= scale;
    }

    public FontStyle DefaultFontStyle
    {
        get
        {
            // FontStyleNotSet means inherit. Any other value, including Regular, is a real local
            // override.
            if (this.defaultFontStyle == FontStyleNotSet && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultFontStyle;
            }

            return this.defaultFontStyle;
        }
        set
        {
            // True only when a theme span exists and all four flags (Bold, Italic, Strikeout and
            // Underline) agree with it. For example, Bold alone checked against a bold, italic
            // span fails on Italic.
            bool MatchesTheme(FontStyle fontStyle)
            {
                if (PlaceholderThemeBaseSpanStyle != null)
                {
                    return ((fontStyle.HasFlag(FontStyle.Bold) == PlaceholderThemeBaseSpanStyle.FontIsBold)
                         && (fontStyle.HasFlag(FontStyle.Italic) == PlaceholderThemeBaseSpanStyle.FontIsItalic)
                         && (fontStyle.HasFlag(FontStyle.Strikeout) == PlaceholderThemeBaseSpanStyle.FontIsStrikeout)
                         && (fontStyle.HasFlag(FontStyle.Underline) == PlaceholderThemeBaseSpanStyle.FontIsUnderline));
                }

                return false;
            }

            if (this.defaultFontStyle != value)
            {
                AddHistory(FontStyleTransactionName);

                // Either side of the || clears the override. One is a value equal to the base's
                // style while ShouldCheckMatchingBaseProperty holds; the other is a flag-by-flag
                // match with the theme span.
                if (ShouldCheckMatchingBaseProperty && BaseProperties.DefaultFontStyle.Equals(value) || MatchesTheme(value))
                {
                    ResetDefaultFontStyle();
                    return;
                }

                this.defaultFontStyle = value;
            }
        }
    }

    public CapitalizationType DefaultCapitalizationType
    {
        get
        {
            if (this.defaultCapType == CapitalizationType.NotSet && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultCapitalizationType;
            }

            return this.defaultCapType;
        }
        set
        {
            if (this.defaultCapType != value)
            {
                // No history is recorded for capitalisation changes. All caps over an all-upper
                // theme style resets, as a value matching the base does.
                if (ShouldCheckMatchingBaseProperty && BaseProperties.DefaultCapitalizationType.Equals(value) ||
                    PlaceholderThemeBaseSpanStyle?.DisplayCase == TextCase.Upper && value == CapitalizationType.AllCaps)
                {
                    ResetDefaultCapitalizationType();
                    return;
                }

                this.defaultCapType = value;
            }
        }
    }

    public ThemeColor DefaultForeColor
    {
        get
        {
            // An empty ThemeColor is the unset marker here.
            if (this.defaultForeColor.IsEmpty && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultForeColor;
            }

            return this.defaultForeColor;
        }
        set
        {
            if (this.defaultForeColor != value)
            {
                AddHistory(FontColorTransactionName);

                // The theme test converts the ThemeColor to the model's TextColor before comparing
                // it with the span's foreground. A missing span or foreground counts as no match.
                if (ShouldCheckMatchingBaseProperty && BaseProperties.DefaultForeColor.Equals(value)
                    || (PlaceholderThemeBaseSpanStyle?.ForegroundColor?.Equals((Zaldaren.Model.Text.TextColor)value) ?? false)
                )
                {
                    ResetDefaultForeColor();
                    return;
                }

                this.defaultForeColor = value;
            }
        }
    }

    public VerticalAlign DefaultVerticalAlign
    {
        get
        {
            if (this.defaultVerticalAlign == VerticalAlign.NotSet && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultVerticalAlign;
            }

            return this.defaultVerticalAlign;
        }
        // Unlike horizontal alignment, no history is recorded, and the base test needs only a
        // base, not ShouldCheckMatchingBaseProperty. So a value equal to the base's always clears
        // the override, even when a text style applies.
        set
        {
            if (this.defaultVerticalAlign != value)
            {
                if (this.BaseProperties != null &&
                    BaseProperties.DefaultVerticalAlign.Equals(value))
                {
                    ResetDefaultVerticalAlign();
                    return;
                }

                this.defaultVerticalAlign = value;
            }
        }
    }

    public HorizontalAlign DefaultHorizontalAlign
    {
        get
        {
            if (this.defaultHorizontalAlign == HorizontalAlign.NotSet && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultHorizontalAlign;
            }

            return this.defaultHorizontalAlign;
        }
        set
        {
            if (this.defaultHorizontalAlign != value)
            {
                AddHistory(AlignmentTransactionName);

                // The theme test maps the value through ToTextAlign and compares it with the theme
                // block's Justification. As in the other setters, && binds first, so a theme match
                // alone is enough to reset.
                if (ShouldCheckMatchingBaseProperty && BaseProperties.DefaultHorizontalAlign.Equals(value)
                     || PlaceholderThemeTextStyle?.BlockStyle.Justification == value.ToTextAlign()
                )
                {
                    ResetDefaultHorizontalAlign();
                    return;
                }

                this.defaultHorizontalAlign = value;
            }
        }
    }

    public TextDirection DefaultTextDirection
    {
        get
        {
            if (this.defaultTextDirection == TextDirection.NotSet && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultTextDirection;
            }

            return this.defaultTextDirection;
        }
        // Same pattern as vertical alignment: no history is recorded, and any value equal to the
        // base's clears the override.
        set
        {
            if (this.defaultTextDirection != value)
            {
                if (this.BaseProperties != null &&
                    BaseProperties.DefaultTextDirection.Equals(value))
                {
                    ResetDefaultTextDirection();
                    return;
                }

                this.defaultTextDirection = value;
            }
        }
    }

    public bool DefaultTextShadow
    {
        get
        {
            // Indeterminate defers to the base. Otherwise only True reads as true, so without a
            // base Indeterminate reads as false.
            if (this.defaultTextShadow == BoolState.Indeterminate && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultTextShadow;
            }

            return this.defaultTextShadow == BoolState.True;
        }
        set
        {
            // The change test uses the effective value from the getter, not the stored state, so
            // setting what is already inherited does nothing. A differing value is stored as True
            // or False, unless it equals the base's, in which case the state returns to
            // Indeterminate. No history is recorded.
            if (this.DefaultTextShadow != value)
            {
                if (this.BaseProperties != null &&
                    BaseProperties.DefaultTextShadow == value)
                {
                    ResetDefaultTextShadow();
                    return;
                }

                this.defaultTextShadow = value ? BoolState.True : BoolState.False;
            }
        }
    }

    public float DefaultLineSpacing
    {
        get
        {
            // Null defers to the base. With no base, the default from BlockStyles.DefaultBase is
            // written into the field and returned; from then on it is a local override that is
            // serialized and counted by ManifestFeatureNames.
            if (this.defaultLineSpacing == null && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultLineSpacing;
            }

            if (this.defaultLineSpacing == null)
            {
                this.defaultLineSpacing = BlockStyles.DefaultBase.LineSpacing!.Value;
            }

            return this.defaultLineSpacing.Value;
        }
        set
        {
            // Under AtLeast or Exactly the value is a length, so it is divided by the document
            // scale factor; other rules store it unchanged. With factor 2 and rule Exactly, 24 is
            // stored as 12, and ExplicitDefaults reports 12 × 2 = 24. The rule is read through its
            // getter, so when both change, set the rule first.
            this.defaultLineSpacing =
                this.DefaultLineSpacingRule == LineSpacingRule.AtLeast ||
                this.DefaultLineSpacingRule == LineSpacingRule.Exactly
                    ? GetScaledValue(value)
                    : value;
        }
    }

    public LineSpacingRule DefaultLineSpacingRule
    {
        get
        {
            // Same lazy fallback as DefaultLineSpacing, using the rule from
            // BlockStyles.DefaultBase.
            if (this.defaultLineSpacingRule == null && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultLineSpacingRule;
            }

            if (this.defaultLineSpacingRule == null)
            {
                this.defaultLineSpacingRule = BlockStyles.DefaultBase.LineSpacingRule!.Value;
            }

            return this.defaultLineSpacingRule.Value;
        }
        set
        {
            // Stored as given, with no history or base test, so a value equal to the base's stays
            // as a local override.
            this.defaultLineSpacingRule = value;
        }
    }

    public float DefaultFirstLineMargin
    {
        get
        {
            if (this.defaultFirstLineMargin == null && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultFirstLineMargin;
            }

            if (this.defaultFirstLineMargin == null)
            {
                this.defaultFirstLineMargin = BlockStyles.DefaultBase.FirstLineMargin!.Value;
            }

            return this.defaultFirstLineMargin.Value;
        }
        set
        {
            // Stored divided by the document scale factor through GetScaledValue, with no history
            // or base test. Without a base, the value is stored unchanged.
            this.defaultFirstLineMargin = GetScaledValue(value);
        }
    }

    public float DefaultLeadingMargin
    {
        get
        {
            if (this.defaultLeadingMargin == null && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultLeadingMargin;
            }

            if (this.defaultLeadingMargin == null)
            {
                this.defaultLeadingMargin = BlockStyles.DefaultBase.LeadingMargin!.Value;
            }

            return this.defaultLeadingMargin.Value;
        }
        set
        {
            // Same scaling as DefaultFirstLineMargin.
            this.defaultLeadingMargin = GetScaledValue(value);
        }
    }

    public float DefaultSpacingBefore
    {
        get
        {
            if (this.defaultSpacingBefore == null && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultSpacingBefore;
            }

            if (this.defaultSpacingBefore == null)
            {
                this.defaultSpacingBefore = BlockStyles.DefaultBase.SpacingBefore!.Value;
            }

            return this.defaultSpacingBefore.Value;
        }
        set
        {
            // Same scaling as DefaultFirstLineMargin.
            this.defaultSpacingBefore = GetScaledValue(value);
        }
    }

    public float DefaultSpacingAfter
    {
        get
        {
            if (this.defaultSpacingAfter == null && this.BaseProperties != null)
            {
                return this.BaseProperties.DefaultSpacingAfter;
            }

            if (this.defaultSpacingAfter == null)
            {
                this.defaultSpacingAfter = BlockStyles.DefaultBase.SpacingAfter!.Value;
            }

            return this.defaultSpacingAfter.Value;
        }
        set
        {
            // Same scaling as DefaultFirstLineMargin.
            this.defaultSpacingAfter = GetScaledValue(value);
        }
    }

    /// <summary>
    /// A plain flag with no base fallback, history or reset. It is always written to both XML and
    /// SerializationInfo.
    /// </summary>
    public bool DefaultZoom
    {
        get
        {
            return this.defaultZoom;
        }
        set
        {
            this.defaultZoom = value;
        }
    }

    public ISet<string> ManifestFeatureNames
    {
        get
        {
            // A new set is built on each read. It names the paragraph-formatting feature when any
            // of the six paragraph fields holds a local value, and is empty otherwise.
            var features = new HashSet<string>();

            if (this.defaultLineSpacing != null ||
                this.defaultLineSpacingRule != null ||
                this.defaultFirstLineMargin != null ||
                this.defaultLeadingMargin != null ||
                this.defaultSpacingBefore != null ||
                this.defaultSpacingAfter != null)
            {
                features.Add(ManifestFeatures.PlaceholderParagraphFormatting.FeatureName);
            }

            return features;
        }
    }

    public void AddHistory(string transactionName)
    {
        // History belongs to the base properties; this class keeps no undo records of its own.
        BaseProperties.AddHistory(transactionName);
    }

    /// <summary>
    /// Assigned by the base-taking constructor. The copy, XML and serialization constructors leave
    /// it null, and while it is null the getters use local values only.
    /// </summary>
    public IPlaceholderBaseProperties BaseProperties { get; set; }

    public IExplicitPlaceholderDefaults ExplicitDefaults
    {
        get
        {
            // Created on first use and bound to this instance, so it always reads the current
            // field values.
            return this.explicitDefaults ??= new ExplicitPlaceholderDefaults(this);
        }
    }


    public PlaceholderDefaults(IPlaceholderBaseProperties baseProperties)
    {
        this.BaseProperties = baseProperties;
    }

    public PlaceholderDefaults(PlaceholderDefaults other, CopyOptions copyOptions)
    {
        // Copies every override field, but not BaseProperties or live-preview state. The text
        // style goes through ObjectCloner.CloneMember with the given options; the other fields are
        // plain assignments.
        this.defaultFontName = other.defaultFontName;
        this.defaultFontSize = other.defaultFontSize;
        this.defaultFontStyle = other.defaultFontStyle;
        this.defaultCapType = other.defaultCapType;
        this.defaultForeColor = other.defaultForeColor;
        this.defaultHorizontalAlign = other.defaultHorizontalAlign;
        this.defaultVerticalAlign = other.defaultVerticalAlign;
        this.defaultTextDirection = other.defaultTextDirection;
        this.defaultTextShadow = other.defaultTextShadow;
        this.defaultZoom = other.defaultZoom;
        this.defaultLineSpacing = other.defaultLineSpacing;
        this.defaultLineSpacingRule = other.defaultLineSpacingRule;
        this.defaultFirstLineMargin = other.defaultFirstLineMargin;
        this.defaultLeadingMargin = other.defaultLeadingMargin;
        this.defaultSpacingBefore = other.defaultSpacingBefore;
        this.defaultSpacingAfter = other.defaultSpacingAfter;

        this.defaultTextStyle = ObjectCloner.CloneMember(other.defaultTextStyle, copyOptions);
    }

    public PlaceholderDefaults(XElement xelement, IXContext context)
    {
        // Fills every field from the element; BaseProperties stays null.
        ReadXElement(xelement, context);
    }

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        // LINQ to XML skips null content, so font and textStyleKey appear only when set, while sz
        // and zoom are always written. The text style is stored as its UniqueKey, which
        // ReadXElement turns back into a TextStyleRef.
        var e = new XElement(
            name,
            this.defaultFontName != null ? new XAttribute("font", this.defaultFontName) : null,
            this.defaultTextStyle != null ? new XAttribute("textStyleKey", this.defaultTextStyle.UniqueKey) : null,
            new XAttribute("sz", this.defaultFontSize),
            EnumValue.ToXAttribute("style", this.defaultFontStyle),
            EnumValue.ToXAttribute("capType", this.defaultCapType),
            this.defaultForeColor.CreateXElement(writer, "foreClr"),
            // DefaultContentAlignment is a legacy alignment type and should no longer be written.
            EnumValue.ToXAttribute("horzAlign", this.defaultHorizontalAlign),
            EnumValue.ToXAttribute("vertAlign", this.defaultVerticalAlign),
            EnumValue.ToXAttribute("textDir", this.defaultTextDirection),
            EnumValue.ToXAttribute("textShadow", this.defaultTextShadow),
            new XAttribute("zoom", this.defaultZoom)
        );

        // Paragraph values are written only when set, so an inherited value is still null after a
        // round trip.
        if (this.defaultLineSpacing.HasValue)
        {
            e.Add(new XAttribute("lineSpacing", this.defaultLineSpacing.Value));
        }

        if (this.defaultLineSpacingRule.HasValue)
        {
            e.Add(EnumValue.ToXAttribute("lineSpacingRule", this.defaultLineSpacingRule.Value));
        }

        if (this.defaultFirstLineMargin.HasValue)
        {
            e.Add(new XAttribute("firstLineMargin", this.defaultFirstLineMargin.Value));
        }

        if (this.defaultLeadingMargin.HasValue)
        {
            e.Add(new XAttribute("leadingMargin", this.defaultLeadingMargin.Value));
        }

        if (this.defaultSpacingBefore.HasValue)
        {
            e.Add(new XAttribute("spacingBefore", this.defaultSpacingBefore.Value));
        }

        if (this.defaultSpacingAfter.HasValue)
        {
            e.Add(new XAttribute("spacingAfter", this.defaultSpacingAfter.Value));
        }

        // The writer is cast to IModelWriter, so it must implement that interface. Each name from
        // ManifestFeatureNames is registered with it as a feature reference.
        foreach (var featureName in this.ManifestFeatureNames)
        {
            ((IModelWriter)writer).AddFeatureReference(featureName);
        }
        
        return e;
    }

    /// <summary>
    /// Absent optional attributes leave their fields null. The explicit XAttribute conversions for
    /// sz and zoom throw when those attributes are missing. Enum attributes go through the
    /// Attribute&lt;T&gt; extension. Paragraph fields are touched only when their attribute exists.
    /// </summary>
    private void ReadXElement(XElement xelement, IXContext context)
    {
        this.defaultFontName = xelement.HasAttribute("font") ? (string)xelement.Attribute("font")! : null;
        this.defaultTextStyle = xelement.HasAttribute("textStyleKey")
            ? new TextStyleRef((string)xelement.Attribute("textStyleKey")!)
            : null;
        this.defaultFontSize = (float)xelement.Attribute("sz")!;
        this.defaultFontStyle = xelement.Attribute<FontStyle>("style");
        this.defaultCapType = xelement.Attribute<CapitalizationType>("capType");
        this.defaultForeColor = new ThemeColor(xelement.Element("foreClr")!, context);
        this.defaultHorizontalAlign = xelement.Attribute<HorizontalAlign>("horzAlign");
        this.defaultVerticalAlign = xelement.Attribute<VerticalAlign>("vertAlign");
        this.defaultTextDirection = xelement.Attribute<TextDirection>("textDir");
        this.defaultTextShadow = xelement.Attribute<BoolState>("textShadow");
        this.defaultZoom = (bool)xelement.Attribute("zoom")!;

        if (xelement.HasAttribute("lineSpacing"))
        {
            this.defaultLineSpacing = (float)xelement.Attribute("lineSpacing")!;
        }

        if (xelement.HasAttribute("lineSpacingRule"))
        {
            this.defaultLineSpacingRule = xelement.Attribute<LineSpacingRule>("lineSpacingRule");
        }

        if (xelement.HasAttribute("firstLineMargin"))
        {
            this.defaultFirstLineMargin = (float)xelement.Attribute("firstLineMargin")!;
        }

        if (xelement.HasAttribute("leadingMargin"))
        {
            this.defaultLeadingMargin = (float)xelement.Attribute("leadingMargin")!;
        }

        if (xelement.HasAttribute("spacingBefore"))
        {
            this.defaultSpacingBefore = (float)xelement.Attribute("spacingBefore")!;
        }

        if (xelement.HasAttribute("spacingAfter"))
        {
            this.defaultSpacingAfter = (float)xelement.Attribute("spacingAfter")!;
        }
    }

    public PlaceholderDefaults(SerializationInfo info, StreamingContext context)
    {
        // Fills fields through SetObjectData, including the ContentAlignment conversion;
        // BaseProperties stays null.
        this.SetObjectData(info, context);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Paragraph entries are added only when set. The text style goes in last, as its UniqueKey
        // or as an empty string, which the entry reader turns back into null.
        info.AddValue(DefaultFontNamePropertyName, this.defaultFontName);
        info.AddValue(DefaultFontSizePropertyName, this.defaultFontSize);
        info.AddValue(DefaultFontStylePropertyName, this.defaultFontStyle);
        info.AddValue(DefaultCapitalizationTypePropertyName, this.defaultCapType);
        info.AddValue(DefaultForeColorPropertyName, this.defaultForeColor);
        info.AddValue(DefaultHorizontalAlignPropertyName, this.defaultHorizontalAlign);
        info.AddValue(DefaultVerticalAlignPropertyName, this.defaultVerticalAlign);
        info.AddValue(DefaultTextDirectionPropertyName, this.defaultTextDirection);
        info.AddValue(DefaultTextShadowPropertyName, this.defaultTextShadow);
        info.AddValue(DefaultZoomPropertyName, this.defaultZoom);

        if (this.defaultLineSpacing.HasValue)
        {
            info.AddValue(DefaultLineSpacingPropertyName, this.defaultLineSpacing.Value);
        }

        if (this.defaultLineSpacingRule.HasValue)
        {
            info.AddValue(DefaultLineSpacingRulePropertyName, this.defaultLineSpacingRule.Value);
        }

        if (this.defaultFirstLineMargin.HasValue)
        {
            info.AddValue(DefaultFirstLineMarginPropertyName, this.defaultFirstLineMargin.Value);
        }

        if (this.defaultLeadingMargin.HasValue)
        {
            info.AddValue(DefaultLeadingMarginPropertyName, this.defaultLeadingMargin.Value);
        }

        if (this.defaultSpacingBefore.HasValue)
        {
            info.AddValue(DefaultSpacingBeforePropertyName, this.defaultSpacingBefore.Value);
        }

        if (this.defaultSpacingAfter.HasValue)
        {
            info.AddValue(DefaultSpacingAfterPropertyName, this.defaultSpacingAfter.Value);
        }

        info.AddValue(DefaultTextStylePropertyName, this.defaultTextStyle?.UniqueKey ?? string.Empty);
    }

    public IHistoryState Save()
    {
        // Snapshots this object's ISerializable data with saveBeforeValue set; BeginLivePreview
        // takes one of these.
        return HistoryState.FromISerializable(this, saveBeforeValue: true);
    }

    public void Restore(IHistoryState state)
    {
        // The state is passed as the additional object of a StreamingContext marked Other, and its
        // Info is fed through SetObjectData. Fields whose keys are absent from the snapshot keep
        // their current values.
        var chainedContext = new StreamingContext(StreamingContextStates.Other, state);
        this.SetObjectData(state.Info, chainedContext);
    }
    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Entries are applied one at a time; an entry with an unknown key returns false and is
        // ignored.
        IFormatterConverter c = Serialization.GetConverter(info);

        foreach (var entry in info)
        {
            SetObjectData(entry, c, context);
        }

        // v2.2 conversions
        if (this.defaultHorizontalAlign == HorizontalAlign.NotSet &&
            this.defaultVerticalAlign == VerticalAlign.NotSet)
        {
            var legacyAlignment = Serialization.TryGetValue(info, DefaultContentAlignPropertyName, ContentAlignmentNotSet);

            // Splits the nine ContentAlignment positions into a vertical and a horizontal value.
            // The row is Top or Middle, else Bottom; the column is Left or Center, else Right. For
            // BottomCenter, top and middle are false, giving Bottom, and center is true, giving
            // Center.
            if (legacyAlignment != ContentAlignmentNotSet)
            {
                bool top = legacyAlignment == ContentAlignment.TopLeft ||
                           legacyAlignment == ContentAlignment.TopCenter ||
                           legacyAlignment == ContentAlignment.TopRight;

                bool middle = legacyAlignment == ContentAlignment.MiddleLeft || legacyAlignment == ContentAlignment.MiddleCenter ||
                              legacyAlignment == ContentAlignment.MiddleRight;

                bool left = legacyAlignment == ContentAlignment.TopLeft || legacyAlignment == ContentAlignment.MiddleLeft ||
                            legacyAlignment == ContentAlignment.BottomLeft;

                bool center = legacyAlignment == ContentAlignment.TopCenter || legacyAlignment == ContentAlignment.MiddleCenter ||
                              legacyAlignment == ContentAlignment.BottomCenter;

                this.defaultVerticalAlign = top ? VerticalAlign.Top : (middle ? VerticalAlign.Middle : VerticalAlign.Bottom);
                this.defaultHorizontalAlign = left ? HorizontalAlign.Left : (center ? HorizontalAlign.Center : HorizontalAlign.Right);
            }
        }
    }

    internal bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // These locals exist because the GetSingle and GetString helpers fill a non-nullable
        // variable by ref, which is then copied into the nullable field.
        float lineSpacingValue = 0f;
        float firstLineMarginValue = 0f;
        float leadingMarginValue = 0f;
        float spacingBeforeValue = 0f;
        float spacingAfterValue = 0f;
        string defaultTextStyleKey = string.Empty;

        // Each key is tried in a fixed order, and the first match assigns its field and returns
        // true. Font name, size and zoom are filled in place by ref; the enum and colour fields
        // are matched by type pattern on the value Serialization.GetValue gives for the key.
        if (Serialization.GetString(entry, c, DefaultFontNamePropertyName, ref this.defaultFontName))
        {
            return true;
        }
        else if (Serialization.GetSingle(entry, c, DefaultFontSizePropertyName, ref this.defaultFontSize))
        {
            return true;
        }
        else if (((object?)Serialization.GetValue(entry, DefaultFontStylePropertyName)) is FontStyle defaultFontStyle)
        {
            this.defaultFontStyle = defaultFontStyle;
            return true;
        }
        else if (Serialization.GetValue(entry, DefaultCapitalizationTypePropertyName) is
                 CapitalizationType defaultCapType)
        {
            this.defaultCapType = defaultCapType;
            return true;
        }
        else if (Serialization.GetValue(entry, DefaultForeColorPropertyName) is ThemeColor defaultForeColor)
        {
            this.defaultForeColor = defaultForeColor;
            return true;
        }
        else if (Serialization.GetValue(entry, DefaultHorizontalAlignPropertyName) is HorizontalAlign
                 defaultHorizontalAlign)
        {
            this.defaultHorizontalAlign = defaultHorizontalAlign;
            return true;
        }
        else if (Serialization.GetValue(entry, DefaultVerticalAlignPropertyName) is VerticalAlign
                 defaultVerticalAlign)
        {
            this.defaultVerticalAlign = defaultVerticalAlign;
            return true;
        }
        else if (Serialization.GetBoolean(entry, c, DefaultZoomPropertyName, ref this.defaultZoom))
        {
            return true;
        }
        else if (Serialization.GetValue(entry, DefaultTextDirectionPropertyName) is TextDirection
                 defaultTextDirection)
        {
            this.defaultTextDirection = defaultTextDirection;
            return true;
        }
        else if (Serialization.GetValue(entry, DefaultTextShadowPropertyName) is BoolState defaultTextShadow)
        {
            this.defaultTextShadow = defaultTextShadow;
            return true;
        }
        else if (Serialization.GetSingle(entry, c, DefaultLineSpacingPropertyName, ref lineSpacingValue))
        {
            this.defaultLineSpacing = lineSpacingValue;
            return true;
        }
        else if (Serialization.GetValue(entry, DefaultLineSpacingRulePropertyName)
                 is LineSpacingRule defaultLineSpacingRule)
        {
            this.defaultLineSpacingRule = defaultLineSpacingRule;
            return true;
        }
        else if (Serialization.GetSingle(entry, c, DefaultFirstLineMarginPropertyName, ref firstLineMarginValue))
        {
            this.defaultFirstLineMargin = firstLineMarginValue;
            return true;
        }
        else if (Serialization.GetSingle(entry, c, DefaultLeadingMarginPropertyName, ref leadingMarginValue))
        {
            this.defaultLeadingMargin = leadingMarginValue;
            return true;
        }
        else if (Serialization.GetSingle(entry, c, DefaultSpacingBeforePropertyName, ref spacingBeforeValue))
        {
            this.defaultSpacingBefore = spacingBeforeValue;
            return true;
        }
        else if (Serialization.GetSingle(entry, c, DefaultSpacingAfterPropertyName, ref spacingAfterValue))
        {
            this.defaultSpacingAfter = spacingAfterValue;
            return true;
        }
        else if ((Serialization.GetString(entry, c, DefaultTextStylePropertyName, ref defaultTextStyleKey)))
        {
            // An empty key, as GetObjectData writes when there is no style, turns back into null.
            this.defaultTextStyle = String.IsNullOrEmpty(defaultTextStyleKey)
                                        ? null
                                        : new TextStyleRef(defaultTextStyleKey);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Converts a displayed value into stored units by dividing by the base's DocumentScaleFactor;
    /// without a base it is returned as given. With factor 1.5, 9 becomes 6.
    /// </summary>
    private float GetScaledValue(float value) => BaseProperties?.DocumentScaleFactor is { } s ? value / s : value;

    /// <summary>
    /// Reports only values set somewhere in the placeholder chain. A local override comes first,
    /// scaled back to document units where it is a length; otherwise the same value from
    /// BaseDefaults is used, or null when neither applies.
    /// </summary>
    private sealed class ExplicitPlaceholderDefaults(PlaceholderDefaults placeholderDefaults)
        : IExplicitPlaceholderDefaults
    {
        /// <summary>
        /// A null local style reports the parent's through BaseDefaults.
        /// </summary>
        public ITextStyleRef? DefaultTextStyle =>
            placeholderDefaults.defaultTextStyle ?? this.BaseDefaults?.DefaultTextStyle;

        public string? DefaultFontName
            => !String.IsNullOrEmpty(placeholderDefaults.defaultFontName)
                   ? placeholderDefaults.defaultFontName
                   : this.BaseDefaults?.DefaultFontName;

        /// <summary>
        /// Zero is unset. Otherwise the stored size is multiplied by the document scale factor, or
        /// by 1 without a base.
        /// </summary>
        public float? DefaultFontSize => placeholderDefaults.defaultFontSize is not 0
                                        ? placeholderDefaults.defaultFontSize *
                                          (placeholderDefaults.BaseProperties?.DocumentScaleFactor ?? 1)
                                        : this.BaseDefaults?.DefaultFontSize;

        public FontStyle? DefaultFontStyle => placeholderDefaults.defaultFontStyle != PlaceholderDefaults.FontStyleNotSet
                                                  ? placeholderDefaults.defaultFontStyle
                                                  : this.BaseDefaults?.DefaultFontStyle;

        public CapitalizationType? DefaultCapitalizationType =>
            placeholderDefaults.defaultCapType != CapitalizationType.NotSet
                ? placeholderDefaults.defaultCapType
                : this.BaseDefaults?.DefaultCapitalizationType;

        /// <summary>
        /// An empty local colour defers; with no BaseDefaults the result is null.
        /// </summary>
        public ThemeColor? DefaultForeColor =>
            placeholderDefaults.defaultForeColor.IsEmpty
                ? this.BaseDefaults?.DefaultForeColor
                : placeholderDefaults.defaultForeColor;

        public VerticalAlign? DefaultVerticalAlign =>
            placeholderDefaults.defaultVerticalAlign != VerticalAlign.NotSet
                ? placeholderDefaults.defaultVerticalAlign
                : this.BaseDefaults?.DefaultVerticalAlign;

        public HorizontalAlign? DefaultHorizontalAlign =>
            placeholderDefaults.defaultHorizontalAlign != HorizontalAlign.NotSet
                ? placeholderDefaults.defaultHorizontalAlign
                : this.BaseDefaults?.DefaultHorizontalAlign;

        public TextDirection? DefaultTextDirection =>
            placeholderDefaults.defaultTextDirection != TextDirection.NotSet
                ? placeholderDefaults.defaultTextDirection
                : this.BaseDefaults?.DefaultTextDirection;

        /// <summary>
        /// Indeterminate defers; True and False are reported as bools.
        /// </summary>
        public bool? DefaultTextShadow =>
            placeholderDefaults.defaultTextShadow != BoolState.Indeterminate
                ? placeholderDefaults.defaultTextShadow == BoolState.True
                : this.BaseDefaults?.DefaultTextShadow;

        /// <summary>
        /// Multiplied by LineSpacingScaleFactor, so only length-based rules are scaled. With rule
        /// Exactly, a stored 12 and factor 2 report 24; other rules report 12.
        /// </summary>
        public float? DefaultLineSpacing =>
            placeholderDefaults.defaultLineSpacing is { } lineSpacingValue
                ? lineSpacingValue * this.LineSpacingScaleFactor
                : this.BaseDefaults?.DefaultLineSpacing;

        public LineSpacingRule? DefaultLineSpacingRule =>
            placeholderDefaults.defaultLineSpacingRule ?? this.BaseDefaults?.DefaultLineSpacingRule;

        /// <summary>
        /// Margins and paragraph spacing are always lengths, so they are multiplied by
        /// DocumentScaleFactor regardless of rule, undoing the division done in their setters.
        /// </summary>
        public float? DefaultFirstLineMargin =>
            placeholderDefaults.defaultFirstLineMargin is { } dlm
                ? dlm * this.DocumentScaleFactor
                : this.BaseDefaults?.DefaultFirstLineMargin;

        public float? DefaultLeadingMargin =>
            placeholderDefaults.defaultLeadingMargin is { } dlm
                ? dlm * this.DocumentScaleFactor
                : this.BaseDefaults?.DefaultLeadingMargin;

        public float? DefaultSpacingBefore =>
            placeholderDefaults.defaultSpacingBefore is { } dlm
                ? dlm * this.DocumentScaleFactor
                : this.BaseDefaults?.DefaultSpacingBefore;

        public float? DefaultSpacingAfter =>
            placeholderDefaults.defaultSpacingAfter is { } dlm
                ? dlm * this.DocumentScaleFactor
                : this.BaseDefaults?.DefaultSpacingAfter;

        /// <summary>
        /// Inheritance reaches the parent placeholder's explicit defaults only when this is a
        /// layout placeholder or when the base's text style equals the parent's. Otherwise this is
        /// null, and unset values report null.
        /// </summary>
        private IExplicitPlaceholderDefaults? BaseDefaults
        {
            get
            {
                // A null on either side stands for BaseSpanStyle.NormalStyleRef, so two nulls, or
                // a null against the normal style, count as equal.
                bool StylesMatch(ITextStyleRef? baseStyle, ITextStyleRef? parentStyle) =>
                    object.Equals(baseStyle ?? BaseSpanStyle.NormalStyleRef, parentStyle ?? BaseSpanStyle.NormalStyleRef);

                return (placeholderDefaults.BaseProperties?.IsLayoutPlaceholder ?? false)
                       || StylesMatch(
                           placeholderDefaults.BaseProperties?.DefaultTextStyle,
                           placeholderDefaults.BaseProperties?.ParentPlaceholderExplicitDefaults?.DefaultTextStyle)
                    ? placeholderDefaults.BaseProperties?.ParentPlaceholderExplicitDefaults
                    : null;
            }
        }

        /// <summary>
        /// Without a base this is 1, so values are reported unscaled.
        /// </summary>
        private float DocumentScaleFactor => placeholderDefaults.BaseProperties?.DocumentScaleFactor ?? 1;

        /// <summary>
        /// Reads the explicit rule, which may come from BaseDefaults rather than from this
        /// placeholder. AtLeast and Exactly get the document scale factor; every other rule gets 1.
        /// </summary>
        private float LineSpacingScaleFactor => this.DefaultLineSpacingRule is LineSpacingRule.AtLeast
                                                           or LineSpacingRule.Exactly
                                                    ? this.DocumentScaleFactor
                                                    : 1;
    }
}
