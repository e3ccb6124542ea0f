/*
 * Upgrades legacy autofit settings, sets per-language text, maps theme font placeholders, runs
 * find and replace, and scales text for a text box. CreateTextReaderWith builds a laid-out reader
 * from the shape's current settings. TextIsShrunkByShape and UpgradeAutofit use it to measure how
 * far Shrink scales the text. UpgradeAutofit first upgrades every child text box in each state,
 * then writes any measured shrink scale into the text itself before switching Shrink to Resize.
 * Find and replace works on targets from GetFindReplaceTextTargets, and all replacements share one
 * undo group.
 */
using System.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using static Zaldaren.Text.Forms.Instances;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes;

public abstract partial class TextBoxBase : Shape, ITextBoxBase, IWordTranslationUnit, IFindReplaceTextProvider
{
    #region Update Auto-fit Setting


    /// <summary>
    /// Upgrades deprecated <see cref="TextBoxBase" /> properties.
    /// </summary>
    public virtual void MakeUpgradable()
    {
        // Text that uses variables stays on Shrink, and so does text that Shrink is currently
        // reducing. Only a Shrink setting with no visible effect becomes Resize here.
        if (Autofit == Autofit.Shrink && !TextIsShrunkByShape && !GetVariablesUsedInText().Any())
        {
            Autofit = Autofit.Resize;
        }
    }

    /// <summary>
    /// The primary language writes PrimaryLanguageText, and any other language goes into
    /// LocalizedTextString with its optional checksum. A change notification is raised only for the
    /// display language, but the shape and its paragraphs are marked dirty every time.
    /// </summary>
    public void SetLocalizedTextForLanguage(ILanguage language, string text, string sourceChecksum = null)
    {
        ResetPlainText();

        if (Equals(language, Project.Languages.PrimaryLanguage))
        {
            PrimaryLanguageText = text;
        }
        else
        {
            LocalizedTextString.Set(language, text, sourceChecksum);
        }

        // This check is separate from the primary-language branch, so a language that is both
        // primary and display is stored and also raises the notification.
        if (Equals(language, Project.Languages.DisplayLanguage))
        {
            NotifyTextChanged();
        }

        MakeDirty();
        MakeParagraphsDirty();
    }

    #endregion

    /// <summary>
    /// A value indicating whether the IsShrink autofit setting is currently shrinking the text.
    /// </summary>
    public bool TextIsShrunkByShape
    {
        // Returns false early for non-Shrink or blank text, which avoids building and laying out a
        // reader.
        get
        {
            if (Autofit != Autofit.Shrink || string.IsNullOrWhiteSpace(InternalText))
            {
                return false;
            }

            using var reader = CreateTextReaderWith(InternalText, TextAutofit.Shrink);
            // The reader is laid out with Shrink, and its LayoutScale is compared to 1.0 within
            // 0.00001. For example, 0.85 gives true and 0.999995 gives false.
            return FloatingPointHelper.NotEqual(reader.LayoutScale, 1.0, 0.00001);
        }
    }

    /// <summary>
    /// Shrink with no variables gives false. Resize gives false only while the text overflows, and
    /// every other case gives true. For example, Shrink with variables reaches the last line, where
    /// Autofit != Resize, so it returns true.
    /// </summary>
    public virtual bool IsAutofitUpgradable
    {
        get
        {
            if (Autofit == Autofit.Shrink && !GetVariablesUsedInText().Any())
            {
                return false;
            }

            return Autofit != Autofit.Resize || !TextOverflowsBounds;
        }
    }

    /// <summary>
    /// UpgradeAutofit checks this before forcing WrapText on. Subclasses can return false to keep
    /// their wrap setting.
    /// </summary>
    protected virtual bool ShouldUpgradeWrapText => true;

    /// <summary>
    /// Copies the shape's scale, direction, alignment, wrap and bounds onto a new reader, but uses
    /// the given autofit instead of the shape's own. The caller owns the returned reader, and both
    /// callers dispose it with using.
    /// </summary>
    private ITextReader CreateTextReaderWith(string text, TextAutofit autoFit)
    {
        var reader = new TextReader(this, textStyleFactory: null);
        reader.LoadRtfOrState(text, null, null);
        reader.Document.Scale = DocumentScaleFactor;
        reader.TextDirection = TextDirection;
        reader.VerticalAlignment = VerticalAlign;
        reader.Wrap = WrapText;
        reader.Autofit = autoFit;
        reader.LayoutBounds = LayoutBounds;
        // Layout runs last so that LayoutScale reflects every setting above.
        reader.UpdateLayout();
        return reader;
    }

