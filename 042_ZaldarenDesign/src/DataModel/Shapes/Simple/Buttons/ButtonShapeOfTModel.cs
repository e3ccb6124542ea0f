namespace Zaldaren.Design.DataModel.Shapes.Simple.Buttons
{
    using Zaldaren;
    using Zaldaren.Collections.Generic;
    using Zaldaren.Design;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Shapes.Controls.Dials;
    using Zaldaren.Design.UI;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Globalization;
    using Zaldaren.Resources;
    using Zaldaren.Bridgewater.Player;
    using Zaldaren.Bridgewater.Player.Accessibility;
    using Zaldaren.Bridgewater.Player.Objects.StageObjects;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Controls;
    using Zaldaren.DataModel.Design.Shapes.Simple.Buttons;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Design.Shapes.Simple;
    using Zaldaren.Design.Shapes.Simple.Buttons;
    using Zaldaren.DataModel;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Timeline.DataModel.Model;
    using Zaldaren.Undo;

    [Serializable]
    public abstract partial class ButtonShape<TModel> : DrawingShape<TModel>, IButtonShape
        where TModel : ButtonShapeModel, new()
    {
        private int livepreviewcount;
        private ThemeColor? savecolor;

        /// <summary>
        /// Returns the default size of the <see cref="IShape"/>
        /// </summary>
        public override Size DefaultSize => new Size(150, 40);

        /// <summary>
        /// Returns a <see cref="String"/> used as the name of this object for Alt-Text.
        /// </summary>
        public override string NameForAltText
        {
            get
            {
                string alt = Asset?.AltText;
                
                if (string.IsNullOrWhiteSpace(alt))
                {
                    // When there is no alt text and no label, the icon's description stands in.
                    // With an icon and a label, the label is not used and the shape's name is.
                    if (string.IsNullOrEmpty(this.PlainText) && this.Pictogram != Pictogram.None)
                    {
                        return PictogramInfo.GetPrettyDescription(this.Pictogram);
                    }
                    return this.Name;
                }

                return alt;
            }
        }

        /// <summary>
        /// Returns a <see cref="bool"/> indicating whether this object can add a placeholder when deleted.
        /// </summary>
        protected override bool AddPlaceholderOnDelete => true;

        /// <see cref="GraphicShape{TModel}.ShouldExport"/>
        protected override bool ShouldExport(Zaldaren.Player.IPlayerService service, bwStageObject stageObject, IShapeStateInfo shapeState)
        {
            // A shape with an icon is exported even when the base would skip it, so the icon still
            // appears in the output.
            return base.ShouldExport(service, stageObject, shapeState) || this.Pictogram != Pictogram.None;
        }
        
        /// <see cref="GraphicShape{TModel}.ShouldApplyTransparentFill"/>
        public override bool ShouldApplyTransparentFill(VectorDataArgs e)
        {
            // An icon forces a transparent fill, but only for vectored shapes.
            return base.ShouldApplyTransparentFill(e) || (IsVectored && this.Pictogram != Pictogram.None);
        }

        /// <summary>
        /// Visuals cues should be rendered for this shape
        /// </summary>
        public override bool ShowUICues => true;

        /// <summary>
        /// Whether we can copy this shape
        /// </summary>
        public override bool CanCopy => this.IsStateShape == false;

        /// <summary>
        /// Wether we can change the shapes type
        /// </summary>
        public override bool CanChangeShapeType => false;

        /// <summary>
        /// Returns a <see cref="String"/> representing the plural description of this object.
        /// </summary>
        public override string PluralTriggerDescription => Zaldaren.Design.Properties.Resources.TheButtons;

        /// <summary>
        /// Returns a <see cref="String"/> representing the type name of this object.
        /// </summary>
        protected override string DefaultTypeName => Zaldaren.Design.Properties.Resources.Button;

        /// <see cref="IPreviewable.OnBeginLivePreview"/>
        public override void OnBeginLivePreview()
        {
            base.OnBeginLivePreview();

            // Save the original PictogramColor, if first live preview
            if (this.livepreviewcount == 0)
            {
                // Get context shape

                IButtonShape contextshape = this.EditingContextShape<IButtonShape>() ?? this;

                // Save color

                this.savecolor = contextshape.PictogramColor;
            }

            // The counter pairs each begin with an end. Interlocked keeps a begin and an end that
            // interleave from different threads from losing a step.
            System.Threading.Interlocked.Increment(ref this.livepreviewcount);
        }

        /// <see cref="IPreviewable.OnEndLivePreview"/>
        public override void OnEndLivePreview()
        {
            int newcount = System.Threading.Interlocked.Decrement(ref this.livepreviewcount);

            // An end without a matching begin would drive the count negative. It is reset to 0 and
            // the restore is skipped, so the next begin saves the colour again.
            if (newcount < 0)
            {
                this.livepreviewcount = 0;
                return;
            }

            // If last end, then restore saved PictogramColor, if any

            if (newcount == 0 && this.savecolor != null)
            {
                // Get context shape

                IButtonShape contextshape = this.EditingContextShape<IButtonShape>() ?? this;

                // Restore color

                contextshape.PictogramColor = this.savecolor.Value;

                this.savecolor = null;
            }

            // The base end runs after the colour restore, while LivePreviewing still reports true
            // for this shape.
            base.OnEndLivePreview();
        }

        /// <summary>
        /// Restore the <see cref="IShape"/>
        /// </summary>
        /// <param name="pstate"></param>
        public override void SetPainterState(PainterState pstate)
        {
            base.SetPainterState(pstate);

            // Copy pictogram state

            if (pstate.Shape is IButtonShape)
            {
                // The three icon properties are copied in one undo group, so a single undo reverts
                // the whole format paint.
                using (UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.Button))
                {
                    this.PictogramAlign = ((IButtonShape)pstate.Shape).PictogramAlign;
                    this.PictogramColor = ((IButtonShape)pstate.Shape).PictogramColor;
                    this.Pictogram = ((IButtonShape)pstate.Shape).Pictogram;
                }
            }

        }

        /// <summary>
        /// Natural width of the text displayed by this <see cref="IShape"/>
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public int GetNaturalWidth(string text = null)
        {
            using (TextEditor editor = new TextEditor(this))
            {
                // Load text or use current text if none specified

                editor.LoadRtfOrState(text ?? this.Text ?? string.Empty);

                // Set scale

                editor.Control.Document.Scale = this.DocumentScaleFactor;

                //Set text area based on text margins

                RectangleF rect = this.Location.NormalizeRectangle();
                // The measuring area is the shape's bounds inset by the text margins.
                rect = RectangleF.FromLTRB(rect.Left + this.TextMarginLeft, rect.Top + this.TextMarginTop, rect.Right - this.TextMarginRight, rect.Bottom - this.TextMarginBottom);

                //switch height and width of shape for vertical texts

                if (this.TextDirection != Zaldaren.DataModel.Enums.TextDirection.Horizontal)
                {
                    //should be calculated using the textbound width because textbound includes textwindow offset

                    return editor.Control.GetNaturalHeight((int)this.TextBounds.Width);
                }

                // Return natural width

                //should be calculated using bound height
                return editor.Control.GetNaturalWidth((int)rect.Height);
            }
        }

        public override int DefaultTextMarginLeft => 4;

        public override int DefaultTextMarginTop => 2;

        public override int DefaultTextMarginRight => 4;

        public override int DefaultTextMarginBottom => 2;
        
        internal object PictogramLock = new object();

        #region Pictogram

        /// <summary>
        /// Returns the inherited pictogram
        /// </summary>
        protected virtual Pictogram InheritedPictogram
        {
            get
            {
                // This flag guards against re-entry. The default context shape or placeholder may
                // read this shape's Pictogram again, which would come back here. The nested call
                // skips the lookup and falls through to None instead of recursing forever.
                if (!this.inheritedpictogramcheck)
                {
                    this.inheritedpictogramcheck = true;

                    try
                    {
                        // Look in default context shape

                        IButtonShape defaultcontextshape = this.DefaultContextShape<IButtonShape>();

                        // The default context shape can be this shape itself. Asking it would only
                        // loop back through the guard, so only a different shape counts as a
                        // source.
                        if (defaultcontextshape != null && !ReferenceEquals(defaultcontextshape, this))
                        {
                            return defaultcontextshape.Pictogram;
                        }

                        // Look in placeholder

                        if (this.Placeholder is IButtonPlaceholder buttonplaceholder)
                        {
                            return buttonplaceholder.Pictogram;
                        }
                    }
                    finally
                    {
                        // The flag is cleared in finally so an early return, or an exception from
                        // the context lookup, cannot leave this shape permanently reporting None.
                        this.inheritedpictogramcheck = false;
                    }
                }

                return Pictogram.None;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Pictogram"/> of this <see cref="IShape"/>
        /// </summary>
        public Pictogram Pictogram
        {
            get
            {
                // An Inherited value in the model is never returned as such. It resolves through
                // InheritedPictogram, so callers only ever see a concrete pictogram or None.
                return Model.Pictogram.Pictogram == Pictogram.Inherited ? InheritedPictogram : Model.Pictogram.Pictogram;
            }
            set
            {
                // Raise notify and undo

                if (this.Pictogram != value)
                {
                    // The undo entry is registered before the model changes, so it captures the
                    // value as the user saw it, including an inherited one.
                    this.RegisterUndo(oldValue => Pictogram = oldValue, Pictogram, "Pictogram");

                    // Get context shape

                    IButtonShape contextshape = this.EditingContextShape<IButtonShape>();

                    // Set property

                    if (ReferenceEquals(contextshape, this))
                    {
                        // A value equal to what would be inherited is stored as Inherited rather
                        // than as a copy. The shape then keeps following later changes to its
                        // default state or placeholder.
                        Model.Pictogram.Pictogram = value == InheritedPictogram ? Pictogram.Inherited : value;
                    }
                    else
                    {
                        // When editing through another state's shape, this shape gives up its own
                        // value and the change goes to the context shape. Both then resolve to the
                        // same pictogram.
                        Model.Pictogram.Pictogram = Pictogram.Inherited;
                        contextshape.Pictogram = value;
                    }

                    // The cached image belongs to the old pictogram. It must be released before
                    // the next PictogramImage read, or the old icon would keep showing.
                    ClearPictogram();

                    InvalidateStates();

                    // Raise modified

                    this.MakeDirty(true);
                }
            }
        }

        /// <summary>
        /// Implementations of IButtonShape share this lock object, so code outside the class can
        /// synchronise with image creation and clearing.
        /// </summary>
        object IButtonShape.PictogramLock => PictogramLock;

        /// <summary>
        /// Gets the <see cref="Pictogram">pictogram</see> <see cref="Image"/> of this <see cref="IButtonShape"/>
        /// </summary>
        public Image PictogramImage
        {
            get
            {
                // The pictogram is read once, so the None test and the load use the same value
                // even if inheritance changes in between.
                Pictogram pictogram = Pictogram;

                // This is a double-checked lock. The unlocked test avoids locking on every paint
                // once the image exists. The second test inside the lock stops two threads from
                // each loading and leaking an image.
                if (pictogramimage == null && pictogram != Pictogram.None)
                {
                    lock (PictogramLock)
                    {
                        if (pictogramimage == null)
                        {
                            pictogramimage = Pictograms.GetPictogram(pictogram, false);
                        }
                    }
                }

                return pictogramimage;
            }
        }

        /// <summary>
        /// Clears the pictogram
        /// </summary>
        public void ClearPictogram()
        {
            // The same double-checked pattern as PictogramImage. The image is disposed and nulled
            // under PictogramLock so a concurrent reader never gets a disposed image.
            if (pictogramimage != null)
            {
                lock (PictogramLock)
                {
                    if (pictogramimage != null)
                    {
                        ((IDisposable)pictogramimage).Dispose();
                        pictogramimage = null;
                    }
                }
            }
        }

        #endregion Pictogram

        /// <summary>
        /// The spacing between the pictogram and the text, in twips
        /// </summary>
        public const int PictogramSpacing = 12;

        #region PictogramAlign

        // Gets the inherited pictogram align

        private PictogramAlign InheritedPictogramAlign
        {
            get
            {
                if (!this.inheritedpictogramaligncheck)
                {
                    this.inheritedpictogramaligncheck = true;

                    try
                    {
                        // Look in default context shape

                        IButtonShape defaultcontextshape = this.DefaultContextShape<IButtonShape>();

                        if (defaultcontextshape != null && !ReferenceEquals(defaultcontextshape, this))
                        {
                            return defaultcontextshape.PictogramAlign;
                        }

                        // Look in placeholder

                        if (this.Placeholder is IButtonPlaceholder buttonplaceholder)
                        {
                            return buttonplaceholder.PictogramAlign;
                        }
                    }
                    finally
                    {
                        this.inheritedpictogramaligncheck = false;
                    }
                }

                // Default to left aligned

                return this.GetPictogramMetrics().ContentAlignment == HorizontalAlignment.Left ? PictogramAlign.Left : PictogramAlign.Below;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PictogramAlign"/> of this <see cref="IShape"/>
        /// </summary>
        public PictogramAlign PictogramAlign
        {
            get
            {
                if (Model.Pictogram.Align == PictogramAlign.Inherited)
                {
                    return InheritedPictogramAlign;
                }

                // For horizontal button shapes, if the align is Below or Above then map it to a Left or Right

                if (Model.Pictogram.Align == PictogramAlign.Below || Model.Pictogram.Align == PictogramAlign.Above)
                {
                    HorizontalAlignment horizontalalignment = GetPictogramMetrics().ContentAlignment;

                    if (horizontalalignment == HorizontalAlignment.Left && Model.Pictogram.Align == PictogramAlign.Below)
                    {
                        return PictogramAlign.Left;
                    }

                    if (horizontalalignment == HorizontalAlignment.Right && Model.Pictogram.Align == PictogramAlign.Above)
                    {
                        return PictogramAlign.Right;
                    }
                }

                // For vertical buttons, Left/Right doesn't apply

                if (this.VerticalAlign == Zaldaren.DataModel.Enums.VerticalAlign.Inherited)
                {
                    if (Model.Pictogram.Align == PictogramAlign.Right && this.TextDirection == TextDirection.CounterclockWise)
                    {
                        return PictogramAlign.Above;
                    }

                    if (Model.Pictogram.Align == PictogramAlign.Left && this.TextDirection == TextDirection.Clockwise)
                    {
                        return PictogramAlign.Below;
                    }
                }

                return Model.Pictogram.Align;
            }
            set
            {
                // The comparison uses the remapped effective value. Setting a value that already
                // displays the same way does nothing, and the model keeps its stored alignment.
                if (this.PictogramAlign != value)
                {
                    // Get context shape

                    IButtonShape contextshape = this.EditingContextShape<IButtonShape>();

                    // Set property

                    if (ReferenceEquals(contextshape, this))
                    {
                        // This follows the same Inherited rule as Pictogram. A value equal to the
                        // inherited alignment is stored as Inherited. Unlike Pictogram, no undo
                        // entry is registered here.
                        Model.Pictogram.Align = value == InheritedPictogramAlign ? PictogramAlign.Inherited : value;
                    }
                    else
                    {
                        Model.Pictogram.Align = PictogramAlign.Inherited;
                        contextshape.PictogramAlign = value;
                    }

                    InvalidateStates();

                    // Raise modified

                    this.MakeDirty(true);
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="IPictogramMetrics"/> for the <see cref="Pictogram"/> of this <see cref="IShape"/>
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public IPictogramMetrics GetPictogramMetrics(string text = null)
        {
            using (TextEditor editor = new TextEditor(this))
            {
                // Load text or use current text if none specified

                editor.LoadRtfOrState(text ?? this.Text);

                // Set scale

                editor.Control.Document.Scale = this.DocumentScaleFactor;

                // Select the start of the text to get its font information

                editor.Control.Select(0, 0);

                // Get flat text range

                ITextRange textrange = editor.Control.Document.Selection;

                // Return the metrics
									
                int texttotalsize = (int)Math.Min(Math.Max(1, Math.Abs(this.Height) - (this.TextMarginTop + this.TextMarginBottom)), Math.Ceiling(textrange.Font.Size.Value * 1.2f));

                TextColor foreColor = textrange.Font.ForeColor.Value;

                HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left;

                // Justified or any other alignment counts as Left for icon placement.
                switch (textrange.Paragraph.Alignment.Value)
                {
                    case Zaldaren.DataModel.Enums.TextAlign.Center:
                        horizontalAlignment = HorizontalAlignment.Center;
                        break;
                    case Zaldaren.DataModel.Enums.TextAlign.Left:
                        horizontalAlignment = HorizontalAlignment.Left;
                        break;
                    case Zaldaren.DataModel.Enums.TextAlign.Right:
                        horizontalAlignment = HorizontalAlignment.Right;
                        break;
                    default:
                        horizontalAlignment = HorizontalAlignment.Left;
                        break;
                }

                // The text fore colour becomes the default icon colour, so an icon with no colour
                // of its own matches the label.
                return new PictogramMetrics(texttotalsize, (ThemeColor)foreColor, horizontalAlignment);
            }
        }

        /// <summary>
        /// Gets the default pictogram color for this <see cref="ButtonShape"/>
        /// </summary>
        public ThemeColor DefaultPictogramColor => GetPictogramMetrics().PictogramColor;

        // Gets the inherited pictogram color

        private ThemeColor InheritedPictogramColor
        {
            get
            {
                if (!this.inheritedpictogramcolorcheck)
                {
                    this.inheritedpictogramcolorcheck = true;

                    try
                    {
                        // Look in default context shape

                        IButtonShape defaultcontextshape = this.DefaultContextShape<IButtonShape>();

                        // This follows the same recursion guard and self-reference rule as the
                        // pictogram and alignment lookups.
                        if (defaultcontextshape != null && !ReferenceEquals(defaultcontextshape, this))
                        {
                            return defaultcontextshape.PictogramColor;
                        }

                        // Look in placeholder

                        if (this.Placeholder is IButtonPlaceholder buttonplaceholder)
                        {
                            // The placeholder is read through IButtonShape, so its own inheritance
                            // and defaults apply.
                            return ((IButtonShape)buttonplaceholder).PictogramColor;
                        }
                    }
                    finally
                    {
                        this.inheritedpictogramcolorcheck = false;
                    }
                }

                // The final fallback is the text colour from GetPictogramMetrics. That builds a
                // TextEditor, so every read of an uncustomised colour pays that cost.
                return this.DefaultPictogramColor;
            }
        }

        /// <summary>
        /// Returns a <see cref="bool"/> indicating if the color of the pictogram is inherited from a parent shape.
        /// In state shapes the pictogram color is inherited from the default shape when no <see cref="PictogramColor"/> is defined
        /// </summary>
        public bool IsPictogramColorDefined => !Model.Pictogram.Color.IsEmpty;

        /// <summary>
        /// Gets or sets the <see cref="ThemeColor"/> of this <see cref="IButtonShape"/>'s <see cref="Pictogram"/>
        /// </summary>
        public ThemeColor PictogramColor
        {
            get
            {
                // Return inherited color from placeholder or IPictogramMetrics of text

                if (this.Model.Pictogram.Color.IsEmpty)
                {
                    return this.InheritedPictogramColor;
                }

                // Return property

                if (this.pictogramcolor == null)
                {
                    // Clone color

                    this.pictogramcolor = new ThemeColor(Model.Pictogram.Color);
                }

                return this.pictogramcolor ?? ThemeColor.Empty;
            }
            set
            {
                // Raise notify and undo

                if (this.PictogramColor != value)
                {
                    // Get context shape

                    IButtonShape contextshape = this.EditingContextShape<IButtonShape>();

                    // Set property

                    if (ReferenceEquals(contextshape, this))
                    {
                        // Copy object

                        Model.Pictogram.Color = (value == this.InheritedPictogramColor ? ThemeColor.Empty : value).Model.Clone<ButtonPictogramColorModel>(true);
                    }
                    else
                    {
                        // A fresh colour model is empty, which makes this shape inherit the colour
                        // it just gave to the context shape.
                        Model.Pictogram.Color = new ButtonPictogramColorModel();
                        contextshape.PictogramColor = value;
                    }

                    // Clear cached values

                    this.pictogramcolor = null;

                    this.InvalidateStates();

                    // Raise modified

                    this.MakeDirty(true);
                }
            }
        }

        internal ThemeColor GetPictogramColorFromAppearance(IAppearance appearance)
        {
            return ThemeColor.Empty;
        }

        #endregion PictogramAlign

        /// <summary>
        /// Invalidate the cached pictogram and its states
        /// </summary>
        public void InvalidateStates()
        {
            // Clear pictogram image states of slide or state shape

            if (this.Slide is IShapeState state && state.Shape != null)
            {
                if (state.Shape is IButtonShape editingbuttonshape)
                {
                    editingbuttonshape.InvalidateStates();
                }
            }

            // Clear pictogram image states of shape

            if (this.HasStates)
            {
                // Each state's shape gets its cached icon cleared and is marked dirty, so a colour
                // or alignment change made on the normal state reaches every state.
                foreach (var shapestate in this.States)
                {
                    if (shapestate.DefaultShape is IButtonShape shape)
                    {
                        shape.ClearPictogram();
                        shape.MakeDirty(true);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IMargins"/> for the <see cref="IShape"/>
        /// </summary>
        public override IMargins Margins
        {
            get
            {
                if (this.Pictogram == Pictogram.None)
                {
                    return base.Margins;
                }

                IPictogramMetrics metrics = GetPictogramMetrics();

                PictogramAlign pictogramalignment = PictogramAlign;

                if (pictogramalignment == PictogramAlign.Left || pictogramalignment == PictogramAlign.Right)
                {
                    // If the text is centered then the pictogram is going to be overlaid on top anyway

                    if (metrics.ContentAlignment == HorizontalAlignment.Center && GetNaturalWidth() < Math.Abs(this.Width) - (this.TextMarginLeft + this.TextMarginRight + metrics.PictogramSize + PictogramSpacing * 2))
                    {
                        return base.Margins;
                    }
                }

                // The reserved space is the icon size plus one spacing. Example: 15 + 12 = 27.
                int size = Math.Max(0, metrics.PictogramSize + PictogramSpacing);

                // Right and Above reserve the space through the second Margins argument. Left and
                // Below use the first.
                if (pictogramalignment == PictogramAlign.Right || pictogramalignment == PictogramAlign.Above)
                {
                    return new Margins(0, size, 0, 0);
                }

                return new Margins(size, 0, 0, 0);
            }
            set
            {
                base.Margins = value;
            }
        }

        /// <summary>
        /// Ensures the inheritance check will not recurse infinitely.
        /// </summary>
        protected bool inheritedpictogramcheck;

        internal ButtonStyle DefaultStyle => ButtonStyle.Flat;
        private Image pictogramimage;
        /// <summary>
        /// Ensures the inheritance check will not recurse infinitely.
        /// </summary>
        private bool inheritedpictogramaligncheck;
        /// <summary>
        /// Ensures the inheritance check will not recurse infinitely.
        /// </summary>
        private bool inheritedpictogramcolorcheck;
        private ThemeColor? pictogramcolor;
        private bool inheritedstylecheck;

        private ButtonStyle InheritedStyle
        {
            get
            {
                // Unlike the other inherited lookups, the placeholder check sits outside the
                // guard. A re-entrant read can still return the placeholder's style.
                if (!this.inheritedstylecheck)
                {
                    this.inheritedstylecheck = true;

                    try
                    {
                        // Look in default context shape

                        IButtonShape defaultcontextshape = this.DefaultContextShape<IButtonShape>();

                        if (defaultcontextshape != null && !ReferenceEquals(defaultcontextshape, this))
                        {
                            return defaultcontextshape.Style;
                        }
                    }
                    finally
                    {
                        this.inheritedstylecheck = false;
                    }
                }

                // Look in placeholder

                if (this.Placeholder is IButtonPlaceholder buttonplaceholder)
                {
                    return buttonplaceholder.Style;
                }

                // Flat style is the default

                return this.DefaultStyle;
            }
        }

        public ButtonStyle Style
        {
            get
            {
                // Return custom style based linked quickstyle during live preview
                // Custom Styles are not wired into the ButtonShape (TimeRevisionD), using them in the shape 
                // would break all Snapshot revisions. 

                if (this.LivePreviewing && this.Appearance.QuickStyle != null)
                {
                    return ButtonShapeRenderer.QuickStyleToButtonStyle(this.Appearance.QuickStyle);
                }

                // Inherited resolves to the context shape, then the placeholder, then Flat.
                return Model.Style == ButtonStyle.Inherited ? InheritedStyle : Model.Style;
            }
            set
            {
                // Raise notify and undo

                if (this.Style != value)
                {
                    // Get context shape

                    IButtonShape contextshape = this.EditingContextShape<IButtonShape>();

                    // Set property

                    if (ReferenceEquals(contextshape, this))
                    {
                        Model.Style = value == InheritedStyle ? ButtonStyle.Inherited : value;
                    }
                    else
                    {
                        Model.Style = ButtonStyle.Inherited;
                        contextshape.Style = value;
                    }

                    // The effective style is read back after storing, because Inherited or a
                    // change made on the context shape may resolve to something other than the
                    // value passed in.
                    ButtonStyle style = this.Style;

                    // Set up the appearance based on the button style

                    if (style == ButtonStyle.Flat || style == ButtonStyle.FlatPill)
                    {
                        SetButtonFlat();
                    }
                    else if (style == ButtonStyle.Style1 || style == ButtonStyle.Style1Pill)
                    {
                        SetButtonStyle1();
                    }
                    else if (style == ButtonStyle.Style2 || style == ButtonStyle.Style2Pill)
                    {
                        SetButtonStyle2();
                    }
                    else if (style == ButtonStyle.Style3 || style == ButtonStyle.Style3Pill)
                    {
                        SetButtonStyle3();
                    }
                    else if (style == ButtonStyle.Rect1 || style == ButtonStyle.Rect2 || style == ButtonStyle.Rect3 || style == ButtonStyle.Rect4)
                    {
                        SetRectButtonStyle();
                    }
                    else if (style == ButtonStyle.ModernButton)
                    {
                        SetModernButtonStyle();
                    }

                    // Raise modified

                    this.MakeDirty(true);
                }
            }
        }

        /// <summary>
        /// Pill and Rect depend on the effective Style. During live preview they follow the
        /// previewed quick style.
        /// </summary>
        public bool IsPill => IsPillStyle(Style);

        /// <summary>
        /// Determines if the given button style is a Pill button style
        /// </summary>
        private static bool IsPillStyle(ButtonStyle buttonStyle)
        {
            return buttonStyle == ButtonStyle.FlatPill ||
                buttonStyle == ButtonStyle.Style1Pill ||
                buttonStyle == ButtonStyle.Style2Pill ||
                buttonStyle == ButtonStyle.Style3Pill;
        }

        /// <summary>
        /// Determines if the given QuickStyle is a Pill button
        /// </summary>
        /// <param name="quickStyle"></param>
        /// <returns></returns>
        public static bool IsPillButton(IQuickStyle quickStyle)
        {
            return IsPillStyle(ButtonShapeRenderer.QuickStyleToButtonStyle(quickStyle));
        }

        public bool IsRect => IsRectStyle(Style);

        /// <summary>
        /// Determines if the given button style is a Rect button style
        /// </summary>
        private static bool IsRectStyle(ButtonStyle buttonStyle)
        {
            // ModernButton counts as a Rect style. It shares the Rect appearance key and quick
            // style.
            return buttonStyle == ButtonStyle.Rect1 ||
         buttonStyle == ButtonStyle.Rect2 ||
         buttonStyle == ButtonStyle.Rect3 ||
         buttonStyle == ButtonStyle.Rect4 ||
         buttonStyle == ButtonStyle.ModernButton;
        }

        /// <summary>
        /// Determines if the given QuickStyle is a Rect button
        /// </summary>
        /// <param name="quickStyle"></param>
        /// <returns></returns>
        public static bool IsRectButton(IQuickStyle quickStyle)
        {
            return IsRectStyle(ButtonShapeRenderer.QuickStyleToButtonStyle(quickStyle));
        }

        // Sets the button Rectangle Style

        private void SetRectButtonStyle()
        {
            IShapeStates states = this.States;

            // Hover

            IShapeStateInfo hover = states["Hover"] as IShapeStateInfo;

            if (hover != null)
            {
                // Reset comes before each state is filled in, so settings from the previous style,
                // such as a gradient overlay, do not carry over.
                hover.Appearance.Reset();
                // These tint and shade element values are written exactly as the theme colour
                // model expects them. The same values appear in SetButtonFlat and in the default
                // states.
                ThemeColor whiteColor = ThemeColor.FromColor(Color.Empty, 100000);
                whiteColor.AddElementWithValue("tint", 85000);

                hover.Appearance.SolidFill.Color = whiteColor;
                hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            }

            // Down

            IShapeStateInfo down = states["Down"] as IShapeStateInfo;

            if (down != null)
            {
                down.Appearance.Reset();
                ThemeColor blackColor = ThemeColor.FromColor(Color.Empty, 100000);
                blackColor.AddElementWithValue("shade", 75000);

                down.Appearance.SolidFill.Color = blackColor;
                down.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
            }

            // Disabled

            IShapeStateInfo disabled = states["Disabled"] as IShapeStateInfo;

            if (disabled != null)
            {
                disabled.Appearance.Reset();
                disabled.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                disabled.ShapeOnState.Opacity = 50;
            }
        }

        // Sets the "Modern" Button Style

        private void SetModernButtonStyle()
        {
            IShapeStates states = this.States;

            // One line colour is built once and shared by the Hover and Down states.
            ThemeColor lineColor = ThemeColor.FromTheme(ThemeColorType.Text2, 100000);
            lineColor.AddGraduation(10);

            // Hover

            IShapeStateInfo hover = states["Hover"] as IShapeStateInfo;
            if (hover != null)
            {
                hover.Appearance.Reset();

                ThemeColor whiteColor = ThemeColor.FromColor(Color.Empty, 100000);

                whiteColor.AddElementWithValue("shade", 89000);

                hover.Appearance.SolidLine.Color = lineColor;
                hover.Appearance.LineType = LineType.Solid;
                hover.Appearance.SolidFill.Color = whiteColor;
                hover.Appearance.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.None;
            }

            // Down

            IShapeStateInfo down = states["Down"] as IShapeStateInfo;

            if (down != null)
            {
                down.Appearance.Reset();
                ThemeColor blackColor = ThemeColor.FromColor(Color.Empty, 100000);

                blackColor.AddElementWithValue("shade", 52000);

                down.Appearance.SolidLine.Color = lineColor;
                down.Appearance.LineType = LineType.Solid;

                down.Appearance.SolidFill.Color = blackColor;
                down.Appearance.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.None;
            }

            // Disabled

            IShapeStateInfo disabled = states["Disabled"] as IShapeStateInfo;

            if (disabled != null)
            {

                disabled.Appearance.Reset();

                ThemeColor disabledLineColor = ThemeColor.FromTheme(ThemeColorType.Text2, 100000);

                disabledLineColor.AddGraduation(7);
                disabled.Appearance.SolidLine.Color = disabledLineColor;
                disabled.Appearance.LineType = LineType.Solid;

                ThemeColor disabledFontColor = ThemeColor.FromTheme(ThemeColorType.Text2, 100000);

                disabledFontColor.AddGraduation(9);
                disabled.Appearance.DefaultForeColor = disabledFontColor;
                disabled.Appearance.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.None;
            }

            // The normal state also drops its colour scheme override, not just the hover, down and
            // disabled states.
            this.Appearance.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.None;
        }

        // Sets the FLAT Button style

        private void SetButtonFlat()
        {
            IShapeStates states = this.States;

            // Hover

            IShapeStateInfo hover = states["Hover"] as IShapeStateInfo;
            if (hover != null)
            {
                hover.Appearance.Reset();

                ThemeColor whiteColor = ThemeColor.FromColor(Color.Empty, 100000);

                whiteColor.AddElementWithValue("tint", 85000);

                hover.Appearance.SolidFill.Color = whiteColor;
                hover.Appearance.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.None;
                hover.Appearance.Shine = false;
            }

            // Down

            IShapeStateInfo down = states["Down"] as IShapeStateInfo;
            if (down != null)
            {
                down.Appearance.Reset();

                ThemeColor blackColor = ThemeColor.FromColor(Color.Empty, 100000);

                blackColor.AddElementWithValue("shade", 75000);

                down.Appearance.SolidFill.Color = blackColor;
                down.Appearance.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.None;
                down.Appearance.Shine = false;
            }

            // Disabled

            IShapeStateInfo disabled = states["Disabled"] as IShapeStateInfo;
            if (disabled != null)
            {
                disabled.Appearance.Reset();
                disabled.Appearance.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.None;
                disabled.Appearance.Shine = false;
                disabled.ShapeOnState.Opacity = 50;
            }
        }

        /// <summary>
        /// Sets the gradient overlay(s) to match the buttons
        /// </summary>
        private void SetButtonStyle1()
        {
            IShapeStates states = this.States;

            // Hover

            IShapeStateInfo hover = states["Hover"] as IShapeStateInfo;
            if (hover != null)
            {
                hover.Appearance.Reset();
                hover.Appearance.SolidLine.Color = ThemeColor.FromColor(Color.FromArgb(140, Color.Black), 100000);

                hover.Appearance.GradientOverlayFill.Reverse = false;
                hover.Appearance.GradientOverlayFill.Alpha = 0.55f;
                hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                hover.Appearance.GradientOverlayFill.Style = GradientStyle.Linear;
                hover.Appearance.Shine = false;
            }

            // Down

            IShapeStateInfo down = states["Down"] as IShapeStateInfo;
            if (down != null)
            {
                down.Appearance.Reset();
                down.Appearance.GradientOverlayFill.Alpha = .25f;
                down.Appearance.GradientOverlayFill.Reverse = true;
                down.Appearance.GradientOverlayFill.Style = GradientStyle.Linear;

                // Pill buttons get a white inner stroke, an outline 3 wide and a shadow distance
                // of 3 when pressed. Other shapes get only a translucent black inner stroke.
                Color lineColor = IsPill ? Color.White : Color.FromArgb(102, Color.Black);
                if (IsPill)
                {
                    down.Appearance.SolidLine.Color = ThemeColor.FromColor(lineColor, 100000);
                    down.Appearance.LineStyle.LineWidth = 3;
                    down.Appearance.LineType = LineType.Solid;
                    down.Appearance.Shadow.Distance = 3;
                }
                down.Appearance.InnerStroke = true;
                down.Appearance.InnerStrokeColor = ThemeColor.FromColor(lineColor, 100000);
                down.Appearance.InnerStrokeWidth = 3;
                down.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                down.Appearance.Shine = false;
            }

            // Disabled

            IShapeStateInfo disabled = states["Disabled"] as IShapeStateInfo;
            if (disabled != null)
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
        /// Sets the gradient overlay(s) to match the buttons
        /// </summary>
        private void SetButtonStyle2()
        {
            // Get the normal states collection

            IShapeStates states = this.States;

            // Hover

            IShapeStateInfo hover = states["Hover"] as IShapeStateInfo;
            if (hover != null)
            {
                hover.Appearance.Reset();
                hover.Appearance.GradientOverlayFill.Alpha = .4f;
                hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                hover.Appearance.GradientOverlayFill.Reverse = true;

                hover.Appearance.GradientOverlayFill.Style = GradientStyle.Radial;
                hover.Appearance.Shine = false;
            }

            // Down

            IShapeStateInfo down = states["Down"] as IShapeStateInfo;
            if (down != null)
            {
                down.Appearance.Reset();
                down.Appearance.GradientOverlayFill.Alpha = .1f;
                down.Appearance.GradientOverlayFill.Reverse = true;
                // Unlike Style1, Style2 sets the outline for every shape, not only pills. Only the
                // shadow is limited to pills.
                Color lineColor = IsPill ? Color.White : Color.FromArgb(102, Color.Black);
                down.Appearance.SolidLine.Color = ThemeColor.FromColor(lineColor, 100000);
                down.Appearance.LineStyle.LineWidth = 3;
                down.Appearance.LineType = Zaldaren.DataModel.Enums.LineType.Solid;
                down.Appearance.InnerStroke = true;
                down.Appearance.InnerStrokeColor = ThemeColor.FromColor(lineColor, 100000);
                down.Appearance.InnerStrokeWidth = 3;
                down.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                down.Appearance.GradientOverlayFill.Style = GradientStyle.Radial;

                if (IsPill)
                {
                    down.Appearance.Shadow.Distance = 3;
                }
                down.Appearance.Shine = false;
            }

            // Disabled

            IShapeStateInfo disabled = states["Disabled"] as IShapeStateInfo;

            if (disabled != null)
            {
                disabled.Appearance.Reset();
                disabled.Appearance.GradientOverlayFill.Alpha = .25f;
                disabled.Appearance.GradientOverlayFill.Reverse = true;
                disabled.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                disabled.Appearance.GradientOverlayFill.Style = GradientStyle.Radial;
                disabled.Appearance.Shine = false;
                disabled.ShapeOnState.Opacity = 50;
            }
        }

        /// <summary>
        /// Sets the gradient overlay(s) to match the buttons
        /// </summary>
        private void SetButtonStyle3()
        {
            IShapeStates states = this.States;

            // Hover

            IShapeStateInfo hover = states["Hover"] as IShapeStateInfo;

            if (hover != null)
            {
                hover.Appearance.Reset();
                hover.Appearance.GradientOverlayFill.Alpha = .6f;
                hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                hover.Appearance.GradientOverlayFill.Reverse = false;
                hover.Appearance.GradientOverlayFill.Style = GradientStyle.Linear;
                hover.Appearance.Shine = true;
            }

            // Down

            IShapeStateInfo down = states["Down"] as IShapeStateInfo;
            if (down != null)
            {
                down.Appearance.Reset();
                down.Appearance.GradientOverlayFill.Alpha = .25f;
                down.Appearance.GradientOverlayFill.Reverse = true;
                Color lineColor = IsPill ? Color.White : Color.FromArgb(102, Color.Black);
                down.Appearance.SolidLine.Color = ThemeColor.FromColor(lineColor, 100000);
                down.Appearance.LineStyle.LineWidth = 3;
                down.Appearance.LineType = Zaldaren.DataModel.Enums.LineType.Solid;
                down.Appearance.InnerStroke = true;
                down.Appearance.InnerStrokeColor = ThemeColor.FromColor(lineColor, 100000);
                down.Appearance.InnerStrokeWidth = 3;
                down.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                down.Appearance.GradientOverlayFill.Style = GradientStyle.Linear;
                down.Appearance.Shine = true;

                if (IsPill)
                {
                    down.Appearance.Shadow.Distance = 3;
                }
            }

            // Disabled

            IShapeStateInfo disabled = states["Disabled"] as IShapeStateInfo;
            if (disabled != null)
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

        /// <summary>
        /// Gets the type of quick style.
        /// </summary>
        /// <value>
        /// The type of the quick style.
        /// </value>
        public override QuickStyleType QuickStyleType => QuickStyleType.Button;

        /// <summary>
        /// Gets the default text outline state.
        /// </summary>
        protected override bool DefaultTextShadowCore
        {
            get
            {
                // Set the default depending on the quickstyle

                IQuickStyle quickStyle = this.Appearance.QuickStyle;

                if (quickStyle != null)
                {
                    // This getter writes to the model. Whenever a quick style is set, the stored
                    // default is replaced, so a saved value only counts when no quick style is
                    // set.
                    Model.DefaultTextShadow = ShowTextShadow(quickStyle);
                }

                return Model.DefaultTextShadow;
            }
        }

        /// <summary>
        /// Determines if a given QuickStyle's default TextShadow should be active or not
        /// </summary>
        /// <param name="quickStyle"></param>
        /// <returns></returns>
        private static bool ShowTextShadow(IQuickStyle quickStyle)
        {
            Guid quickStyleGuid = quickStyle.Guid;
            // Text shadow is off for the listed light styles and for any quick style that maps to
            // Flat, FlatPill or Rect1. It is on for every other style.
            return quickStyleGuid != QuickStyles.ButtonStyle1Light1
                && quickStyleGuid != QuickStyles.ButtonStyle2Light1
                && quickStyleGuid != QuickStyles.ButtonStyle3Light1
                && quickStyleGuid != QuickStyles.PillStyle1Light1
                && quickStyleGuid != QuickStyles.PillStyle2Light1
                && quickStyleGuid != QuickStyles.PillStyle3Light1
                && quickStyleGuid != QuickStyles.RectStyle1Light1
                && quickStyleGuid != QuickStyles.RectStyle2Light1
                && quickStyleGuid != QuickStyles.RectStyle3Light1
                && ButtonShapeRenderer.QuickStyleToButtonStyle(quickStyle) != ButtonStyle.Flat
                && ButtonShapeRenderer.QuickStyleToButtonStyle(quickStyle) != ButtonStyle.FlatPill
                && ButtonShapeRenderer.QuickStyleToButtonStyle(quickStyle) != ButtonStyle.Rect1;
        }

   
        /// <summary>
        /// Gets the name used used as text when adding this shape to a new layer
        /// </summary>
        public override string DefaultText => Zaldaren.Design.Properties.Resources.Button;

        protected override Autofit LegacyDefaultAutofit => Autofit.Minimum;

        /// <summary>
        /// Gets the default type of autofit to use for the text box it has in it
        /// </summary>
        protected override Autofit DefaultAutofit => Autofit.Custom;

        /// <summary>
        /// Sets the <see cref="IShape"/> in a <see cref="Placeholder"/>
        /// </summary>
        /// <param name="placeHolder"></param>
        public override void SetPlaceholder(IPlaceholder placeHolder)
        {
            base.SetPlaceholder(placeHolder);

            // When we add a button as a state placeholder remove the style information - this allows the
            // appearance to come from the state and not from the change placeholder

            Style = ButtonStyle.Inherited;

            // Sync states

            if (placeHolder is IButtonPlaceholder placeholder && this.HasStates)
            {
                // Delete states the placeholder doesnt have

                foreach (IShapeState shapeState in this.States.Cast<IShapeState>().ToList())
                {
                    if (placeholder.States.Find(state => state.Name == shapeState.Name) == null)
                    {
                        this.States.Remove(shapeState);
                    }
                }

                // The placeholder's default state is skipped. This shape's own default appearance
                // is reset below instead.
                foreach (IShapeState placeholderState in placeholder.States.Where(state => !state.IsDefault))
                {
                    // A state the placeholder has is reused by name if this shape already has it.
                    // Otherwise it is duplicated from the default state. Either way, its look and
                    // icon settings are then copied from the placeholder's state.
                    IButtonShape shapestate = (this.States.Find(state => state.Name == placeholderState.Name) ?? this.States.Default.ShapeStates.Duplicate(placeholderState.Name, this.States.Default)).DefaultShape as IButtonShape;

                    IButtonShape style = placeholderState.DefaultShape as IButtonShape;

                    if (shapestate != null && style != null)
                    {
                        shapestate.Appearance.CopyFrom(style.Appearance);
                        shapestate.Pictogram = style.Pictogram;
                        shapestate.PictogramAlign = style.PictogramAlign;
                        shapestate.PictogramColor = style.PictogramColor;
                    }
                }

                // The normal appearance is reset so it follows the placeholder. The initial state
                // is taken from the placeholder as well.
                this.Appearance.Reset();
                this.InitialState = placeholder.InitialState;
            }
        }

        /// <summary>
        /// Gets a <see cref="bool"/> indicating if this <see cref="IShape"/> can be flipped
        /// </summary>
        public override bool CanFlip => false;

        /// <summary>
        /// Returns whether or not to use a vector gallery image when attempting to render the center image
        /// </summary>
        /// <param name="shapeState"></param>
        /// <returns></returns>
        protected override bool EmfVectored(IShapeStateInfo shapeState)
        {
            return false;
        }

        /// <summary>
        /// Returns a value indicating whether the button is automatically checked on click.
        /// </summary>
        public override bool AutoCheck => this.States.Contains("Selected");
        
        /// <summary>
        /// Returns the appearance keys to list in the QuickStyle drop down menu.
        /// </summary>
        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            // The menu gets exactly one key. It is chosen by the shape's current style family.
            return new[] { GetShapeAppearanceKeyForButtonType() };
        }

        private string GetShapeAppearanceKeyForButtonType()
        {
            if (IsPill)
            {
                return PillButtonKeyName;
            }
            else if (IsRect)
            {
                return RectButtonKeyName;
            }
            else
            {
                return ButtonKeyName;
            }
        }

        public const string ButtonKeyName = "Button";
        public const string PillButtonKeyName = "PillButton";
        public const string RectButtonKeyName = "RectButton";

        /// <summary>
        /// Returns an appearance instance for the given appearance key on this shape.
        /// It is a default appearance that is different based on the key given. 
        /// Only valid keys are ones returned from GetDefaultShapeAppearanceKeys.
        /// </summary>
        protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
        {
            IAppearance appearance = AppearanceCreator.Create();
            // The default appearance takes the flat custom quick style of the same family: pill,
            // rect or plain.
            appearance.QuickStyle = GetQuickStyleForButtonType();

            return appearance;
        }

        private IQuickStyle GetQuickStyleForButtonType()
        {
            QuickStyles quickStyles = QuickStyles.Load();

            if (IsPill)
            {
                return quickStyles[QuickStyles.PillFlatCustom1];
            }
            else if (IsRect)
            {
                return quickStyles[QuickStyles.RectFlatCustom1];
            }
            else
            {
                return quickStyles[QuickStyles.ButtonFlatCustom1];
            }
        }

        /// <summary>
        /// Sets the default <see cref="IShape"/> appearance.
        /// </summary>
        public override void SetDefaultShapeAppearance()
        {
            // Note: We cannot allow shapes to participate in undo until this part is done. It causes a redundant initial 
            // state for all shapes when added to the slide with blank history. This causes graphical issues and confuses
            // the user as there is no Undo described.
            using (UndoManager.DisableUndoRegistration())
            {
                QuickStyles quickStyles = QuickStyles.Load();

                // Add states if they dont exist

                IShapeStates states = this.States;

                // Without a default state there is nothing to base new states on. Nothing is
                // added, and the base appearance and editing context are left unchanged.
                if (states.Default == null)
                {
                    return;
                }

                // Hover

                if (states["Hover"] == null)
                {
                    IShapeState hover = states.Add("Hover");

                    hover.Appearance.Reset();
                    ThemeColor whiteColor = ThemeColor.FromColor(Color.Empty, 100000);
                    whiteColor.AddElementWithValue("tint", 85000);

                    hover.Appearance.SolidFill.Color = whiteColor;
                    hover.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                }

                // Down

                if (states["Down"] == null)
                {
                    IShapeState down = states.Add("Down");

                    down.Appearance.Reset();
                    ThemeColor blackColor = ThemeColor.FromColor(Color.Empty, 100000);
                    blackColor.AddElementWithValue("shade", 75000);

                    down.Appearance.SolidFill.Color = blackColor;
                    down.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                }

                // Visited

                if (states["Visited"] == null)
                {
                    // Visited is added with only a reset appearance, so it looks like the normal
                    // state.
                    states.Add("Visited").Appearance.Reset();
                }

                // Disabled

                if (states["Disabled"] == null)
                {
                    IShapeState disabled = states.Add("Disabled");

                    disabled.Appearance.Reset();
                    disabled.Appearance.ColorSchemeOverride = ThemeColorScheme.None;
                    (disabled as IShapeStateInfo).ShapeOnState.Opacity = 50;
                }

                base.SetDefaultShapeAppearance();

                // Editing starts on the default state, after the new states are added.
                this.EditingContextState = states.Default as IShapeStateInfo;
            }
        }

        /// <summary>
        /// Gets a <see cref="bool"/> indicating if this <see cref="IShape"/> can hyperlink.
        /// </summary>
        public override bool CanHyperlink => false;

        /// <summary>
        /// Called once to initialize a newly created shape.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = Zaldaren.Design.Properties.Resources.Button;
        }

        /// <summary>
        /// Gets the <see cref="StockImages"/> image for the shape
        /// </summary>
        protected override StockImages TimeLayerIconType => StockImages.Image_52;

        /// <summary>
        /// Return the shape group this shape belongs to.
        /// </summary>
        public override ShapeGroup ShapeGroup => ShapeGroup.Button;

        /// <summary>
        /// Gets the <see cref="Zaldaren.Design.Shapes.Simple.Buttons.ButtonShapeLayer"/> <see cref="Type"/> for this <see cref="IShape"/>
        /// </summary>
        protected override Type LayerType => typeof(ButtonShapeLayer);

        /// <summary>
        /// Returns the _ShapeRendererType indicating which shape renderer should be used for this shape
        /// </summary>
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Button;

        /// <summary>
        /// Returns the default accessibility role type for this shape.
        /// </summary>
        public override eAccType DefaultAccType => eAccType.button;

        /// <param name="accObj"></param>
        public override void AssignAccessibility(bwIAccessibility accObj)
        {
            base.AssignAccessibility(accObj);

            // The accessible default action is the release event, matching how a click on the
            // button fires.
            accObj.AssignDefaultAction("onrelease");
        }

        /// <summary>
        /// Clears the object caches.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();

            ClearPictogram();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonShape"/> class.
        /// </summary>
        protected ButtonShape(TModel model) : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonShape"/> class.
        /// </summary>
        protected ButtonShape(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public override void OnModelChanged()
        {
            base.OnModelChanged();
            // The cached colour was cloned from the previous model, so it is dropped here and
            // rebuilt on the next read.
            this.pictogramcolor = null;
        }

        /// <summary>
        /// Restores the <see cref="ButtonShape"/> component properties from legacy serialized data.
        /// </summary>
        protected override void LegacySetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            // Each legacy value falls back to the current model value when its key is absent from
            // the stream.
            Model.Style = Serialization.TryGetValue(info, SerializationConstants.Style, this.Model.Style);

            Pictogram legacypictogram = Serialization.TryGetValue(info, SerializationConstants.Pictogram, this.Model.Pictogram.Pictogram.Value); ;
            // The cached image is cleared only when the loaded pictogram differs from the one
            // already in the model.
            if(this.Model.Pictogram.Pictogram != legacypictogram)
            {
                Model.Pictogram.Pictogram = legacypictogram;
                this.ClearPictogram();
            }
            
            Model.Pictogram.Align = Serialization.TryGetValue(info, SerializationConstants.PictogramAlign, Model.Pictogram.Align);

            // A missing key falls back to the cached colour, then to Empty. Empty means the colour
            // is inherited. The model then receives a clone, so it shares nothing with the cache.
            ThemeColor legacypictogramcolor = Serialization.TryGetValue(info, SerializationConstants.PictogramColor, this.pictogramcolor) ?? ThemeColor.Empty;
            Model.Pictogram.Color = legacypictogramcolor.Model.Clone<ButtonPictogramColorModel>(true);
            this.pictogramcolor = null;
            
            Model.DefaultTextShadow = Serialization.TryGetBoolean(info, SerializationConstants.DefaultTextShadow, Model.DefaultTextShadow);
        }

        /// <summary>
        /// Signifies this shape can be converted from a horizontal linear shape to a vertical dial shape.
        /// </summary>
        bool IDialConversionMetaData.CanConvertToDial => false;

        /// <returns></returns>
        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant()
        {
            return new ButtonShapeModelPersistenceParticipant(this);
        }

        /// <summary>
        /// On save for ButtonShapeModel we need to check if Style is 13 (modern buttons)
        /// If it is, we need to save out the ModernButtonStyle feature flag
        /// </summary>
        private sealed class ButtonShapeModelPersistenceParticipant : Shape<TModel>.ShapeModelPersistenceParticipant<TModel>
        {
            private ButtonShape<TModel> Button { get; }

            public override void Prepare(ModelElement model, IModelWriter writer)
            {
                // With no writer there is nothing to flag, so the base preparation is skipped as
                // well.
                if (writer == null)
                {
                    return;
                }
                base.Prepare(model, writer);

                // Files using the modern style are marked with a feature reference. The check uses
                // the effective Style, so an inherited ModernButton also sets the flag.
                if (this.Button.Style == ButtonStyle.ModernButton)
                {
                    writer.AddFeatureReference("ModernButtonStyle");
                }
            }

            public ButtonShapeModelPersistenceParticipant(ButtonShape<TModel> button) : base(button)
            {
                this.Button = button;
            }
        }

        /// <summary>
        /// This explicit implementation forwards IShape.AddHistory to the base implementation.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }

        private static class SerializationConstants
        {
            public const string Style = "style";

            public const string Pictogram = "pictogram";

            public const string PictogramAlign = "pictogramalign";

            public const string PictogramColor = "pictogramcolor";

            /// <summary>
            /// Name of the property used to serialize the default text shadow
            /// </summary>
            public const string DefaultTextShadow = "defaulttextshadow";
        }

        /// <summary>
        /// This is an immutable snapshot of icon size, default colour and text alignment, taken
        /// from the first character of the text.
        /// </summary>
        internal sealed class PictogramMetrics : IPictogramMetrics
        {
            public int PictogramSize { get; private set; }
            public ThemeColor PictogramColor { get; private set; }
            public HorizontalAlignment ContentAlignment { get; private set; }

            public PictogramMetrics(int pictogramSize, ThemeColor pictogramColor, HorizontalAlignment contentAlignment)
            {
                this.PictogramSize = pictogramSize;
                this.PictogramColor = pictogramColor;
                this.ContentAlignment = contentAlignment;
            }
        }
    }
}
