/*
 * Provides the editable title or description text of a marker shape, with most of its state stored
 * on the owning marker. Initialize links the box to its marker and type, and many members then
 * read the marker without a null check, so it must run before use. Text, bounds, slide, shapes,
 * colors and translations are read from or written to the marker's title or description members,
 * chosen by TextBoxType. Changes made to the box, such as edits, moves or invalidation, are pushed
 * back to the marker, which is then marked dirty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Shapes;

[Serializable]
public sealed class MarkerTextBox : TextBox, IMarkerTextBox, ISupportsSearching, ITranslationTextUnit, ITextFormatter
{
    /// <summary>
    /// Element name returned by XName for this shape's XML form.
    /// </summary>
    public const string LocalName = "markerTextBox";

    protected override XName XName => LocalName;

    public IMarkerShape Marker { get; set; }
    public MarkerTextBoxType TextBoxType { get; internal set; }

    /// <summary>
    /// A pasted box gets a fresh Guid and a new layer bound to the target slide's layer collection.
    /// Its cached plain text is then reset so that it is rebuilt from the current text.
    /// </summary>
    public override void Paste(ShapePasteEventArgs e)
    {
        var slide = e.Slide;
        Guid = Guid.NewGuid();
        PasteTriggers(null);

        // The layer is built by reflection with the arguments (Layers, this), so LayerType must
        // keep a public constructor taking exactly those two arguments.
        Layer = (ShapeLayer)Activator.CreateInstance(LayerType, slide.Shapes.Layers, this);

        ResetPlainText();
    }

    public override bool DeleteIfEmpty => false;

    public override bool DisplayAnimationsButton => false;

    /// <summary>
    /// Starting an inline edit selects the owning marker rather than the box on its own, while
    /// every other reason goes through the normal selection.
    /// </summary>
    public override void SelectOnly(ulong reason)
    {
        if (reason == ShapeSelectionReason.InlineEdit)
        {
            Marker.SelectOnly(reason);
        }
        else
        {
            base.SelectOnly(reason);
        }
    }

    public override VerticalAlign VerticalAlign
    {
        // The alignment is fixed by box type: the title is top-centered, the description is top.
        // Values assigned through the setter are stored but never returned here.
        get => TextBoxType is MarkerTextBoxType.Title ? VerticalAlign.TopCentered : VerticalAlign.Top;
        set => base.VerticalAlign = value;
    }

    public override int DefaultTextMarginLeft => 0;

    public override int DefaultTextMarginTop => 0;

    public override int DefaultTextMarginRight => 0;

    public override int DefaultTextMarginBottom => 0;

    protected override IMargins GetDefaultMargins()
    {
        return new Margins(0, 0, 0, 0);
    }

    public override bool SupportsStates => false;

    /// <summary>
    /// The marker is the only inline shape reported.
    /// </summary>
    public override IList<IShape> GetInlineShapes()
    {
        return new List<IShape>{Marker};
    }

    protected override void OnHideTextChanged(EventArgs e)
    {
        base.OnHideTextChanged(e);
        // Hiding or showing the text changes how the marker draws, so the marker is marked dirty
        // as well.
        Marker.MakeDirty(true);
    }

    public override bool SupportsEffect(VisualEffect effect)
    {
        return false;
    }

    /// <summary>
    /// Both box types reject AllCaps, Subscript, Superscript and InitialCaps, and the title also
    /// rejects Strikethrough. For example, Strikethrough returns false for a title and true for a
    /// description.
    /// </summary>
    public override bool SupportsFontStyle(EditorFontStyle fstyle)
    {
        if(TextBoxType is MarkerTextBoxType.Title && fstyle is EditorFontStyle.Strikethrough)
        {
            return false;            
        }

        return fstyle is not (EditorFontStyle.AllCaps or EditorFontStyle.Subscript or EditorFontStyle.Superscript or EditorFontStyle.InitialCaps);
    }

    public override bool SupportsParagraphStyle(EditorParagraphStyle pstyle)
    {
        // Bulleted and ordinal lists and pull quotes are rejected, and every other paragraph style
        // is allowed.
        switch (pstyle)
        {
            case EditorParagraphStyle.BulletedList:
            case EditorParagraphStyle.OrdinalList:
                return false;
        }

        return pstyle is not EditorParagraphStyle.PullQuote;
    }

    protected override Type LayerType => typeof(MarkerTextBoxLayer);

    public override ThemeColorScheme ColorScheme
    {
        get
        {
            if (Marker == null)
            {
                return base.ColorScheme;
            }

            // Box and text use the marker's content color scheme, so both follow the marker's
            // appearance.
            return Marker.ContentAppearance.ColorScheme;
        }
    }

    public override ThemeColorScheme TextColorScheme
    {
        get
        {
            if (Marker == null)
            {
                return base.TextColorScheme;
            }

            return Marker.ContentAppearance.ColorScheme;
        }
    }

    public override ThemeColor DefaultForeColor
    {
        get
        {
            if (Marker != null)
            {
                var a = Marker.ContentAppearance;

                // The marker's default fore color is used unless it is ThemeColor.Empty, in which
                // case its plain ForeColor is used. While a marker is set, a value stored through
                // the setter is not returned.
                return a.DefaultForeColor != ThemeColor.Empty ? a.DefaultForeColor : a.ForeColor;
            }

            return base.DefaultForeColor;
        }
        set => base.DefaultForeColor = value;
    }

    public override bool ShowInTimeline
    {
        get => false;
        set => base.ShowInTimeline = value;
    }

    public override bool CanChangeZOrder => false;

    public override bool CanSize => false;

    public override bool ImmediateEdit => false;

    protected override ISlideBase GetSlideCore()
    {
        return Marker?.Slide;
    }

    /// <summary>
    /// The redraw is passed to the marker only while the marker is alive and its slide has a root
    /// slide. Only the marker area holding this box's text is invalidated.
    /// </summary>
    protected override void OnInvalidated(EventArgs e)
    {
        base.OnInvalidated(e);

        var marker = Marker;

        if (marker != null && !marker.IsDisposed)
        {
            var slide = marker.Slide;
            if (slide is { RootSlide: not null })
            {
                Marker.Invalidate(TextBoxType is MarkerTextBoxType.Title ? Marker.TitleBounds : Marker.DescriptionBounds, DirtyReason.NonVisual);
                Marker.MakeDirty(true, DirtyReason.NonVisual);
            }
        }
    }

    public override IShapeCollection Shapes
    {
        get => Marker?.Shapes;
        set => base.Shapes = value;
    }

    /// <summary>
    /// Reads the marker directly, so Marker must be set.
    /// </summary>
    protected override string EditingContextRawText => TextBoxType is MarkerTextBoxType.Description ? Marker.Description : Marker.Title;

    public override string GetLocalizedTextForLanguage(ILanguage language)
    {
        return TextBoxType is MarkerTextBoxType.Description ? Marker.GetDescriptionForLanguage(language) : Marker.GetTitleForLanguage(language);
    }

    /// <summary>
    /// Multi-language projects always scroll on overflow, because the translated text length may
    /// differ from the source.
    /// </summary>
    public override bool ScrollOnOverflow => Project.IsMultiLanguageProject || base.ScrollOnOverflow;

    /// <summary>
    /// A marker with no slide, or no marker at all, shows the generic "Marker" resource string
    /// instead of its text.
    /// </summary>
    protected override string GetText(DrawingTheme drawingTheme)
    {
        return Marker?.Slide == null ? Zaldaren.Design.Properties.Resources.Marker : GetTextCore(EditingContextRawText);
    }
    protected override void SetText(string value)
    {
        SetTextCore(value);
    }

    /// <summary>
    /// Font unscaling runs before the null check. With no marker the value is dropped. Otherwise it
    /// is stored as the marker's title or description, and the cached plain text is reset after the
    /// marker holds the new value.
    /// </summary>
    protected override void SetTextCore(string value)
    {
        value = UnscaleNonDefaultFonts(value);

        if (Marker == null)
        {
            return;
        }

        if (TextBoxType is MarkerTextBoxType.Title)
        {
            Marker.Title = value;
        }
        else
        {
            Marker.Description = value;
        }

        MakeDirty(true);
        
        ResetPlainText();
    }

    protected override bool GetWrapTextCore()
    {
        return true;
    }

    public override bool DefaultWrapText => true;

    /// <summary>
    /// With a marker set, the box's bounds are the marker's title or description area.
    /// </summary>
    protected internal override RectangleF GetBoundsCore(BoundsArgs e)
    {
        return Marker == null ? base.GetBoundsCore(e) : TextBounds;
    }

   
    /// <summary>
    /// The getter reads the marker, but the setter writes only to the base class. Marker bounds
    /// change through OnLocationChanged instead.
    /// </summary>
    public override RectangleF TextBounds
    {
        get
        {
            if (Marker != null)
            {
                return TextBoxType is MarkerTextBoxType.Description ? Marker.DescriptionBounds : Marker.TitleBounds;
            }

            return base.TextBounds;
        }

        set => base.TextBounds = value;
    }

    protected override void OnLocationChanged(LocationEventArgs e)
    {
        // A move of the box is written back into the matching marker bounds, so the marker's
        // layout follows the box.
        base.OnLocationChanged(e);
        if (Marker != null)
        {
            if (TextBoxType is MarkerTextBoxType.Title)
            {
                Marker.TitleBounds = e.NewLocation;
            }
            else
            {
                Marker.DescriptionBounds = e.NewLocation;
            }
        }
    }

    /// <summary>
    /// The marker is checked before the base class initializes, so a null marker leaves the box
    /// untouched. Titles default to 10 pt bold with the Title placeholder, and descriptions to 8.25
    /// pt regular with the Text placeholder.
    /// </summary>
    internal void Initialize(IMarkerShape marker, MarkerTextBoxType type)
    {
        if (marker == null)
        {
            throw new ArgumentNullException(nameof(marker));
        }

        this.Initialize();

        Marker = marker;
        TextBoxType = type;
        // The user-defined size flag is set so that the box keeps the size given by the marker's
        // bounds.
        SetState(STATE_USERDEFINEDSIZE, true);

        PlaceholderType = type == MarkerTextBoxType.Title ? PlaceholderType.Title : PlaceholderType.Text;
        
        Appearance.SetDefaultFontSize(type == MarkerTextBoxType.Title ? 10 : 8.25f);
        Appearance.DefaultFontStyle = type == MarkerTextBoxType.Title ? FontStyle.Bold : FontStyle.Regular;

    }

    public override Autofit Autofit
    {
        // Always reports ResizeToFit, and an assigned value is kept only in the base class.
        get => Autofit.ResizeToFit;
        set => base.Autofit = value;
    }

    public override DrawingTheme DrawingTheme => Marker?.DrawingTheme;

    public MarkerTextBox()
    {

    }

    public MarkerTextBox(MarkerTextBox other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public MarkerTextBox(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private MarkerTextBox(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override string GetRelativeKey(ICollectionItem oTarget, object context)
    {
        // The base key is prefixed with "_parent." so that it resolves from the enclosing scope.
        return "_parent." + base.GetRelativeKey(oTarget, context);
    }

    protected override string TranslationSource
    {
        get
        {
            // In a multi-language project the source is the formatted text for the default
            // language (a null language), not the current Text.
            if (Project.IsMultiLanguageProject)
            {
                return FormatText(GetLocalizedTextForLanguage(null), DrawingTheme);
            }

            return Text;
        }
    }
    protected override string TranslationTarget { set => Text = value; }

    string ITranslationTextUnit.SourceCheckSum => TextBoxType is MarkerTextBoxType.Description ? Marker.GetDescriptionSourceCheckSum() : Marker.GetTitleSourceCheckSum();

    /// <summary>
    /// The checksum for every language is stored on the marker, on the title or description member
    /// matching this box.
    /// </summary>
    void ITranslationTextUnit.SetSourceCheckSumForAllLanguages()
    {
        if (TextBoxType is MarkerTextBoxType.Title)
        {
            Marker.SetTitleSourceCheckSumForAllLanguages();
        }
        else
        {
            Marker.SetDescriptionSourceCheckSumForAllLanguages();
        }
    }
    
    protected override void SetTranslationTarget(TranslationArgs args)
    {
        // The base class handles the target first, and the value is then stored per language on
        // the marker along with its source checksum.
        base.SetTranslationTarget(args);

        if (TextBoxType is MarkerTextBoxType.Title)
        {
            Marker.SetTitleForLanguage(args.Language, args.Value, args.SourceChecksum);
        }
        else
        {
            Marker.SetDescriptionForLanguage(args.Language, args.Value, args.SourceChecksum);
        }
    }

    public override bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
    {
        return TextBoxType is MarkerTextBoxType.Description ? Marker.ShouldDescriptionBeTranslatedForLanguage(language, sourceCheckSum) : Marker.ShouldTitleBeTranslatedForLanguage(language, sourceCheckSum);
    }


    /// <summary>
    /// The new Guid is assigned before the base reset runs. The slide is then told the old and new
    /// Guids so that references to this box can be remapped, which requires shape.Slide to be
    /// non-null.
    /// </summary>
    public override void ResetGuids(IShape shape)
    {
        var oldGuid = Guid;
        var newGuid = Guid.NewGuid();
        Guid = newGuid;

        base.ResetGuids(shape);

        shape.Slide.UpdateGuids(new GuidChangedEventArgs(oldGuid, newGuid));
    }

    /// <summary>
    /// Formatting uses the marker's layer, not the box's own layer.
    /// </summary>
    ShapeLayer ITextFormatter.Layer => Marker.Layer;

    string ISupportsSearching.SearchString => PlainText;

    string ISupportsSearching.SearchStringForLanguage(ILanguage language) => GetPlainTextForLanguage(language);
}