    #region Word translation

    /// <summary>
    /// No hyperlinks are exposed to word translation, so the fixup below has nothing to do.
    /// </summary>
    IList<WordHyperLink> IWordTranslationUnit.GetWordHyperlinks()
    {
        return new List<WordHyperLink>();
    }

    void IWordTranslationUnit.FixHyperLinks(IList<WordHyperLink> hyperlinks)
    {
    }

    #endregion

    /// <summary>
    /// Snapshot of the inputs for a resize-to-fit result. Equals matches only when every input,
    /// including the rendering engine, is the same as when the snapshot was taken.
    /// </summary>
    internal struct CacheResizeToFitText
    {
        private readonly Rectangle _bounds;
        private readonly IMargins _margins;
        private readonly IMargins _textMargins;
        private readonly string _rtf;
        private readonly bool _wrapText;
        private readonly TextDirection _textDirection;
        private readonly RenderingEngineType _renderingEngine;

        /// <summary>
        /// A null rtf marks the entry as empty, including one built by the public constructor with
        /// a null rtf.
        /// </summary>
        public bool IsEmpty => _rtf == null;

        /// <summary>
        /// An empty entry never matches, so the first comparison after Empty always misses. The rtf
        /// is compared ordinally, so any byte difference in the markup counts.
        /// </summary>
        public bool Equals(Rectangle bounds, IMargins margins, IMargins textMargins, string rtf, bool wrapText, TextDirection textDirection, RenderingEngineType renderingEngine)
        {
            if (IsEmpty)
            {
                return false;
            }

            return _bounds.Equals(bounds) && _margins.Equals(margins) && _textMargins.Equals(textMargins) && _rtf.Equals(rtf, StringComparison.Ordinal) && _wrapText.Equals(wrapText) &&
                   _textDirection == textDirection && _renderingEngine == renderingEngine;
        }

        /// <summary>
        /// The bounds argument is ignored and every field gets a fixed default. This constructor
        /// only serves the Empty value.
        /// </summary>
        private CacheResizeToFitText(Rectangle bounds)
        {
            _bounds = Rectangle.Empty;
            _margins = null;
            _textMargins = null;
            _rtf = null;
            _wrapText = true;
            _textDirection = TextDirection.Horizontal;
            _renderingEngine = TextRenderingEngine.EngineType;
        }

        public CacheResizeToFitText(Rectangle bounds, IMargins margins, IMargins textMargins, string rtf, bool wrapText, TextDirection textDirection)
        {
            // Stores the results of Clone() instead of the caller's margin instances.
            _margins = (IMargins)margins.Clone();
            _bounds = bounds;
            _textMargins = (IMargins)textMargins.Clone();
            _rtf = rtf;
            _wrapText = wrapText;
            _textDirection = textDirection;
            // The engine is captured at construction time. If the current engine differs when
            // Equals is called with it, the cache misses.
            _renderingEngine = TextRenderingEngine.EngineType;
        }

        /// <summary>
        /// Built through the private constructor, so its rtf is null and IsEmpty is true.
        /// </summary>
        public static CacheResizeToFitText Empty = new CacheResizeToFitText(Rectangle.Empty);
    }

    #region Precedent

    /// <summary>
    /// Only the exact, case-sensitive tokens "+major" and "+minor" are replaced; any other name
    /// comes back unchanged. With includeThemeFontSuffix set, the resolved name is wrapped as a
    /// heading or body theme name.
    /// </summary>
    public string MapPlaceholderToFontName(string fontName, bool includeThemeFontSuffix = false)
    {
        if (StringComparer.Ordinal.Equals(fontName, "+major"))
        {
            fontName = includeThemeFontSuffix ? ThemeFontNames.CreateHeadingFontName(MajorFontName) : MajorFontName;
        }
        else if (StringComparer.Ordinal.Equals(fontName, "+minor"))
        {
            fontName = includeThemeFontSuffix ? ThemeFontNames.CreateBodyFontName(MinorFontName) : MinorFontName;
        }

        return fontName;
    }

