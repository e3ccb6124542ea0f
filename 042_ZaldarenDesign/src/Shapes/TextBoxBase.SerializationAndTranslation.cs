/*
 * Saves and restores a text box's paragraphs, formatting, margins and alignment through custom
 * serialization. It also snapshots text for undo, relinks the deserialized paragraphs to their
 * owner, binds paragraph timeline layers, and exposes the text to search, the text formatter,
 * variable renaming and translation. The readOldMargins flag is the shared state that joins the
 * two serialization stages. It is cleared when object data is set, raised by the per-entry reader
 * when obsolete margin keys appear, and read in OnDeserializationComplete to run UpgradeText.
 * Translation sources always go through a freshly created TextReader over the primary-language
 * text, and translation targets come in through TranslationTarget or SetTranslationTarget.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.Issues.Internal;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Properties;
using static Zaldaren.Design.Slides;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Serilog;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Base class for in-built text boxes of a placeholder
/// </summary>
public abstract partial class TextBoxBase : Shape, ITextBoxBase, ITextBoxBasePrivateData, IImportComplete
{
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // When Appearance reports a copy operation, the public getters' values are written instead
        // of the raw backing fields, so the copy carries the values the shape currently shows. A
        // null Appearance means no copy.
        var copy = Appearance?.IsCopyOperation(context) == true;

        info.AddValue(nameof(paragraphs), paragraphs);
        info.AddValue(nameof(autofit), copy ? Autofit : autofit);
        // In a copy, the bool getters are turned back into BoolState so that the stored type
        // matches what the reader casts to.
        info.AddValue(nameof(scrollOnOverflow), copy ? DataModelExtensions.ToBoolState(ScrollOnOverflow) : scrollOnOverflow);
        info.AddValue(nameof(textshadow), copy ? DataModelExtensions.ToBoolState(TextShadow) : textshadow);
        // The key "_wraptext" must stay equal to the key that SetObjectData(info) reads back.
        info.AddValue("_wraptext", copy ? DataModelExtensions.ToBoolState(WrapText) : wrapText);
        info.AddValue(nameof(plaintext), plaintext);
        info.AddValue("localizedPlainText", localizedPlainTextString);
        info.AddValue(nameof(localizedParagraphs), localizedParagraphs);
        // The issue finder is stored under "issues", and the entry reader points it back at this
        // text box.
        info.AddValue("issues", issueFinder);

        info.AddValue("margins", margins);
        // This key is read back in SetObjectData(info), not in the per-entry reader, so that a
        // file without it gets a default.
        info.AddValue("margCalcType", marginCalcType);

        info.AddValue("rtl", rightToLeft);
        // Underscore-prefixed keys are the current margin format. The unprefixed keys are only
        // recognised on read, as obsolete ones.
        info.AddValue("_textmarginleft", copy ? TextMarginLeft : _textMarginLeft);
        info.AddValue("_textmarginright", copy ? TextMarginRight : _textMarginRight);
        info.AddValue("_textmargintop", copy ? TextMarginTop : _textMarginTop);
        info.AddValue("_textmarginbottom", copy ? TextMarginBottom : _textMarginBottom);

        info.AddValue("defhorizalign", copy ? DefaultHorizontalAlign : defHorizontalAlign); 

        // Placeholder shapes store the raw horizontal alignment even during a copy. Other shapes
        // store the getter's value in a copy.
        if (this is IPlaceholderShape)
            info.AddValue("horizontalalign", horizontalAlign);
        else
            info.AddValue("horizontalalign", copy ? HorizontalAlign : horizontalAlign);

        info.AddValue("verticalalign", copy ? VerticalAlign : verticalAlign);
        info.AddValue("textDirection", copy ? TextDirection : textDirection);
        info.AddValue("textbounds", textBounds);
        info.AddValue("lastresizeddefaultfontname", lastResizedDefaultFontName);
        info.AddValue("lastresizeddefaultfontsize", lastResizedDefaultFontSize);
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Cleared before the base reads entries, so that only obsolete keys found in this stream
        // can trigger UpgradeText later.
        readOldMargins = false;
        base.SetObjectData(info, context);

        // Files that lack this key fall back to Bounds margins, as the XML reader does.
        marginCalcType = Serialization.TryGetValue(info, "margCalcType", MarginCalculationType.Bounds);
        // The current field value is the default, so a missing key leaves wrap text unchanged.
        wrapText = Serialization.TryGetValue(info, "_wraptext", wrapText);

        //WordArt 
        if (horizontalAlign != HorizontalAlign.NotSet || verticalAlign != VerticalAlign.NotSet)
            return;

        // -1 is used as a sentinel to detect a missing "contentalign" key. This conversion only
        // runs when both alignments are still NotSet.
        const ContentAlignment unsetAlignment = (ContentAlignment)(-1);

        var wordArtAlign = Serialization.TryGetValue(info, "contentalign", unsetAlignment);

        if (wordArtAlign == unsetAlignment)
            return;

        // Each ContentAlignment splits into a row and a column. For example, MiddleRight gives
        // middle and not left or center, so it becomes VerticalAlign.Middle and
        // HorizontalAlign.Right. Any Bottom value falls through to VerticalAlign.Bottom.
        var top = wordArtAlign is ContentAlignment.TopLeft or ContentAlignment.TopCenter or ContentAlignment.TopRight;
        var middle = wordArtAlign is ContentAlignment.MiddleLeft or ContentAlignment.MiddleCenter or ContentAlignment.MiddleRight;

        var left = wordArtAlign is ContentAlignment.TopLeft or ContentAlignment.MiddleLeft or ContentAlignment.BottomLeft;
        var center = wordArtAlign is ContentAlignment.TopCenter or ContentAlignment.MiddleCenter or ContentAlignment.BottomCenter;

        verticalAlign = top ? VerticalAlign.Top : middle ? VerticalAlign.Middle : VerticalAlign.Bottom;

        horizontalAlign = left ? HorizontalAlign.Left : center ? HorizontalAlign.Center : HorizontalAlign.Right;
    }

    /// <summary>
    /// Returns true once an entry has been consumed, so the caller can stop. The base class gets
    /// the first chance at every entry.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;

        object t;

        if ((t = Serialization.GetValue(entry, nameof(paragraphs))) != null)
        {
            paragraphs = (ParagraphCollection)t;
            return true;
        }

        if ((t = Serialization.GetValue(entry, nameof(autofit))) != null)
        {
            autofit = (Autofit)t;
            return true;
        }

        if ((t = Serialization.GetValue(entry, nameof(scrollOnOverflow))) != null)
        {
            scrollOnOverflow = (BoolState)t;
            return true;
        }

        if ((t = Serialization.GetValue(entry, nameof(textshadow))) != null)
        {
            textshadow = (BoolState)t;
            return true;
        }

        if (Serialization.GetString(entry, c, nameof(plaintext), ref plaintext))
            return true;

        if ((t = Serialization.GetValue(entry, "localizedPlainText")) != null)
            localizedPlainTextString = (Localization.Properties.LocalizedString)t;
        
        if ((t = Serialization.GetValue(entry, nameof(localizedParagraphs))) != null)
            localizedParagraphs = (Localization.Properties.LocalizedCollection<ParagraphCollection>)t;

        if ((t = Serialization.GetValue(entry, "margins")) != null)
        {
            margins = (IMargins)t;
            return true;
        }

        // The obsolete unprefixed margin keys set readOldMargins, which makes
        // OnDeserializationComplete run UpgradeText.
        if (Serialization.GetInt32(entry, c, "textmarginleft", ref _textMarginLeft))
        {
            //replace obsolete margins with new margins later (OnDeserializationCompleted)
            readOldMargins = true;
            return true;
        }

        // Each entry has one name, so at most one of these reads succeeds. The short-circuit just
        // stops at that one.
        if (Serialization.GetInt32(entry, c, "textmarginright", ref _textMarginRight) ||
            Serialization.GetInt32(entry, c, "textmargintop", ref _textMarginTop) ||
            Serialization.GetInt32(entry, c, "textmarginbottom", ref _textMarginBottom))
        {
            //replace obsolete margins with new margins later (OnDeserializationCompleted)
            readOldMargins = true;
            return true;
        }

        if (Serialization.GetInt32(entry, c, "_textmarginleft", ref _textMarginLeft))
            return true;

        if (Serialization.GetInt32(entry, c, "_textmarginright", ref _textMarginRight))
            return true;

        if (Serialization.GetInt32(entry, c, "_textmargintop", ref _textMarginTop))
            return true;

        if (Serialization.GetInt32(entry, c, "_textmarginbottom", ref _textMarginBottom))
            return true;

        if ((t = Serialization.GetValue(entry, "defhorizalign")) != null)
        {
            defHorizontalAlign = (HorizontalAlign)t;
            return true;
        }

        if ((t = Serialization.GetValue(entry, "horizontalalign")) != null)
        {
            horizontalAlign = (HorizontalAlign)t;
            return true;
        }

        if ((t = Serialization.GetValue(entry, "verticalalign")) != null)
        {
            verticalAlign = (VerticalAlign)t;
            return true;
        }

        if ((t = Serialization.GetValue(entry, "textDirection")) != null)
        {
            textDirection = (TextDirection)t;
            return true;
        }

        if (Serialization.GetRectangleF(entry, c, "textbounds", ref textBounds))
            return true;

        if (Serialization.GetString(entry, c, "lastresizeddefaultfontname", ref lastResizedDefaultFontName))
            return true;

        if (Serialization.GetSingle(entry, c, "lastresizeddefaultfontsize", ref lastResizedDefaultFontSize))
            return true;

        var b = false;

        // The value is read into a local and only then copied into rightToLeft.
        if (Serialization.GetBoolean(entry, c, "rtl", ref b))
        {
            rightToLeft = b;
            return true;
        }

        if ((t = Serialization.GetValue(entry, "issues")) == null)
            return false;

        // The deserialized finder is re-pointed at this text box.
        issueFinder = (TextBoxBaseIssueFinder)t;
        issueFinder.TextBox = this;

        return false;
    }

    /// <summary>
    /// A text-specific restore state is only used when the text can be formatted. Otherwise the
    /// shape's base state is enough.
    /// </summary>
    protected override ShapeRestoreState GetRestoreState()
    {
        if (!CanFormatText)
            return base.GetRestoreState();

        return new TextRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRestoreState rState)
    {
        base.SaveRestorePoint(rState);

        if (rState is not TextRestoreState trState)
            return;

        trState.Text = InternalText;
        trState.Autofit = Autofit;
        trState.TextDirection = TextDirection;
        trState.VerticalAlign = VerticalAlign;

        // ToDictionary copies the localized values into a new dictionary. Later edits to
        // LocalizedTextString therefore leave the snapshot unchanged.
        if (Project.IsMultiLanguageProject)
            trState.localizedText = LocalizedTextString.Values.ToDictionary(value => value.Key, value => value.Value);
    }

    protected override bool MovedOnRestore(ShapeRestoreState rstate)
    {
        if (base.MovedOnRestore(rstate))
            return true;

        // A text or autofit change against the snapshot counts as a move on restore, the same as a
        // base geometry change.
        return rstate is TextRestoreState trState && (trState.Text != InternalText || trState.Autofit != Autofit);
    }

    protected override void OnRestored(ShapeRestoredEventArgs e)
    {
        base.OnRestored(e);

        if (e.RestoreState is TextRestoreState trState)
        {
            if (trState.localizedText is { } && Project.IsMultiLanguageProject)
            {
                // Both sides are ordered by key so that dictionary enumeration order can't make
                // equal contents look different. A difference raises a text-changed notification.
                var equal = LocalizedTextString.Values.OrderBy(x => x.Key).SequenceEqual(trState.localizedText.OrderBy(x => x.Key));

                if (!equal)
                    NotifyTextChanged();
            }
        }
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);

        // Deserialized paragraph collections need their back-reference to this owner set again.
        // That applies to the primary collection and to every localized one.
        if (paragraphs is not null)
            paragraphs.TextBox = this;

        localizedParagraphs?.OnDeserialization(sender);

        if (localizedParagraphs is null)
            return;

        using var enumerator = localizedParagraphs.Values.GetEnumerator();

        while (enumerator.MoveNext())
        {
            // Each value in the localized collection is one language's ParagraphCollection.
            var kv = enumerator.Current;
            kv.Value.TextBox = this;
        }
    }

    /// <summary>
    /// these should only be virtual if super attributes were not serialized with the class originally, ie. upgrading formats
    /// </summary>
    protected virtual bool ShouldUpgradeText() => readOldMargins;

    /// <summary>
    /// Converts text from the older format when the converter accepts it. Any Aharoni default font
    /// is replaced with Arial. The primary paragraphs are marked dirty when first-level animations
    /// exist, so that they are rebuilt.
    /// </summary>
    protected virtual void UpgradeText()
    {
        if (!TextImportConverter.CanConvert(InternalText))
            return;

        var converter = new TextImportConverter(InternalText, Slide, this);
        InternalText = converter.Convert(false);

        if (DefaultFontName.Contains(@"Aharoni", StringComparison.Ordinal))
            Appearance.DefaultFontName = @"Arial";

        if (HasFirstLevelAnimations)
            PrimaryParagraphs.MakeDirty();
    }
        
    protected override ShapeLayer CreateShapeLayer(Layers layers, IShape shape)
    {
        var layer = base.CreateShapeLayer(layers, shape);

        // Only text box layers need first-level setup. Any other layer is returned as the base
        // created it.
        if (layer is not TextBoxBaseLayer tLayer)
            return layer;

        // This is a standard function for initialising frame clip when 
        // we run first-level animations.
        tLayer.InitializeFirstLevel();

        // If there are first level animations - restore the paragraphs 
        if (!ShouldDeferParagraphRebuild() && HasFirstLevelAnimations)
            RebuildParagraphsIfNecessary(tLayer);

        return layer;
    }

    public override void OnDeserializationComplete(object sender)
    {
        base.OnDeserializationComplete(sender);

        // Runs after the base completes, so every entry has already been read and readOldMargins
        // is final.
        if (ShouldUpgradeText())
            UpgradeText();

        if (!ShouldDeferParagraphRebuild() && HasFirstLevelAnimations)
            RebuildParagraphsIfNecessary();
    }

    // Bind text box paragraphs with timeline layers 
    public override void BindTimeLayers(Zaldaren.Drawing.Imaging.Layers parentLayer)
    {
        // The paragraphs are rebuilt before binding, so that their time layer contexts exist when
        // they are added to the parent.
        if (!ShouldDeferParagraphRebuild() && HasFirstLevelAnimations)
            RebuildParagraphsIfNecessary();

        base.BindTimeLayers(parentLayer);

        if (parentLayer is null || Paragraphs == null)
            return;

        // Iterates over an array snapshot of the paragraphs rather than the live collection.
        var paragraphs = Paragraphs.ToArray();

        foreach (var p in paragraphs)
        {
            foreach (var context in p.TimeLayerContexts.Layers)
            {
                // Skips contexts already in the parent, so that repeated binding doesn't add them
                // twice.
                if (parentLayer.Contains(context))
                    continue;

                parentLayer.Add(context);
            }
        }
    }

    public override bool HasChildren => HasFirstLevelAnimations;

    /// <summary>
    /// The children are the paragraphs that implement ITime. When there are no paragraphs, the
    /// timeline's Empty list is returned.
    /// </summary>
    public override IList<ITime> GetChildrenAsITime() => Paragraphs?.OfType<ITime>().ToList() ?? Zaldaren.Timeline.Model.TimelineService.Empty;
}

public abstract partial class TextBoxBase : ISupportsSearching
{
    /// <summary>
    /// Returns null when there is no text, instead of an empty string.
    /// </summary>
    string ISupportsSearching.SearchString => HasText ? PlainText : null;

    string ISupportsSearching.SearchStringForLanguage(ILanguage language) => HasText ? GetPlainTextForLanguage(language) : null;
}

public abstract partial class TextBoxBase : ITextFormatter
{

    void ITextFormatter.NotifyEditing() { NotifyEditing(); }

    void ITextFormatter.NotifyEdited() { NotifyEdited(); }

    ThemeColorScheme ITextFormatter.ColorScheme => TextColorScheme;

    string ITextFormatter.EditText => EditText;

    void ITextFormatter.SetEditText(string text, Color? defaultForeColor, IThemeColors themeColors, ThemeColorScheme colorScheme)
    {
        // The text is formatted with a theme built from the given colors and scheme plus this
        // shape's theme fonts and slide text styles.
        EditText = FormatText(text, new DrawingTheme(themeColors, colorScheme, ThemeFonts, Slide.TextStyles));
    }

    public virtual bool SpellCheck => !Project.HideSpellCheckErrors;
}

public abstract partial class TextBoxBase
{
    public override List<Guid> GetVariableGuids()
    {
        var variables = base.GetVariableGuids();

        if (!Project.Supports(ProjectFeature.VariableText))
            return variables;

        // Scans the plain text for variable references, matching across lines and without
        // culture-specific rules.
        var matches = Regex.Matches(PlainText, Variables.VarRefRegex, RegexOptions.Multiline | RegexOptions.CultureInvariant);

        foreach (Match match in matches)
        {
            // The name comes from the first capture group. The other branch strips percent signs
            // from the whole match instead.
            var varName = match.Groups.Count > 0 ? match.Groups[1].Value : match.Groups[0].Value.Replace(@"%", "", StringComparison.Ordinal);

            var variable = Project.Variables.GetVariableByName(varName);

            // Names that don't resolve to a project variable are skipped. A variable referenced
            // twice is added twice.
            if (variable is null)
                continue;

            variables.Add(variable.Guid);
        }

        return variables;
    }

    /// <summary>Replace reference to variable %oldName% to %newName%</summary>
    public override void RenameVariable(IVariable variable, string oldName, string newName)
    {
        base.RenameVariable(variable, oldName, newName);

        // Names that differ only in case are skipped. For example, renaming "score" to "Score"
        // changes nothing here.
        if (string.Compare(oldName, newName, StringComparison.CurrentCultureIgnoreCase) == 0 || !Project.Supports(ProjectFeature.VariableText))
            return;

        // get raw rtf data
        var text = DisplayText;

        // Returns early when the text has no percent sign, because then it can't hold a %name%
        // reference.
        if (!text.Contains(@"%", StringComparison.Ordinal))
            return;

        var findText = "%" + oldName + "%";
        var replText = "%" + newName + "%";

        // replace text using Rtf rather than plaintext
        // we don't need to restore spelling suggestions afterwards
        using var t = new TextEditor(this);

        // The rich text is loaded into an editor so that the replacement keeps formatting, which a
        // plain-text replace would lose.
        t.LoadRtfOrState(text);
        t.Control.SelectAll();

        // Each search restarts at 0 after a replacement. The names differ ignoring case, so a
        // replaced span never matches findText again. For example, "%a%" becomes "%b%".
        var start = t.Control.Document.Text.IndexOf(findText, 0, StringComparison.CurrentCultureIgnoreCase);

        while (start != -1)
        {
            t.Control.Select(start, findText.Length);
            t.Control.Document.Selection.Text = replText;
            start = t.Control.Document.Text.IndexOf(findText, 0, StringComparison.CurrentCultureIgnoreCase);
        }

        // Both the rich editor state and the plain text are written back, so they stay in step.
        EditText = t.Control.Document.State;
        PlainText = t.Control.Document.Text;
    }
}

public abstract partial class TextBoxBase : IShape, IFocus
{
    #region IImportComplete Members

    public void OnImportComplete(object sender)
    {
        // Import completion is only forwarded when the paragraph collection supports it.
        if (Paragraphs is IImportComplete importComplete)
            importComplete.OnImportComplete(sender);
    }

    #endregion IImportComplete Members

    #region IFocus Members

    void IFocus.OnGotFocus()
    {
        Paragraphs?.AddTimeLayers();
    }

    void IFocus.OnLostFocus()
    {

    }
    #endregion
}

public abstract partial class TextBoxBase : ITranslationUnitWithNotificationProvider, ITranslationUnitWithNotification, ITranslationTextUnit, ITranslationUnit, ITranslationUnitIdentity, IWordTranslationUnit, IXliffTranslationUnit
{
    TranslationUnitLoadResult IXliffTranslationUnit.LoadResult
    {
        get => translationUnitLoadResult;
        set => translationUnitLoadResult = value;
    }

    #region ITranslationUnit
    /// <summary>
    /// The translation source is the primary-language text, formatted with the shape's current
    /// drawing theme. Each source property below builds and disposes its own TextReader over it.
    /// </summary>
    protected virtual string TranslationSource => FormatText(PrimaryLanguageText, DrawingTheme);

    string IWordTranslationUnit.SourceRtf { get { using var textReader = new TextReader(this, TranslationSource); return textReader.Rtf; } }
    string ITranslationTextUnit.SourceDocument { get { using var textReader = new TextReader(this, TranslationSource); return textReader.Document.State; } }
    /// <summary>
    /// The checksum is computed over the source document state, not over the plain text.
    /// </summary>
    string ITranslationTextUnit.SourceCheckSum => Zaldaren.Design.Localization.Properties.LocalizedString.CalculateCheckSumForSourceText(((ITranslationTextUnit)this).SourceDocument);

    public string FlattenedSourceDocument
    {
        get { using var textReader = new TextReader(this, TranslationSource); return textReader.Document.FlattenState(FlattenStateOptions.All, new TextStyleFactory(Slide)); }
    }

    string ITranslationTextUnit.SourceText { get { using var textReader = new TextReader(this, TranslationSource); return textReader.Document.Text; } }

    protected virtual string TranslationTarget
    {
        set
        {
            // Skips unchanged text. Otherwise the issue state is saved before the text changes,
            // and listeners are notified afterwards.
            if (InternalText != value)
            {
                IssueFinder.SavePreTranslationState();
                InternalText = value;
                NotifyTextChanged();
            }
        }
    }

    ITranslationUnitWithNotification ITranslationUnitWithNotificationProvider.TranslationUnitWithNotifications => this;

    void ITranslationUnitWithNotification.BeforeApplyingTranslations(IEnumerable<ITranslationUnit> units)
    {
        // Across a batch, the issue state is saved once before any translation is applied, and
        // issues are reported once after all of them.
        IssueFinder.SavePreTranslationState();
    }

    void ITranslationUnitWithNotification.AfterApplyingTranslations(IEnumerable<ITranslationUnit> units)
    {
        ReportIssues();
    }

    protected virtual void SetTranslationTarget(TranslationArgs args)
    {
        // Font fallback is applied to the translated value before it is stored for its language
        // along with the source checksum.
        using var t = new TextReader(this);
        var processedValue = t.ProcessFontFallback(args.Value, args.FontFallbackAnalytics);

        SetLocalizedTextForLanguage(args.Language, processedValue, args.SourceChecksum);
        // The cached plain text for that language is cleared, and every issue is marked unresolved
        // again.
        LocalizedPlainTextString.Clear(args.Language);

        IssueData.UnResolveAll();
    }

    string IWordTranslationUnit.TargetRtf
    {
        // The incoming RTF is converted to document state before it becomes the target.
        set { using var textReader = new TextReader(this, value); TranslationTarget = textReader.Document.State; }
    }

    string IXliffTranslationUnit.TargetDocument
    {
        set
        {
            TranslationTarget = value;
        }
    }

    string IXliffTranslationUnit.TargetText
    {
        // Only the reader's plain text reaches TranslationTarget, not a rich document state.
        set { using var textReader = new TextReader(this, value); TranslationTarget = textReader.Document.Text; }
    }

    void ITranslationTextUnit.SetTargetDocumentForLanguage(TranslationArgs args)
    {
        SetTranslationTarget(args);
    }

    void ITranslationTextUnit.SetTargetTextForLanguage(TranslationArgs args)
    {
        // The plain text is converted into document state, so that it can take the same path as a
        // document target.
        using var textReader = new TextReader(this, args.Value);
        args.Value = textReader.Document.State;

        ((ITranslationTextUnit)this).SetTargetDocumentForLanguage(args);
    }

    void ITranslationTextUnit.SetSourceCheckSumForAllLanguages() => LocalizedTextString.SetSourceCheckSumForAllLanguages(((ITranslationTextUnit)this).SourceCheckSum);

    string ITranslationTextUnit.GetLocalizedDocumentForLanguage(ILanguage language)
    {
        // The language's localized text is parsed and returned as document state.
        using var textReader = new TextReader(this, GetLocalizedTextForLanguage(language));
        return textReader.Document.State;
    }

    #endregion

    #region ITranslationItem

    TranslationsPath ITranslationUnitIdentity.Path => TranslationsPathFactory.Create(PlayerObjectType.TextLibItem, Slide, UniqueKey);

    string ITranslationUnitIdentity.Id => CommonUtils.GetUniqueKey(Guid);

    string ITranslationUnitIdentity.ParentId => TranslationUnitHelper.GetParentId(Slide);

    string IWordTranslationUnit.ParentDisplayName
    {
        get
        {
            // A shape-state slide is named after its root slide. A subslide is shown as "Root -
            // Sub". All names use the primary language.
            if (Slide is IShapeState shapeState && shapeState.RootSlide != Slide)
                return shapeState.RootSlide.DisplayNameForLanguage(Project.Languages.PrimaryLanguage);

            return Slide is ISubSlide ? (Slide.RootSlide.DisplayNameForLanguage(Project.Languages.PrimaryLanguage) + " - " + Slide.DisplayNameForLanguage(Project.Languages.PrimaryLanguage)) : Slide.DisplayNameForLanguage(Project.Languages.PrimaryLanguage);
        }
    }

    string ITranslationUnitIdentity.DisplayName
    {
        get
        {
            // A shape on a state slide is labelled with both its own name and the state slide's
            // name.
            if (Slide is IShapeState shapeState && shapeState.RootSlide != Slide)
                return string.Format(Properties.Resources.ShapeXOnSlideXstate, DisplayName, Slide.DisplayName);

            return DisplayName;
        }
    }

    public TranslationUnitFormat TranslationUnitFormat => TranslationUnitFormatHelper.FormatFromText(TranslationSource);

    /// <summary>
    /// Placeholders, shapes with states and shapes whose source text is empty are left out of
    /// translation.
    /// </summary>
    public virtual bool ShouldBeTranslated => this is not IPlaceholder && !HasStates && !string.IsNullOrEmpty(((ITranslationTextUnit)this).SourceText);
    #endregion

    /// <summary>
    /// The metadata is marked as a correct answer only when the root shape has scoring data and
    /// that instance reports Correct.
    /// </summary>
    public TranslationMetaData MetaData => RootShape is IScoringDataProvider { HasScoringData: true } provider && provider.GetScoringDataInstance().Correct
            ? new TranslationMetaData(this) { CorrectAnswer = new TranslationMetaData.CorrectAnswerData() }
            : new TranslationMetaData(this);

    /// <summary>
    /// Groups by the subslide key when there is one, and otherwise by the translation path's jump
    /// context id.
    /// </summary>
    public IEnumerable<string> GroupIds => new List<string> { TranslationUnitHelper.GetSubSlide(Slide)?.UniqueKey ?? ((ITranslationUnitIdentity)this).Path.JumpToContextId };
}

public abstract partial class TextBoxBase
{
    public bool TextOverflowsBounds
    {
        get
        {
            // Only shrink autofit with non-blank text can overflow. Every other case reports
            // false.
            if (Autofit != Autofit.Shrink || string.IsNullOrWhiteSpace(EditingContextPlainText))
                return false;

            // The text is laid out with unbounded autofit. It overflows when that layout no longer
            // fits inside the shape's layout bounds.
            using var reader = CreateTextReaderWith(DisplayText, TextAutofit.Unbounded);
            var layoutBounds = LayoutBounds;
            return !layoutBounds.Contains(reader.LayoutBounds);
        }
    }
}
