/*
 * Implements a button shape whose style, pictogram, pictogram alignment and pictogram colour are
 * stored as raw fields, where a sentinel value means "inherit". The getters resolve that sentinel
 * at read time, and each chain has its own re-entry flag. The setters record undo history and
 * forward edits made through another state's shape to that shape. When the new value equals the
 * inherited one, they store the sentinel instead. After a change, the setters clear cached
 * pictogram images on the owning button and its state shapes, and a style change also rewrites the
 * Hover, Down and Disabled appearances. Pictogram size, default colour and fallback alignment come
 * from loading the label into a TextEditor and reading its first character; Margins uses them to
 * reserve room for the pictogram. XML output leaves out sentinel values, while binary
 * serialization stores the raw fields as they are.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using GradientStyle = Zaldaren.Enums.GradientStyle;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

/// <summary>
/// A drawn button: a styled shape with states (Hover, Down, Visited, Disabled) and an optional
/// pictogram beside or instead of its label. Style, pictogram, pictogram alignment and pictogram
/// colour each have an "inherited" value (Default, or an empty colour) that resolves through the
/// default state's shape, then through the layout placeholder, then to the button's default.
/// </summary>
[Serializable]
public class ButtonShape : DrawingShape, IButtonShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved buttons are matched by it.
    /// </summary>
    public const string LocalName = "btn";

    /// <summary>
    /// Appearance keys returned by GetDefaultShapeAppearanceKeys, one per family, so regular, pill
    /// and rectangular buttons each keep their own default appearance.
    /// </summary>
    public const string ButtonKeyName = "Button";
    public const string PillButtonKeyName = "PillButton";
    public const string RectButtonKeyName = "RectButton";

    /// <summary>
    /// The spacing between the pictogram and the text.
    /// </summary>
    public const int PictogramSpacing = 12;

    /// <summary>
    /// Raw style; ButtonStyle.Default means inherit, so code outside the accessors should read
    /// Style rather than this field.
    /// </summary>
    private ButtonStyle style;
    /// <summary>
    /// Raw pictogram; Pictogram.Default means inherit, while Pictogram.None is an explicit choice
    /// of no pictogram that stops inheritance.
    /// </summary>
    private Pictogram pictogram;
    private PictogramAlign pictogramAlign;
    /// <summary>
    /// Raw pictogram colour; an empty colour means inherit and is also what IsPictogramColorDefined
    /// tests.
    /// </summary>
    private ThemeColor pictogramColor;
    /// <summary>
    /// Overwritten from the quick style by DefaultTextShadowCore whenever the appearance has one,
    /// so the stored value only matters for buttons without a quick style.
    /// </summary>
    private bool defaultTextShadow;

    /// <summary>
    /// Lazily loaded by PictogramImage and disposed by ClearPictogram; it is not serialized, so a
    /// deserialized button reloads it on first read.
    /// </summary>
    [NonSerialized]
    private Image pictogramImage;

    /// <summary>
    /// Nesting depth of live previews: the pictogram colour is captured when this goes from 0 to 1
    /// and restored when it returns to 0.
    /// </summary>
    [NonSerialized]
    private int livePreviewCount;

    /// <summary>
    /// Null whenever no colour is waiting to be restored, which is how OnEndLivePreview knows
    /// whether to restore.
    /// </summary>
    [NonSerialized]
    private ThemeColor? savedPictogramColor;

    /// <summary>
    /// Guards against re-entry: the default state's shape or the placeholder may read this
    /// shape's value again while it is being resolved.
    /// </summary>
    protected bool inheritedpictogramcheck;

    /// <summary>
    /// One flag per chain, so resolving one property (say, alignment) does not block resolving
    /// another (colour) on the same shape.
    /// </summary>
    private bool inheritedPictogramAlignCheck;
    private bool inheritedPictogramColorCheck;
    private bool inheritedStyleCheck;

    /// <summary>
    /// Lock held while the pictogram image is created or cleared.
    /// </summary>
    internal readonly object PictogramLock = new();

    /// <summary>
    /// The element name comes from LocalName, so saved XML and reading code must agree on that
    /// constant.
    /// </summary>
    protected override XName XName => LocalName;

    #region Constructors

    public ButtonShape()
    {
    }

    /// <summary>
    /// Copies the raw fields, sentinels included, so a copy keeps inheriting rather than freezing
    /// the resolved values. The cached image and live-preview state are not copied; the copy starts
    /// with no image and a zero preview count.
    /// </summary>
    public ButtonShape(ButtonShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        style = other.style;
        pictogram = other.pictogram;
        pictogramAlign = other.pictogramAlign;
        pictogramColor = other.pictogramColor;
        defaultTextShadow = other.defaultTextShadow;
    }

    public ButtonShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected ButtonShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion

    #region Shape properties

    /// <summary>
    /// New buttons are 150 by 40; with the default margins of 4 and 2, this leaves a 142 by 36 text
    /// area.
    /// </summary>
    public override Size DefaultSize => new Size(150, 40);

    /// <summary>
    /// An AltText made only of whitespace counts as missing here, but a label made only of
    /// whitespace still counts as a label.
    /// </summary>
    public override string NameForAltText
    {
        get
        {
            // Without alt text and label, the pictogram's description stands in.
            if (string.IsNullOrWhiteSpace(AltText) && string.IsNullOrEmpty(PlainText) && Pictogram != Pictogram.None && Pictogram != Pictogram.Default)
            {
                // Reached only for a real pictogram, since None and Default have no description to
                // offer.
                return Pictogram.GetPrettyDescription();
            }

            return base.NameForAltText;
        }
    }

    protected override bool AddPlaceholderOnDelete => true;

    public override bool ShouldApplyTransparentFill(VectorDataArgs e)
    {
        // A pictogram forces a transparent fill, but only for vectored shapes.
        return IsVectored && (base.ShouldApplyTransparentFill(e) || HasPictogram);
    }

    public override bool ShowUICues => true;

    /// <summary>
    /// A state shape belongs to its button's state and cannot be copied on its own.
    /// </summary>
    public override bool CanCopy => !IsStateShape;

    public override bool CanChangeShapeType => false;

    public override string PluralTriggerDescription => Properties.Resources.TheButtons;

    protected override string DefaultTypeName => Properties.Resources.Button;

    public override string DefaultText => Properties.Resources.Button;

    public override int DefaultTextMarginLeft => 4;

    public override int DefaultTextMarginTop => 2;

    public override int DefaultTextMarginRight => 4;

    public override int DefaultTextMarginBottom => 2;

    public override QuickStyleType QuickStyleType => QuickStyleType.Button;

    protected override Autofit LegacyDefaultAutofit => Autofit.Resize;

    protected override Autofit DefaultAutofit => Autofit.Shrink;

    public override bool CanFlip => false;

    public override bool CanHyperlink => false;

    /// <summary>
    /// A button with a Selected state is checked automatically when clicked.
    /// </summary>
    public override bool AutoCheck => States.Contains("Selected");

    /// <summary>
    /// Icon used for the button on the timeline.
    /// </summary>
    protected override StockImages TimeLayerIconType => StockImages.ShapeButton;

    public override ShapeGroup ShapeGroup => ShapeGroup.Button;

    protected override Type LayerType => typeof(ButtonShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Button;

    /// <summary>
    /// Buttons never take the EMF vector path, whatever the state.
    /// </summary>
    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        return false;
    }

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // Assigned after base.Initialize, so the default type name is what the shape ends up with
        // even if the base sets a name.
        name = DefaultTypeName;
    }

    public override eAccType DefaultAccType => eAccType.button;

    public override void AssignAccessibility(bwIAccessibility accObj)
    {
        base.AssignAccessibility(accObj);

        // The default action is the release, as a click on the button fires on release.
        accObj.AssignDefaultAction("onrelease");
    }

    public override void ClearCache()
    {
        base.ClearCache();
        // Also drops the pictogram image, so the next PictogramImage read loads it again for the
        // current pictogram.
        ClearPictogram();
    }

    /// <summary>
    /// Uses the resolved Pictogram, so a pictogram inherited from the default state or the
    /// placeholder counts as present.
    /// </summary>
    private bool HasPictogram => Pictogram != Pictogram.None && Pictogram != Pictogram.Default;

    #endregion

    #region Live preview and format painter

    public override void OnBeginLivePreview()
    {
        base.OnBeginLivePreview();

        // The pictogram colour is saved at the first begin and restored at the last end.
        if (livePreviewCount == 0)
        {
            // The colour is read from the shape being edited, which is the current state's shape
            // when one is selected, so restoring writes back to that same shape.
            IButtonShape contextShape = this.EditingContextShape<IButtonShape>() ?? this;
            savedPictogramColor = contextShape.PictogramColor;
        }

        // Incremented after the capture so only the outermost begin saves a colour.
        System.Threading.Interlocked.Increment(ref livePreviewCount);
    }

    public override void OnEndLivePreview()
    {
        // Decrement first; the remaining depth decides both the guard below and whether to
        // restore.
        int count = System.Threading.Interlocked.Decrement(ref livePreviewCount);

        // An end without a begin resets the count and restores nothing.
        if (count < 0)
        {
            livePreviewCount = 0;
            return;
        }

        // Restoring only at depth 0 means nested previews end with the colour from before the
        // first one began.
        if (count == 0 && savedPictogramColor != null)
        {
            IButtonShape contextShape = this.EditingContextShape<IButtonShape>() ?? this;
            // This goes through the PictogramColor setter. When the context shape is this button,
            // that step is skipped if the colour already matches; otherwise it records history and
            // invalidates states like any edit.
            contextShape.PictogramColor = savedPictogramColor.Value;
            savedPictogramColor = null;
        }

        // The base end runs after the restore, so the base still sees preview mode while the
        // colour is put back.
        base.OnEndLivePreview();
    }

    public override void SetPainterState(PainterState pstate)
    {
        // The base copies general formatting first; the pictogram settings below apply only when
        // the source is also a button.
        base.SetPainterState(pstate);

        if (pstate.Shape is IButtonShape source)
        {
            // The three pictogram properties are copied as one undo step.
            using (UndoManager.BeginUndoGrouping(Properties.Resources.Button))
            {
                // Each setter stores the sentinel when the copied value equals what this button
                // would inherit, so painting from a button with inherited values keeps this one
                // inheriting.
                PictogramAlign = source.PictogramAlign;
                PictogramColor = source.PictogramColor;
                Pictogram = source.Pictogram;
            }
        }
    }

    #endregion

    #region Metrics

    /// <summary>
    /// The width the button takes up naturally for the text (its own text when null).
    /// </summary>
    public int GetNaturalWidth(string text = null)
    {
        // Loads the text into a throwaway editor that is disposed at the end of the method; a null
        // label and a null Text both measure as empty.
        using var editor = new TextEditor(this);
        editor.LoadRtfOrState(text ?? Text ?? string.Empty);
        // Matches the editor's scale to the document, so the measured width is in the same units
        // as the shape.
        editor.Control.Document.Scale = DocumentScaleFactor;

        // Vertical text is measured along the text bounds' height.
        if (TextDirection != TextDirection.Horizontal)
        {
            // For vertical text the run goes down the shape, so its natural height within the text
            // bounds stands in for the width.
            return editor.Control.GetNaturalHeight((int)TextBounds.Height);
        }

        // The location is normalised before the margins are taken off. For example, a 150 by 40
        // button with margins 4, 2, 4, 2 leaves an inner height of 36, which bounds the
        // measurement.
        var rect = Location.NormalizeRectangle();
        rect = RectangleF.FromLTRB(rect.Left + TextMarginLeft, rect.Top + TextMarginTop, rect.Right - TextMarginRight, rect.Bottom - TextMarginBottom);
        return editor.Control.GetNaturalWidth((int)rect.Height);
    }

    /// <summary>
    /// The pictogram's size, default colour and the content's alignment, taken from the first
    /// character of the text (the button's own text when null).
    /// </summary>
    public IPictogramMetrics GetPictogramMetrics(string text = null)
    {
        using var editor = new TextEditor(this);
        // Unlike GetNaturalWidth, there is no empty-string fallback; the text is passed on as it
        // is.
        editor.LoadRtfOrState(text ?? Text);
        editor.Control.Document.Scale = DocumentScaleFactor;
        // Collapsing the selection at position 0 makes the font and paragraph read below those of
        // the first character.
        editor.Control.Select(0, 0);

        // The size is the smaller of the inner height and 1.2 times the font size, rounded up. For
        // example, height 40 with margins 2 and 2 gives 36; font 18 gives ceil(21.6) = 22; so the
        // size is 22. A zero-height button gives 1.
        var range = editor.Control.Document.Selection;

        // The pictogram is as tall as a line of the first character, within the text area.
        int size = (int)Math.Min(
            Math.Max(1, Math.Abs(Height) - (TextMarginTop + TextMarginBottom)),
            Math.Ceiling((range.Font.Size ?? GetDefaultFontSize()) * 1.2f));

        // Justified or any other paragraph alignment falls back to Left.
        var alignment = range.Paragraph.Alignment switch
        {
            TextAlign.Center => HorizontalAlignment.Center,
            TextAlign.Right => HorizontalAlignment.Right,
            _ => HorizontalAlignment.Left
        };

        // The text colour is the default pictogram colour, so an uncoloured pictogram matches
        // the label.
        ThemeColor color = range.Font.ForeColor is { } foreColor ? foreColor : ThemeColor.Empty;
        // A fresh snapshot for each call. Margins, InheritedPictogramAlign and
        // DefaultPictogramColor each rebuild it, so each read loads the text again.
        return new PictogramMetrics(size, color, alignment);
    }

    public override IMargins Margins
    {
        get
        {
            // Without a resolved pictogram, the margins are the base ones.
            if (!HasPictogram)
            {
                return base.Margins;
            }

            // Measured once per read, so a change to the label's first character or font size
            // changes the margins on the next read.
            var metrics = GetPictogramMetrics();
            var align = PictogramAlign;

            // Centred text that fits beside the pictogram needs no extra margin: the pictogram is
            // drawn over the free space.
            if (metrics.ContentAlignment == HorizontalAlignment.Center
                && GetNaturalWidth() < Math.Abs(Width) - (TextMarginLeft + TextMarginRight + metrics.PictogramSize + PictogramSpacing * 2))
            {
                // Example: width 150, margins 4 and 4, pictogram 22 and spacing 24 leave 150 - 54
                // = 96. Centred text narrower than 96 keeps the base margins. Math.Abs handles a
                // negative width.
                return base.Margins;
            }

            // For example, 22 + 12 = 34 reserved pixels; Math.Max keeps a negative sum from
            // producing a negative margin.
            int size = Math.Max(0, metrics.PictogramSize + PictogramSpacing);

            // Right-hand pictograms reserve the space on the right, all others on the left.
            return (align & PictogramAlign.Right) != 0
                ? new Margins(0, size, 0, 0)
                : new Margins(size, 0, 0, 0);
        }
        set
        {
            // The getter returns the stored value only while no pictogram applies or centred text
            // fits; otherwise it computes the margins and ignores what was set here.
            base.Margins = value;
        }
    }

    #endregion

    #region Pictogram

    /// <summary>
    /// The pictogram that an inheriting button shows: the default state's, else the layout
    /// placeholder's, else Default.
    /// </summary>
    protected virtual Pictogram InheritedPictogram
    {
        get
        {
            // On re-entry the lookup is skipped and Default is returned at once, which ends the
            // cycle.
            if (!inheritedpictogramcheck)
            {
                inheritedpictogramcheck = true;
                try
                {
                    // When this button is itself the default state's shape, the chain moves
                    // straight on to the placeholder.
                    var defaultContextShape = this.DefaultContextShape<IButtonShape>();
                    if (defaultContextShape != null && !ReferenceEquals(defaultContextShape, this))
                    {
                        return defaultContextShape.Pictogram;
                    }

                    if (Placeholder is IButtonPlaceholder placeholder)
                    {
                        return placeholder.Pictogram;
                    }
                }
                finally
                {
                    // Runs even after the early returns above, so the flag never stays set.
                    inheritedpictogramcheck = false;
                }
            }

            // Reached on re-entry or when neither source applies. Default is then treated by
            // HasPictogram and PictogramImage as no pictogram.
            return Pictogram.Default;
        }
    }

    public Pictogram Pictogram
    {
        // Only the Default sentinel triggers inheritance; any other stored value, None included,
        // is returned as it is.
        get => pictogram == Pictogram.Default ? InheritedPictogram : pictogram;
        set
        {
            // Compared with the resolved value, so setting the value a button already inherits
            // does nothing and adds no history.
            if (Pictogram == value)
            {
                return;
            }

            // History is recorded before any field changes, so undo sees the old values.
            AddHistory(Properties.Resources.Button);

            var contextShape = this.EditingContextShape<IButtonShape>();
            if (contextShape == null || ReferenceEquals(contextShape, this))
            {
                // A value equal to the inherited one is kept as Default, so the button follows
                // later changes of its default state or placeholder.
                pictogram = value == InheritedPictogram ? Pictogram.Default : value;
            }
            else
            {
                // Edited through another state's shape: the change goes to that shape.
                pictogram = Pictogram.Default;
                // The edit is applied to the context shape, and this shape's own value is reset so
                // it follows that shape.
                contextShape.Pictogram = value;
            }

            // The old image is disposed so the next PictogramImage read loads the new pictogram.
            ClearPictogram();
            InvalidateStates();
            MakeDirty(true);
        }
    }

    /// <summary>
    /// Exposes the same lock object through the interface, so outside code and this class lock on
    /// one object.
    /// </summary>
    object IButtonShape.PictogramLock => PictogramLock;

    public Image PictogramImage
    {
        get
        {
            // The resolved pictogram is read once, so the check and the load agree even if the
            // inheritance chain changes meanwhile.
            var current = Pictogram;
            if (pictogramImage == null && current != Pictogram.None && current != Pictogram.Default)
            {
                lock (PictogramLock)
                {
                    // Checked again inside the lock, so two threads that both saw null load the
                    // image only once.
                    pictogramImage ??= Pictograms.GetPictogram(current, false);
                }
            }

            return pictogramImage;
        }
    }

    public void ClearPictogram()
    {
        // The unlocked check avoids taking the lock when nothing is cached; the null-conditional
        // call inside handles another thread having cleared it first.
        if (pictogramImage != null)
        {
            lock (PictogramLock)
            {
                pictogramImage?.Dispose();
                pictogramImage = null;
            }
        }
    }

    /// <summary>
    /// Same chain as InheritedPictogram, but the fallback is taken from the text. For example,
    /// centred text resolves to Left and right-aligned text to Right. This costs a TextEditor load
    /// each time the chain reaches it.
    /// </summary>
    private PictogramAlign InheritedPictogramAlign
    {
        get
        {
            if (!inheritedPictogramAlignCheck)
            {
                inheritedPictogramAlignCheck = true;
                try
                {
                    var defaultContextShape = this.DefaultContextShape<IButtonShape>();
                    if (defaultContextShape != null && !ReferenceEquals(defaultContextShape, this))
                    {
                        return defaultContextShape.PictogramAlign;
                    }

                    if (Placeholder is IButtonPlaceholder placeholder)
                    {
                        return placeholder.PictogramAlign;
                    }
                }
                finally
                {
                    inheritedPictogramAlignCheck = false;
                }
            }

            // Right-aligned text puts the pictogram on the right, all other text on the left.
            return GetPictogramMetrics().ContentAlignment == HorizontalAlignment.Right ? PictogramAlign.Right : PictogramAlign.Left;
        }
    }

    public PictogramAlign PictogramAlign
    {
        // Resolution happens on every read, so a changed label alignment moves an inheriting
        // pictogram at once.
        get => pictogramAlign == PictogramAlign.Default ? InheritedPictogramAlign : pictogramAlign;
        set
        {
            if (PictogramAlign == value)
            {
                return;
            }

            AddHistory(Properties.Resources.Button);

            var contextShape = this.EditingContextShape<IButtonShape>();
            if (contextShape == null || ReferenceEquals(contextShape, this))
            {
                // Storing Default when the value matches the inherited one keeps the button tied
                // to later changes in its sources.
                pictogramAlign = value == InheritedPictogramAlign ? PictogramAlign.Default : value;
            }
            else
            {
                pictogramAlign = PictogramAlign.Default;
                contextShape.PictogramAlign = value;
            }

            InvalidateStates();
            MakeDirty(true);
        }
    }

    /// <summary>
    /// The first character's fore colour, or an empty colour when it has none.
    /// </summary>
    public ThemeColor DefaultPictogramColor => GetPictogramMetrics().PictogramColor;

    private ThemeColor InheritedPictogramColor
    {
        get
        {
            if (!inheritedPictogramColorCheck)
            {
                inheritedPictogramColorCheck = true;
                try
                {
                    var defaultContextShape = this.DefaultContextShape<IButtonShape>();
                    if (defaultContextShape != null && !ReferenceEquals(defaultContextShape, this))
                    {
                        return defaultContextShape.PictogramColor;
                    }

                    if (Placeholder is IButtonPlaceholder placeholder)
                    {
                        // The placeholder's colour is read through its IButtonShape view.
                        return ((IButtonShape)placeholder).PictogramColor;
                    }
                }
                finally
                {
                    inheritedPictogramColorCheck = false;
                }
            }

            // When the label's first character has no colour, this is empty too, and
            // PictogramColor then returns an empty colour.
            return DefaultPictogramColor;
        }
    }

    /// <summary>
    /// Whether this shape has a pictogram colour of its own; state shapes without one take the
    /// default state's.
    /// </summary>
    public bool IsPictogramColorDefined => !pictogramColor.IsEmpty;

    public ThemeColor PictogramColor
    {
        // Only an empty stored colour triggers inheritance.
        get => pictogramColor.IsEmpty ? InheritedPictogramColor : pictogramColor;
        set
        {
            if (PictogramColor == value)
            {
                return;
            }

            AddHistory(Properties.Resources.Button);

            var contextShape = this.EditingContextShape<IButtonShape>();
            if (contextShape == null || ReferenceEquals(contextShape, this))
            {
                // An empty colour is stored when the value matches the inherited one, so a colour
                // equal to the label's stays linked to it.
                pictogramColor = value == InheritedPictogramColor ? ThemeColor.Empty : value;
            }
            else
            {
                pictogramColor = ThemeColor.Empty;
                // The context shape takes the colour; this shape goes back to inheriting.
                contextShape.PictogramColor = value;
            }

            InvalidateStates();
            MakeDirty(true);
        }
    }

    /// <summary>
    /// Clears the cached pictograms of this button, of the button whose state it is, and of its
    /// own states.
    /// </summary>
    public void InvalidateStates()
    {
        // For a state shape, whose slide is a shape state, the call first goes up to the owning
        // button, whose own walk then clears each state shape, this one included.
        if (Slide is IShapeState state && state.Shape is IButtonShape owner)
        {
            owner.InvalidateStates();
        }

        if (HasStates)
        {
            foreach (var shapeState in States)
            {
                // Each state's shape drops its image and is marked dirty, so it redraws with the
                // new pictogram settings.
                if (shapeState.DefaultShape is IButtonShape stateShape)
                {
                    stateShape.ClearPictogram();
                    stateShape.MakeDirty(true);
                }
            }
        }
    }

    #endregion

    #region Style

    /// <summary>
    /// Used when neither the default state's shape nor a placeholder supplies a style.
    /// </summary>
    internal ButtonStyle DefaultStyle => ButtonStyle.Flat;

    /// <summary>
    /// Unlike the pictogram chains, the placeholder check sits outside the re-entry guard, so a
    /// nested read still reaches the placeholder before falling back to Flat.
    /// </summary>
    private ButtonStyle InheritedStyle
    {
        get
        {
            if (!inheritedStyleCheck)
            {
                inheritedStyleCheck = true;
                try
                {
                    var defaultContextShape = this.DefaultContextShape<IButtonShape>();
                    if (defaultContextShape != null && !ReferenceEquals(defaultContextShape, this))
                    {
                        return defaultContextShape.Style;
                    }
                }
                finally
                {
                    inheritedStyleCheck = false;
                }
            }

            if (Placeholder is IButtonPlaceholder placeholder)
            {
                return placeholder.Style;
            }

            return DefaultStyle;
        }
    }

    public ButtonStyle Style
    {
        get
        {
            // While a quick style is previewed the button shows that quick style's family.
            if (LivePreviewing && Appearance.QuickStyle != null)
            {
                // During a quick style preview, the family comes from the previewed quick style,
                // not from the stored or inherited style.
                return ButtonShapeRenderer.QuickStyleToButtonStyle(Appearance.QuickStyle);
            }

            // Default is resolved through InheritedStyle; any other stored value is returned as it
            // is.
            return style == ButtonStyle.Default ? InheritedStyle : style;
        }
        set
        {
            // During a preview this compares against the previewed family, so setting that family
            // is a no-op.
            if (Style == value)
            {
                return;
            }

            AddHistory(Properties.Resources.Style);

            var contextShape = this.EditingContextShape<IButtonShape>();
            if (contextShape == null || ReferenceEquals(contextShape, this))
            {
                // Storing Default when the value matches keeps the button following its default
                // state or placeholder.
                style = value == InheritedStyle ? ButtonStyle.Default : value;
            }
            else
            {
                style = ButtonStyle.Default;
                contextShape.Style = value;
            }

            // The states follow the effective style, which may be inherited.
            switch (Style)
            {
                // The regular and pill families share one state setup per level. SetPressedStroke
                // tells them apart through IsPill, which already reads the new style at this
                // point.
                case ButtonStyle.Flat:
                case ButtonStyle.PillFlat:
                    SetButtonFlat();
                    break;
                case ButtonStyle.Style1:
                case ButtonStyle.PillStyle1:
                    SetButtonStyle1();
                    break;
                case ButtonStyle.Style2:
                case ButtonStyle.PillStyle2:
                    SetButtonStyle2();
                    break;
                case ButtonStyle.Style3:
                case ButtonStyle.PillStyle3:
                    SetButtonStyle3();
                    break;
                // All four rectangular styles get the same flat-like states. A resolved value that
                // matches no case leaves the states as they were.
                case ButtonStyle.RectFlat:
                case ButtonStyle.RectStyle1:
                case ButtonStyle.RectStyle2:
                case ButtonStyle.RectStyle3:
                    SetRectButtonStyle();
                    break;
                // The modern style is the only case here that also changes the normal state's
                // appearance.
                case ButtonStyle.ModernFlat:
                    SetModernButtonStyle();
                    break;
            }

            MakeDirty(true);
        }
    }

    /// <summary>
    /// Reads the resolved Style, so a live quick style preview can switch IsPill and IsRect.
    /// </summary>
    public bool IsPill => IsPillStyle(Style);

    public bool IsRect => IsRectStyle(Style);

    private static bool IsPillStyle(ButtonStyle buttonStyle) =>
        buttonStyle is ButtonStyle.PillFlat or ButtonStyle.PillStyle1 or ButtonStyle.PillStyle2 or ButtonStyle.PillStyle3;

    /// <summary>
    /// The modern style shares the rectangular buttons' appearance key and quick style.
    /// </summary>
    private static bool IsRectStyle(ButtonStyle buttonStyle) =>
        buttonStyle is ButtonStyle.RectFlat or ButtonStyle.RectStyle1 or ButtonStyle.RectStyle2 or ButtonStyle.RectStyle3 or ButtonStyle.ModernFlat;

    /// <summary>
    /// Static forms for a quick style that is not yet applied, using the same family tests as
    /// IsPill and IsRect.
    /// </summary>
    public static bool IsPillButton(IQuickStyle quickStyle) => IsPillStyle(ButtonShapeRenderer.QuickStyleToButtonStyle(quickStyle));

    public static bool IsRectButton(IQuickStyle quickStyle) => IsRectStyle(ButtonShapeRenderer.QuickStyleToButtonStyle(quickStyle));

    /// <summary>
    /// Returns null when the state is missing or is not an IShapeStateInfo; the style methods then
    /// skip that state through their is-pattern checks.
    /// </summary>
    private IShapeStateInfo GetState(string stateName) => States[stateName] as IShapeStateInfo;

    /// <summary>
    /// Every hover and down fill in this class is built here, so the same element and value give
    /// the same colour in SetDefaultShapeAppearance and the style methods.
    /// </summary>
    private static ThemeColor Tinted(string element, int value)
    {
        var color = ThemeColor.FromColor(Color.Empty, 100000);
        color.AddElementWithValue(element, value);
        return color;
    }

    /// <summary>
    /// Matches SetButtonFlat except that it leaves Shine untouched.
    /// </summary>
    private void SetRectButtonStyle()
    {
        if (GetState("Hover") is { } hover)
        {
            // Each state is reset first, so settings from the previous style do not linger.
            hover.Appearance.Reset();
            hover.Appearance.SolidFill.Color = Tinted("tint", 85000);
            hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
        }

        if (GetState("Down") is { } down)
        {
            down.Appearance.Reset();
            down.Appearance.SolidFill.Color = Tinted("shade", 75000);
            down.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
        }

        if (GetState("Disabled") is { } disabled)
        {
            disabled.Appearance.Reset();
            disabled.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            disabled.ShapeOnState.Opacity = 50;
        }
    }

    private void SetModernButtonStyle()
    {
        // Hover and down use this line colour; the disabled state builds its own Dark2 colours
        // with different graduations for its line and text.
        var lineColor = ThemeColor.FromTheme(ThemeColorType.Dark2, 100000);
        lineColor.AddGraduation(10);

        if (GetState("Hover") is { } hover)
        {
            hover.Appearance.Reset();
            hover.Appearance.SolidLine.Color = lineColor;
            hover.Appearance.LineType = LineType.Solid;
            hover.Appearance.SolidFill.Color = Tinted("shade", 89000);
            hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
        }

        if (GetState("Down") is { } down)
        {
            down.Appearance.Reset();
            down.Appearance.SolidLine.Color = lineColor;
            down.Appearance.LineType = LineType.Solid;
            down.Appearance.SolidFill.Color = Tinted("shade", 52000);
            down.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
        }

        if (GetState("Disabled") is { } disabled)
        {
            disabled.Appearance.Reset();
            var disabledLineColor = ThemeColor.FromTheme(ThemeColorType.Dark2, 100000);
            disabledLineColor.AddGraduation(7);
            disabled.Appearance.SolidLine.Color = disabledLineColor;
            disabled.Appearance.LineType = LineType.Solid;
            var disabledFontColor = ThemeColor.FromTheme(ThemeColorType.Dark2, 100000);
            disabledFontColor.AddGraduation(9);
            disabled.Appearance.DefaultForeColor = disabledFontColor;
            disabled.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
        }

        // The normal state drops its colour scheme override too.
        Appearance.ColorSchemeOverride = ThemeColorScheme.None;
    }

    /// <summary>
    /// The same fills and opacity as SetDefaultShapeAppearance, with Shine also turned off.
    /// </summary>
    private void SetButtonFlat()
    {
        if (GetState("Hover") is { } hover)
        {
            hover.Appearance.Reset();
            hover.Appearance.SolidFill.Color = Tinted("tint", 85000);
            hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            hover.Appearance.Shine = false;
        }

        if (GetState("Down") is { } down)
        {
            down.Appearance.Reset();
            down.Appearance.SolidFill.Color = Tinted("shade", 75000);
            down.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            down.Appearance.Shine = false;
        }

        if (GetState("Disabled") is { } disabled)
        {
            disabled.Appearance.Reset();
            disabled.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            disabled.Appearance.Shine = false;
            disabled.ShapeOnState.Opacity = 50;
        }
    }

    /// <summary>
    /// Pressed buttons get an inner stroke; pills a white one with a wider outline and a shadow,
    /// other buttons a translucent black one.
    /// </summary>
    private void SetPressedStroke(IShapeStateInfo down, bool outlineAlways)
    {
        // Pills use white; other buttons use black with alpha 102.
        var lineColor = IsPill ? Color.White : Color.FromArgb(102, Color.Black);
        // Style1 passes false, so a non-pill Style1 down state gets the inner stroke but no
        // outline; pills always get the outline.
        if (outlineAlways || IsPill)
        {
            down.Appearance.SolidLine.Color = ThemeColor.FromColor(lineColor, 100000);
            down.Appearance.LineStyle.LineWidth = 3;
            down.Appearance.LineType = LineType.Solid;
        }

        if (IsPill)
        {
            down.Appearance.Shadow.Distance = 3;
        }

        // The inner stroke is set whatever the family or flag.
        down.Appearance.InnerStroke = true;
        down.Appearance.InnerStrokeColor = ThemeColor.FromColor(lineColor, 100000);
        down.Appearance.InnerStrokeWidth = 3;
        down.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
    }

    /// <summary>
    /// Style1's hover is the only hover in these methods that sets a line colour without a line
    /// type.
    /// </summary>
    private void SetButtonStyle1()
    {
        if (GetState("Hover") is { } hover)
        {
            hover.Appearance.Reset();
            hover.Appearance.SolidLine.Color = ThemeColor.FromColor(Color.FromArgb(140, Color.Black), 100000);
            hover.Appearance.GradientOverlayFill.Reverse = false;
            hover.Appearance.GradientOverlayFill.Alpha = 0.55f;
            hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            hover.Appearance.GradientOverlayFill.Style = GradientStyle.Linear;
            hover.Appearance.Shine = false;
        }

        if (GetState("Down") is { } down)
        {
            down.Appearance.Reset();
            down.Appearance.GradientOverlayFill.Alpha = .25f;
            down.Appearance.GradientOverlayFill.Reverse = true;
            down.Appearance.GradientOverlayFill.Style = GradientStyle.Linear;
            // Called after Reset and the gradient settings, since a later Reset would wipe the
            // stroke.
            SetPressedStroke(down, false);
            down.Appearance.Shine = false;
        }

        if (GetState("Disabled") is { } disabled)
        {
            disabled.Appearance.Reset();
            disabled.Appearance.GradientOverlayFill.Alpha = .4f;
            disabled.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            disabled.Appearance.GradientOverlayFill.Reverse = false;
            disabled.Appearance.GradientOverlayFill.Style = GradientStyle.Linear;
            disabled.Appearance.Shine = false;
            disabled.ShapeOnState.Opacity = 50;
        }
    }

    /// <summary>
    /// Style2 uses reflected gradients in all three states.
    /// </summary>
    private void SetButtonStyle2()
    {
        if (GetState("Hover") is { } hover)
        {
            hover.Appearance.Reset();
            hover.Appearance.GradientOverlayFill.Alpha = .4f;
            hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            hover.Appearance.GradientOverlayFill.Reverse = true;
            hover.Appearance.GradientOverlayFill.Style = GradientStyle.Reflected;
            hover.Appearance.Shine = false;
        }

        if (GetState("Down") is { } down)
        {
            down.Appearance.Reset();
            down.Appearance.GradientOverlayFill.Alpha = .1f;
            down.Appearance.GradientOverlayFill.Reverse = true;
            // Style2 always gets the outline on its down state, including for non-pill buttons.
            SetPressedStroke(down, true);
            down.Appearance.GradientOverlayFill.Style = GradientStyle.Reflected;
            down.Appearance.Shine = false;
        }

        if (GetState("Disabled") is { } disabled)
        {
            disabled.Appearance.Reset();
            disabled.Appearance.GradientOverlayFill.Alpha = .25f;
            disabled.Appearance.GradientOverlayFill.Reverse = true;
            disabled.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            disabled.Appearance.GradientOverlayFill.Style = GradientStyle.Reflected;
            disabled.Appearance.Shine = false;
            disabled.ShapeOnState.Opacity = 50;
        }
    }

    /// <summary>
    /// Style3 is the only family that turns Shine on, in all three states.
    /// </summary>
    private void SetButtonStyle3()
    {
        if (GetState("Hover") is { } hover)
        {
            hover.Appearance.Reset();
            hover.Appearance.GradientOverlayFill.Alpha = .6f;
            hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            hover.Appearance.GradientOverlayFill.Reverse = false;
            hover.Appearance.GradientOverlayFill.Style = GradientStyle.Linear;
            hover.Appearance.Shine = true;
        }

        if (GetState("Down") is { } down)
        {
            down.Appearance.Reset();
            down.Appearance.GradientOverlayFill.Alpha = .25f;
            down.Appearance.GradientOverlayFill.Reverse = true;
            SetPressedStroke(down, true);
            down.Appearance.GradientOverlayFill.Style = GradientStyle.Linear;
            down.Appearance.Shine = true;
        }

        if (GetState("Disabled") is { } disabled)
        {
            disabled.Appearance.Reset();
            disabled.Appearance.GradientOverlayFill.Alpha = .25f;
            disabled.Appearance.GradientOverlayFill.Reverse = false;
            disabled.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            disabled.Appearance.GradientOverlayFill.Style = GradientStyle.Linear;
            disabled.Appearance.Shine = true;
            disabled.ShapeOnState.Opacity = 50;
        }
    }

    #endregion

    #region Appearance

    /// <summary>
    /// A quick style decides the value and also overwrites the stored field, which CreateXElement
    /// then saves.
    /// </summary>
    protected override bool DefaultTextShadowCore
    {
        get
        {
            // With a quick style the default follows it; the stored value counts only without one.
            var quickStyle = Appearance.QuickStyle;
            if (quickStyle != null)
            {
                defaultTextShadow = ShowTextShadow(quickStyle);
            }

            return defaultTextShadow;
        }
    }

    /// <summary>
    /// Text shadow is off for the light styles and for the flat families, on for all others.
    /// </summary>
    private static bool ShowTextShadow(IQuickStyle quickStyle)
    {
        // For example, a quick style that maps to PillFlat gives false even when its Guid is none
        // of the listed light ones.
        var guid = quickStyle.Guid;
        var buttonStyle = ButtonShapeRenderer.QuickStyleToButtonStyle(quickStyle);
        return guid != QuickStyles.ButtonStyle1Light1
            && guid != QuickStyles.ButtonStyle2Light1
            && guid != QuickStyles.ButtonStyle3Light1
            && guid != QuickStyles.PillStyle1Light1
            && guid != QuickStyles.PillStyle2Light1
            && guid != QuickStyles.PillStyle3Light1
            && guid != QuickStyles.RectStyle1Light1
            && guid != QuickStyles.RectStyle2Light1
            && guid != QuickStyles.RectStyle3Light1
            && buttonStyle != ButtonStyle.Flat
            && buttonStyle != ButtonStyle.PillFlat
            && buttonStyle != ButtonStyle.RectFlat;
    }

    public override IList<object> GetDefaultShapeAppearanceKeys()
    {
        // Pill is tested before rectangular, so each style gets exactly one key.
        return [IsPill ? PillButtonKeyName : IsRect ? RectButtonKeyName : ButtonKeyName];
    }

    /// <summary>
    /// The family is chosen from the button's current style, and each family's default appearance
    /// uses that family's flat custom quick style.
    /// </summary>
    protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
    {
        var appearance = AppearanceCreator.Create();
        var quickStyles = QuickStyles.Load();
        appearance.QuickStyle = IsPill
            ? quickStyles[QuickStyles.PillFlatCustom1]
            : IsRect
                ? quickStyles[QuickStyles.RectFlatCustom1]
                : quickStyles[QuickStyles.ButtonFlatCustom1];
        return appearance;
    }

    /// <summary>
    /// Adds the Hover, Down, Visited and Disabled states that a new button starts with.
    /// </summary>
    public override void SetDefaultShapeAppearance()
    {
        // A new shape takes no part in undo until this is done, so adding it to a slide is one
        // step.
        using (UndoManager.DisableUndoRegistration())
        {
            // Without a default state there is nothing to base the states on, so the method
            // returns before adding states, calling the base, or setting the editing state.
            var states = States;
            if (states.Default == null)
            {
                return;
            }

            // Only missing states are added, so calling this on a button that already has its
            // states keeps their looks.
            if (states["Hover"] == null)
            {
                var hover = states.Add("Hover");
                // Both resets run so a new state starts from the default state's settings with a
                // clean appearance.
                hover.ResetDefault();
                hover.Appearance.Reset();
                // The same values as SetButtonFlat, so a new button's states look flat.
                hover.Appearance.SolidFill.Color = Tinted("tint", 85000);
                hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            }

            if (states["Down"] == null)
            {
                var down = states.Add("Down");
                down.ResetDefault();
                down.Appearance.Reset();
                down.Appearance.SolidFill.Color = Tinted("shade", 75000);
                down.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            }

            // Visited keeps a plain reset appearance.
            if (states["Visited"] == null)
            {
                var visited = states.Add("Visited");
                visited.ResetDefault();
                visited.Appearance.Reset();
            }

            if (states["Disabled"] == null)
            {
                // Disabled is drawn at opacity 50 through its ShapeOnState.
                var disabled = states.Add("Disabled");
                disabled.ResetDefault();
                disabled.Appearance.Reset();
                disabled.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                ((IShapeStateInfo)disabled).ShapeOnState.Opacity = 50;
            }

            // The base runs after the states exist.
            base.SetDefaultShapeAppearance();

            // Editing starts on the default state.
            EditingContextState = states.Default as IShapeStateInfo;
        }
    }

    /// <summary>
    /// A button placed as a state placeholder takes its style and states from the placeholder.
    /// </summary>
    public override void SetPlaceholder(IPlaceholder placeHolder)
    {
        base.SetPlaceholder(placeHolder);

        // Asks for the inherited style through the setter, so any history and state rewrite for a
        // changed resolved style happen before the placeholder's states are copied.
        Style = ButtonStyle.Default;

        // Without a button placeholder or existing states, only the base work and style reset
        // apply.
        if (placeHolder is IButtonPlaceholder placeholder && HasStates)
        {
            // States the placeholder does not have are removed.
            foreach (var shapeState in States.ToList())
            {
                // ToList takes a copy, so states can be removed from States inside the loop.
                if (placeholder.States.Find(state => state.Name == shapeState.Name) == null)
                {
                    States.Remove(shapeState);
                }
            }

            // Each other state of the placeholder is reused by name or duplicated from the
            // default state, then takes the placeholder state's look and pictogram.
            foreach (var placeholderState in placeholder.States.Where(state => !state.IsDefault))
            {
                // A missing state is duplicated from the default state under the placeholder
                // state's name.
                var stateShape = (States.Find(state => state.Name == placeholderState.Name)
                    ?? States.Default.ShapeStates.Duplicate(placeholderState.Name, States.Default)).DefaultShape as IButtonShape;

                if (stateShape != null && placeholderState.DefaultShape is IButtonShape source)
                {
                    // The appearance is copied first, then the three pictogram settings through
                    // the shape's setters.
                    stateShape.Appearance.CopyFrom(source.Appearance);
                    stateShape.Pictogram = source.Pictogram;
                    stateShape.PictogramAlign = source.PictogramAlign;
                    stateShape.PictogramColor = source.PictogramColor;
                }
            }

            // The default state drops its own look and takes the one the placeholder supplies.
            Appearance.Reset();
            // The button opens in the same state as the placeholder.
            InitialState = placeholder.InitialState;
        }
    }

    #endregion

    #region Serialization

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);

        // Inherited values (Default, an empty colour) are left out.
        if (style != ButtonStyle.Default)
        {
            // The raw field is written, so a button that inherits its style saves no style
            // attribute.
            xelement.Add(EnumValue.ToXAttribute("style", style));
        }

        // Written only when true; ReadXElement treats a missing attribute as false.
        if (defaultTextShadow)
        {
            xelement.Add(new XAttribute("defTxtShdw", defaultTextShadow));
        }

        // The pict element appears only when at least one pictogram value is the button's own.
        if (pictogram != Pictogram.Default || pictogramAlign != PictogramAlign.Default || !pictogramColor.IsEmpty)
        {
            var pict = new XElement("pict");
            if (pictogram != Pictogram.Default)
            {
                pict.Add(EnumValue.ToXAttribute("val", pictogram));
            }

            if (pictogramAlign != PictogramAlign.Default)
            {
                pict.Add(EnumValue.ToXAttribute("align", pictogramAlign));
            }

            if (!pictogramColor.IsEmpty)
            {
                // The colour is written as a child element named clr inside pict.
                pict.Add(pictogramColor.CreateXElement(writer, "clr"));
            }

            xelement.Add(pict);
        }

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        // The base reads the shared shape data first; the button fields follow.
        base.ReadXElement(xelement, context);

        style = xelement.Attribute<ButtonStyle>("style");
        // A missing attribute gives false; a present one is cast to bool.
        defaultTextShadow = xelement.Attribute("defTxtShdw") is { } shadow && (bool)shadow;

        var pict = xelement.Element("pict");
        // A missing pict element or a missing val attribute both give Default, so the button
        // inherits.
        pictogram = pict?.Attribute<Pictogram>("val") ?? Pictogram.Default;
        pictogramAlign = pict?.Attribute<PictogramAlign>("align") ?? PictogramAlign.Default;
        // A missing clr element gives an empty colour, which means inherit.
        pictogramColor = pict?.Element("clr") is { } clr ? new ThemeColor(clr, context) : ThemeColor.Empty;

        // Any cached image belonged to the earlier pictogram, so it is dropped.
        ClearPictogram();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        // Raw fields are stored, keeping sentinels, so a round trip keeps inheritance links.
        info.AddValue("style", style);
        info.AddValue("pictogram", pictogram);
        info.AddValue("pictogramalign", pictogramAlign);
        info.AddValue("pictogramcolor", pictogramColor);
        info.AddValue("defaulttextshadow", defaultTextShadow);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        object o;

        // Called once per entry; each match returns true, and unmatched entries go to the base.
        if ((o = Serialization.GetValue(entry, "style")) != null)
        {
            style = (ButtonStyle)o;
            return true;
        }

        if ((o = Serialization.GetValue(entry, "pictogram")) != null)
        {
            // A new pictogram makes any cached image stale, so it is cleared as soon as the value
            // is read.
            pictogram = (Pictogram)o;
            ClearPictogram();
            return true;
        }

        if ((o = Serialization.GetValue(entry, "pictogramalign")) != null)
        {
            pictogramAlign = (PictogramAlign)o;
            return true;
        }

        if ((o = Serialization.GetValue(entry, "pictogramcolor")) != null)
        {
            pictogramColor = (ThemeColor)o;
            return true;
        }

        if ((o = Serialization.GetValue(entry, "defaulttextshadow")) != null)
        {
            defaultTextShadow = (bool)o;
            return true;
        }

        // Entries this class does not own are handed to the base.
        return base.SetObjectData(entry, c, context);
    }

    #endregion

    /// <summary>
    /// A snapshot of the pictogram's size, default colour and the text's alignment.
    /// </summary>
    internal sealed class PictogramMetrics(int pictogramSize, ThemeColor pictogramColor, HorizontalAlignment contentAlignment) : IPictogramMetrics
    {
        /// <summary>
        /// The values are fixed at construction; since GetPictogramMetrics builds a new instance
        /// for each call, a kept instance goes stale when the text or size changes.
        /// </summary>
        public int PictogramSize { get; } = pictogramSize;

        public ThemeColor PictogramColor { get; } = pictogramColor;

        public HorizontalAlignment ContentAlignment { get; } = contentAlignment;
    }
}