    /// <summary>
    /// Names tagged as heading or body are cleaned and turn back into a token only if they match
    /// this box's cleaned major or minor font. A plain name becomes a token only when it equals
    /// this box's font and that font differs from the current theme's. For example, if both are
    /// "Arial", the result stays "Arial".
    /// </summary>
    public string MapFontNameToPlaceholder(string fontName)
    {
        if (string.IsNullOrEmpty(fontName))
        {
            return fontName;
        }

        var majorFont = ThemeFontNames.CleanHeadingFontName(MajorFontName);
        var minorFont = ThemeFontNames.CleanBodyFontName(MinorFontName);

        if (ThemeFontNames.IsHeadingFontName(fontName))
        {
            fontName = ThemeFontNames.CleanHeadingFontName(fontName);
            return fontName.Equals(majorFont, StringComparison.Ordinal) ? "+major" : fontName;
        }

        if (ThemeFontNames.IsBodyFontName(fontName))
        {
            fontName = ThemeFontNames.CleanBodyFontName(fontName);
            return fontName.Equals(minorFont, StringComparison.Ordinal) ? "+minor" : fontName;
        }

        if (fontName.Equals(majorFont, StringComparison.Ordinal) && !majorFont.Equals(ProjectProvider.CurrentThemeFonts.MajorFontName, StringComparison.Ordinal))
        {
            return "+major";
        }

        if (fontName.Equals(minorFont, StringComparison.Ordinal) && !minorFont.Equals(ProjectProvider.CurrentThemeFonts.MinorFontName, StringComparison.Ordinal))
        {
            return "+minor";
        }

        return fontName;
    }

    /// <summary>
    /// Uses this order: the Appearance default, then the default of the placeholder this box
    /// inherits from, found recursively, then a theme token ("+major" for titles, "+minor"
    /// otherwise). Every result passes through CleanFont.
    /// </summary>
    public virtual string GetDefaultFontName()
    {
        if (!string.IsNullOrEmpty(Appearance?.DefaultFontName))
        {
            return PlaceholderDefaults.CleanFont(Appearance.DefaultFontName);
        }

        // return first inherited
        if (FindPlaceholder() is not ITextBoxBase place)
        {
            // default for a placeholder that uses its associated theme typeface
            return PlaceholderDefaults.CleanFont(PlaceholderType != PlaceholderType.Title ? "+minor" : "+major");
        }

        // return the inherited format
        return PlaceholderDefaults.CleanFont(place.GetDefaultFontName());
    }
    /// <summary>
    /// Like GetDefaultFontName, except that an Appearance font is resolved against the drawing
    /// theme's fonts, or this box's ThemeFonts when those are null.
    /// </summary>
    public string GetLegacyFontName(DrawingTheme drawingTheme)
    {
        if (!string.IsNullOrEmpty(Appearance.DefaultFontName))
        {
            return (drawingTheme.ThemeFonts ?? ThemeFonts).MapPlaceholderToFontName(PlaceholderDefaults.CleanFont(Appearance.DefaultFontName));
        }

        // return first inherited
        if (FindPlaceholder() is not ITextBoxBase place)
        {
            // default for a placeholder that uses its associated theme typeface
            return PlaceholderDefaults.CleanFont(PlaceholderType != PlaceholderType.Title ? "+minor" : "+major");
        }

        // return the inherited format
        return PlaceholderDefaults.CleanFont(place.GetLegacyFontName(drawingTheme));
    }

    #endregion

    /// <summary>
    /// Returns the <see cref="TextBoxBase"></see> and all child text boxes
    /// </summary>
    protected virtual IEnumerable<IFindReplaceTextTarget> GetFindReplaceTextTargets()
    {
        // Only this box is a target here. Subclasses override this to add their child text boxes.
        return new List<IFindReplaceTextTarget>
        {
            new FindReplaceTextTarget(this)
        };
    }


    /// <summary>
    /// Clears the cache created by <see cref="GetVariablesUsedInText"/>
    /// </summary>
    /// <remarks>
    /// Subclasses are responsible for calling this when data used by <see cref="GetVariablesUsedInText"/> changes.
    /// </remarks>
    protected void ClearTextVariablesCache()
    {
        // GetVariablesUsedInText feeds the decisions in MakeUpgradable, IsAutofitUpgradable and
        // UpgradeAutofit, so a stale cache would affect all three.
        textVariablesCache = null;
    }

    #region Find and Replace

    IFindReplaceTextOperation IFindReplaceTextProvider.Begin()
    {
        // Invalid targets are filtered out before the operation starts.
        return new FindReplaceTextOperation(GetFindReplaceTextTargets().Where(target => target.Valid));
    }

    /// <summary>
    /// Returns the sum of the values from each Replace call across all valid targets. Every change
    /// is recorded in one undo group named with the Replace resource.
    /// </summary>
    int IFindReplaceTextProvider.ReplaceAll(string pattern, string replacement, RichTextBoxFinds options)
    {
        var capturedShapes = new List<object>();

        using (var undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.Replace))
        {
            return GetFindReplaceTextTargets().Where(target => target.Valid).Sum(target =>
                FindReplaceTextHelper.Replace(target.DocumentState, target.PlainText, pattern, replacement, options, document =>
                {
                    // Several targets or repeated callbacks can share one history target. The list
                    // ensures each one is added to the undo group once, before its first SetText.
                    if (!capturedShapes.Contains(target.HistoryTarget))
                    {
                        undoGroup.Add(target.HistoryTarget);
                        capturedShapes.Add(target.HistoryTarget);
                    }

                    target.SetText(document);
                }));
        }
    }

    #endregion

    #region Upgrading of legacy properties

    /// <summary>
    /// Child results are OR-ed into changed. Writing the shrink scale into the text does not by
    /// itself set changed.
    /// </summary>
    public override bool UpgradeAutofit()
    {
        var changed = false;

        // Upgrade all child Textbox objects
        foreach (var state in States) // Including layout
        {
            foreach (var shape in state.Shapes)
            {
                foreach (var textBox in shape.GetShapeWithStateShapes().OfType<ITextBoxBase>())
                {
                    changed |= textBox.UpgradeAutofit();
                }
            }
        }

        // If Autofit = Autofit.Shrink, the current shrink scale is applied to the text itself.
        if (Autofit == Autofit.Shrink && !GetVariablesUsedInText().Any())
        {
            // For example, a scale of 0.8 turns 20 pt text into 16 pt text. A placeholder's
            // default font size also goes from 20 to 16, on both the box and its Appearance.
            using var reader = CreateTextReaderWith(InternalText, TextAutofit.Shrink);
            var scale = reader.LayoutScale;

            if (FloatingPointHelper.NotEqual(scale, 1.0, 0.00001))
            {
                if (!string.IsNullOrEmpty(InternalText))
                {
                    InternalText = TextDocument.ScaleTextExplicit(InternalText, scale, this);
                }

                if (this is IPlaceholder)
                {
                    var fontSize = GetDefaultFontSize() * scale;
                    SetDefaultFontSize(fontSize);
                    Appearance.SetDefaultFontSize(fontSize);
                }
            }
        }

        // After any shrink scale has been written into the text, Shrink is replaced by Resize, so
        // the next block also runs for former Shrink boxes.
        if (autofit == Autofit.Shrink)
        {
            Autofit = Autofit.Resize;
        }

        if (Autofit == Autofit.Resize)
        {
            // changed records whether the text overflowed before wrapping was turned on.
            // UserDefinedSize is read before and written back after the WrapText change, so the
            // box keeps its size.
            if (!WrapText)
            {
                // The text editor will fix resize to shape
                changed |= TextOverflowsBounds;

                var userDefinedSize = UserDefinedSize;

                if (ShouldUpgradeWrapText)
                {
                    WrapText = true;
                }

                UserDefinedSize = userDefinedSize;
            }

            // Overflowing text under Resize has scrolling turned off.
            if (TextOverflowsBounds)
            {
                ScrollOnOverflow = false;
            }
        }

        return changed;
    }

    /// <summary>
    /// Downgrades deprecated widow control properties for previous versions
    /// </summary>
    public override void DowngradeAutofit()
    {
    }

    #endregion

    #region Scaling

    /// <summary>
    /// Scales the main text and every localized string with the same block style, built from the
    /// default line spacing rule and the slide's style factory. The default font size is scaled
    /// next, then the default spacing and margins; those hooks do nothing here unless a subclass
    /// overrides them.
    /// </summary>
    public override void ScaleText(float scale)
    {
        base.ScaleText(scale);

        var blockStyle = new BlockStyle
                         {
                             LineSpacingRule = DefaultLineSpacingRule,
                             TextStyleFactory = new TextStyleFactory(Slide)
                         };

        if (!string.IsNullOrEmpty(InternalText))
        {
            InternalText = TextDocument.ScaleText(InternalText, scale, blockStyle);
        }

        LocalizedTextString.ScaleText(scale, blockStyle);

        ScaleDefaultFontSize(scale);

        ScaleDefaultSpacingBefore(scale);
        ScaleDefaultSpacingAfter(scale);
        ScaleDefaultLineSpacing(scale);

        ScaleDefaultFirstLineMargin(scale);
        ScaleDefaultLeadingMargin(scale);
    }

    public virtual void ScaleDefaultSpacingBefore(float scale)
    {
    }

    public virtual void ScaleDefaultSpacingAfter(float scale)
    {
    }

    public virtual void ScaleDefaultLineSpacing(float scale)
    {
    }

    public virtual void ScaleDefaultFirstLineMargin(float scale)
    {
    }

    public virtual void ScaleDefaultLeadingMargin(float scale)
    {
    }

    #endregion

    #region Render / Publish Data

    /// <summary>
    /// Carries the factor used to scale text styles for a different slide size.
    /// </summary>
    private struct TextScaleInfo
    {
        // Source size is relative to the slide size of the document.
        // As the document is scaled to produce various new slide sizes for the title text
        // box, we need to scale the text as well...
        public float sourceScaleFactor;
    }

    /// <summary>
    /// A factor of exactly 1 returns the input sequence without cloning. Any other factor scales
    /// clones, so the caller's styles are left as they were. For example, with 0.5 each clone is
    /// scaled by half.
    /// </summary>
    private static IEnumerable<ITextStyle> ScaleTextByDocumentSize(IEnumerable<ITextStyle> textStyles, ref TextScaleInfo a)
    {
        if (a.sourceScaleFactor == 1)
        {
            return textStyles;
        }

        var result = new List<ITextStyle>();

        foreach (var ts in textStyles)
        {
            var clone = (ITextStyle)ts.Clone();
            clone.Scale(a.sourceScaleFactor);
            result.Add(clone);
        }

        return result;
    }

    private struct HyperlinkContext
    {
        public ITextBoxBase box;
        public bwStageObject stageObj;
        public ShapeStateAdornment adornment;
        public IShapeStateInfo shapeState;
    }

    /// <summary>
    /// Returns at once for boxes that are not ITextBox. Otherwise it adds the box's own hyperlinks,
    /// and the slide shape's hyperlinks too, but only with no adornment and in the initial state.
    /// </summary>
    private static void AddTextBoxBaseHyperlinks(bwTextData textData, ref HyperlinkContext a)
    {
        if (a.box is not ITextBox textBox)
        {
            return;
        }

        // Don't use shape state text box data, instance hyperlinks must use shape hyperlinks
        // and prior shape state hyperlinks
        textBox.AddHyperlinks(a.stageObj, textData, textBox.Hyperlinks);

        if (a.adornment == ShapeStateAdornment.None && a.shapeState.Name == a.shapeState.ShapeOnSlide.InitialState)
        {
            // A slide shape that is not an ITextBox gives null hyperlinks through the conditional
            // access.
            textBox.AddHyperlinks(a.stageObj, textData, (a.shapeState.ShapeOnSlide as ITextBox)?.Hyperlinks);
        }
    }

    #endregion

    #region Undo restore state

    /// <summary>
    /// Represents the saved text state of a text box used to restore or undo changes.
    /// </summary>
    internal sealed class TextRestoreState : ShapeRestoreState
    {
        public string Text { get; set; }

        public Autofit Autofit { get; set; }

        public TextDirection TextDirection { get; set; }

        public VerticalAlign VerticalAlign { get; set; }

        public Dictionary<string, string> localizedText;
    }

    #endregion Undo restore state
}
