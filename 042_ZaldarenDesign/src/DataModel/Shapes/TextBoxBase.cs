/*
 * Holds the text-box layout settings for text shapes: the outer box margins, the four text
 * margins, vertical and horizontal alignment, text direction, and conversion between a shape's
 * location and the rectangle its text is laid out in. Most settings are stored in the model with
 * -1 meaning "not set on this shape". In that case the getters resolve a value from the shape
 * returned by DefaultContextShape, then from Placeholder, then from a fixed default. Setters go
 * through RegisterUndo with a lambda that writes the model, stores -1 again when the value equals
 * the inherited one, and forwards the value to EditingContextShape when that is another shape.
 * CalcLayoutBounds shrinks a location by box margins plus text margins, and
 * CalcLocationFromLayoutBounds adds them back, handling rotation and negative sizes on the way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Collections;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Toolbox.Tools;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;
using ModelMargins = Zaldaren.DataModel.Design.Shapes.TextBoxMarginsModel;

namespace Zaldaren.Design.DataModel.Shapes
{
    [Serializable]
    public abstract partial class TextBoxBase<TModel> : Shape<TModel>, ITextBoxBase where TModel : TextBoxBaseShapeModel, new()
    {
        /// <summary>
        /// Cached wrapper around Model.Margins. It is built on the first read of Margins and
        /// dropped by its setter, so the next read wraps the newly stored model object.
        /// </summary>
        IMargins margins;
        /// <summary>
        /// Re-entrancy guards for the inherited-value getters. A flag is true only while its getter
        /// is asking the context shape. If that lookup loops back to this shape, the nested call
        /// skips the context and falls through to the default, which ends the cycle instead of
        /// recursing without end.
        /// </summary>
        bool inheritedtextmarginleftcheck;
        bool inheritedtextmarginrightcheck;
        bool inheritedtextmargintopcheck;
        bool inheritedtextmarginbottomcheck;
        bool inheritedverticalaligncheck;
        bool inheritedtextdirectioncheck;
        bool inheritedtextshadowcheck;
        bool inheritedautofitcheck;
        bool inheritedwraptextcheck;
        bool inheritedScrollOnOverflowCheck;

        public abstract bool DeleteIfEmpty { get; }

        public virtual TextTabSection EnabledTextFormatSections => TextTabSection.All;

        /// <summary>
        /// Reading never yields null. When the model has no margins, a model object is first
        /// created from GetDefaultMargins, so the returned wrapper always has storage behind it.
        /// </summary>
        public virtual IMargins Margins
        {
            get
            {
                if (Model.Margins == null)
                {
                    var defaultValue = GetDefaultMargins();
                    Model.Margins = new ModelMargins()
                    {
                        Left = defaultValue.Left,
                        Top = defaultValue.Top,
                        Right = defaultValue.Right,
                        Bottom = defaultValue.Bottom
                    };
                }

                return margins ?? (margins = new Margins(Model.Margins));
            }
            set
            {
                // Null removes the stored margins. Any other value is copied side by side into a
                // new model object, so the model holds its own four values rather than the
                // passed-in IMargins.
                if (value == null)
                    Model.Margins?.Remove();
                else
                    Model.Margins = new ModelMargins()
                    {
                        Left = value.Left,
                        Top = value.Top,
                        Right = value.Right,
                        Bottom = value.Bottom
                    };

                // The cached wrapper still points at the previous model object, so it is dropped
                // and rebuilt on the next get.
                margins = null;
            }
        }

        /// <summary>
        /// The base default is zero on every side. It is used only when the model has no margins
        /// yet.
        /// </summary>
        protected virtual IMargins GetDefaultMargins()
        {
            return new Margins(0, 0, 0, 0);
        }

        protected Zaldaren.DataModel.Enums.MarginCalculationType MarginCalculationType => (Zaldaren.DataModel.Enums.MarginCalculationType)Model.MarginCalculationType;

        /// <summary>
        /// The bounds argument is ignored here and the stored Margins are returned.
        /// CalcLayoutBounds and CalcLocationFromLayoutBounds both go through this method, so an
        /// override that sizes margins from the bounds changes both directions of the layout
        /// conversion.
        /// </summary>
        public virtual IMargins GetMargins(System.Drawing.RectangleF bounds)
        {
            return Margins;
        }

        /// <summary>
        /// Margins used on export. By default they are whatever GetMargins returns for the same
        /// bounds.
        /// </summary>
        public virtual IMargins GetExportMargins(System.Drawing.RectangleF bounds)
        {
            return GetMargins(bounds);
        }

        /// <summary>
        /// Effective text margins, with each side resolved through its own getter. Inherited and
        /// default values are therefore included, never the raw -1.
        /// </summary>
        public virtual IMargins GetTextMargins()
        {
            return new Margins(TextMarginLeft, TextMarginRight, TextMarginTop, TextMarginBottom);
        }

        /// <summary>
        /// Last fallback for the left text margin: the placeholder's value when there is one,
        /// otherwise 10. The right side also falls back to 10; top and bottom fall back to 5.
        /// </summary>
        public virtual int DefaultTextMarginLeft
        {
            get
            {
                if (Placeholder != null)
                    return Placeholder.TextMarginLeft;

                return 10;
            }
        }

        /// <summary>
        /// Value used when the model stores -1. If the context shape exists and is not this shape,
        /// it returns that shape's TextMarginLeft, which may itself be inherited further up.
        /// Otherwise it returns DefaultTextMarginLeft.
        /// </summary>
        int InheritedTextMarginLeft
        {
            get
            {
                if (!inheritedtextmarginleftcheck)
                {
                    inheritedtextmarginleftcheck = true;
                    // The finally resets the flag on both the early return and an exception, so a
                    // later read can consult the context shape again.
                    try
                    {
                        var contextShape = this.DefaultContextShape<ITextBoxBase>();
                        if (contextShape != null && contextShape != this)
                            return contextShape.TextMarginLeft;
                    }
                    finally
                    {
                        inheritedtextmarginleftcheck = false;
                    }
                }

                return DefaultTextMarginLeft;
            }
        }

        /// <summary>
        /// -1 in the model means not set on this shape. Example: the model's left is -1 and the
        /// context shape has 12, so this returns 12. With no context shape and no placeholder, it
        /// returns 10.
        /// </summary>
        public virtual int TextMarginLeft
        {
            get
            {
                if (Model.TextMargins.Left == -1)
                    return InheritedTextMarginLeft;

                return Model.TextMargins.Left;
            }
            set
            {
                // Compares the effective value, so assigning the value already inherited registers
                // no undo step and leaves the model at -1.
                if (TextMarginLeft != value)
                {
                    // The lambda writes the value it is given. When this shape is the editing
                    // context and that value equals the inherited one, -1 is stored so the shape
                    // keeps following its context rather than pinning a copy. When another shape
                    // is the editing context, this shape is reset to -1 and the value is assigned
                    // there, which runs that shape's own setter. The getter passed next reads the
                    // raw stored value, so a stored -1 is what gets captured.
                    this.RegisterUndo<int>(oldValue =>
                                           {
                                               var editingContext = this.EditingContextShape<ITextBoxBase>();
                                               if (editingContext == this)
                                               {
                                                   if (oldValue == InheritedTextMarginLeft)
                                                       Model.TextMargins.Left = -1;
                                                   else
                                                       Model.TextMargins.Left = oldValue;
                                               }
                                               else
                                               {
                                                   Model.TextMargins.Left = -1;
                                                   editingContext.TextMarginLeft = oldValue;
                                               }

                                               // Margins change the room left for text, so a
                                               // grow-to-fit box is resized after the write.
                                               if (DrawAutofit == Zaldaren.DataModel.Enums.Autofit.GrowToFitText)
                                                   ResizeToFitText();

                                               // MakeDirty(true) runs after every write, including
                                               // when the value was forwarded to the editing
                                               // context.
                                               MakeDirty(true);
                                           }, () => Model.TextMargins.Left.Value, value, Resources.FormatTextBoxTransactionName);
                }
            }
        }

        public virtual int DefaultTextMarginRight
        {
            get
            {
                if (Placeholder != null)
                    return Placeholder.TextMarginRight;

                return 10;
            }
        }

        /// <summary>
        /// Same context lookup and guard as InheritedTextMarginLeft, for the right side.
        /// </summary>
        int InheritedTextMarginRight
        {
            get
            {
                if (!inheritedtextmarginrightcheck)
                {
                    inheritedtextmarginrightcheck = true;
                    try
                    {
                        var contextShape = this.DefaultContextShape<ITextBoxBase>();
                        if (contextShape != null && contextShape != this)
                            return contextShape.TextMarginRight;
                    }
                    finally
                    {
                        inheritedtextmarginrightcheck = false;
                    }
                }

                return DefaultTextMarginRight;
            }
        }

        /// <summary>
        /// Same -1 resolution and undo pattern as TextMarginLeft, applied to the right margin.
        /// </summary>
        public virtual int TextMarginRight
        {
            get
            {
                if (Model.TextMargins.Right == -1)
                    return InheritedTextMarginRight;

                return Model.TextMargins.Right;
            }
            set
            {
                if (TextMarginRight != value)
                {
                    this.RegisterUndo<int>(oldValue =>
                                           {
                                               var editingContext = this.EditingContextShape<ITextBoxBase>();
                                               if (editingContext == this)
                                               {
                                                   if (oldValue == InheritedTextMarginRight)
                                                       Model.TextMargins.Right = -1;
                                                   else
                                                       Model.TextMargins.Right = oldValue;
                                               }
                                               else
                                               {
                                                   Model.TextMargins.Right = -1;
                                                   editingContext.TextMarginRight = oldValue;
                                               }

                                               if (DrawAutofit == Zaldaren.DataModel.Enums.Autofit.GrowToFitText)
                                                   ResizeToFitText();

                                               MakeDirty(true);
                                           }, () => Model.TextMargins.Right.Value, value, Resources.FormatTextBoxTransactionName);
                }
            }
        }

        public virtual int DefaultTextMarginTop
        {
            get
            {
                if (Placeholder != null)
                    return Placeholder.TextMarginTop;

                return 5;
            }
        }

        /// <summary>
        /// Same context lookup and guard as InheritedTextMarginLeft, for the top side.
        /// </summary>
        int InheritedTextMarginTop
        {
            get
            {
                if (!inheritedtextmargintopcheck)
                {
                    inheritedtextmargintopcheck = true;
                    try
                    {
                        var contextShape = this.DefaultContextShape<ITextBoxBase>();
                        if (contextShape != null && contextShape != this)
                            return contextShape.TextMarginTop;
                    }
                    finally
                    {
                        inheritedtextmargintopcheck = false;
                    }
                }

                return DefaultTextMarginTop;
            }
        }

        /// <summary>
        /// Same -1 resolution and undo pattern as TextMarginLeft, applied to the top margin.
        /// </summary>
        public virtual int TextMarginTop
        {
            get
            {
                if (Model.TextMargins.Top == -1)
                    return InheritedTextMarginTop;

                return Model.TextMargins.Top;
            }
            set
            {
                if (TextMarginTop != value)
                {
                    this.RegisterUndo<int>(oldValue =>
                                           {
                                               var editingContext = this.EditingContextShape<ITextBoxBase>();
                                               if (editingContext == this)
                                               {
                                                   if (oldValue == InheritedTextMarginTop)
                                                       Model.TextMargins.Top = -1;
                                                   else
                                                       Model.TextMargins.Top = oldValue;
                                               }
                                               else
                                               {
                                                   Model.TextMargins.Top = -1;
                                                   editingContext.TextMarginTop = oldValue;
                                               }

                                               if (DrawAutofit == Zaldaren.DataModel.Enums.Autofit.GrowToFitText)
                                                   ResizeToFitText();

                                               MakeDirty(true);
                                           }, () => Model.TextMargins.Top.Value, value, Resources.FormatTextBoxTransactionName);
                }
            }
        }

        public virtual int DefaultTextMarginBottom
        {
            get
            {
                if (Placeholder != null)
                    return Placeholder.TextMarginBottom;

                return 5;
            }
        }

        /// <summary>
        /// Same context lookup and guard as InheritedTextMarginLeft, for the bottom side.
        /// </summary>
        int InheritedTextMarginBottom
        {
            get
            {
                if (!inheritedtextmarginbottomcheck)
                {
                    inheritedtextmarginbottomcheck = true;
                    try
                    {
                        var contextShape = this.DefaultContextShape<ITextBoxBase>();
                        if (contextShape != null && contextShape != this)
                            return contextShape.TextMarginBottom;
                    }
                    finally
                    {
                        inheritedtextmarginbottomcheck = false;
                    }
                }

                return DefaultTextMarginBottom;
            }
        }

        /// <summary>
        /// Same -1 resolution and undo pattern as TextMarginLeft, applied to the bottom margin.
        /// </summary>
        public virtual int TextMarginBottom
        {
            get
            {
                if (Model.TextMargins.Bottom == -1)
                    return InheritedTextMarginBottom;

                return Model.TextMargins.Bottom;
            }
            set
            {
                if (TextMarginBottom != value)
                {
                    this.RegisterUndo<int>(oldValue =>
                                           {
                                               var editingContext = this.EditingContextShape<ITextBoxBase>();
                                               if (editingContext == this)
                                               {
                                                   if (oldValue == InheritedTextMarginBottom)
                                                       Model.TextMargins.Bottom = -1;
                                                   else
                                                       Model.TextMargins.Bottom = oldValue;
                                               }
                                               else
                                               {
                                                   Model.TextMargins.Bottom = -1;
                                                   editingContext.TextMarginBottom = oldValue;
                                               }

                                               if (DrawAutofit == Zaldaren.DataModel.Enums.Autofit.GrowToFitText)
                                                   ResizeToFitText();

                                               MakeDirty(true);
                                           }, () => Model.TextMargins.Bottom.Value, value, Resources.FormatTextBoxTransactionName);
                }
            }
        }

        bool resizingbounds;
        bool hidetext;
        bool resizing;
        SizeF resizeSlideSize;

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // The cached variable references come from the text, so they are cleared before
                // the new text is stored.
                ClearTextVariablesCache();
                base.Text = value;
            }
        }

        bool updatingstatetext;
        string internalplaintext;

        /// <summary>
        /// Cache of variable references found in Text. It is emptied whenever Text is assigned.
        /// </summary>
        List<Zaldaren.Design.Triggers.VariableReferenceItem> textVariablesCache;

        ParagraphCollection paragraphs;
        Zaldaren.Model.Text.TextStyles.IThemeTextStyleFactory themeTextStyleFactory;
        bool readOldMargins;

        /// <summary>
        /// Layout rectangle for a shape of MinimumSize placed at Location.TopRight(). It is
        /// Rectangle.Empty when no minimum size is set.
        /// </summary>
        public Rectangle MinimumLayoutBounds
        {
            get
            {
                if (MinimumSize.IsEmpty == false)
                    return CalcLayoutBounds(new RectangleF(Location.TopRight(), MinimumSize));

                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Rectangle inside the shape where text is laid out: Location shrunk by box margins and
        /// text margins, then rounded to whole units.
        /// </summary>
        public Rectangle LayoutBounds
        {
            get
            {
                return CalcLayoutBounds(Location);
            }
            set
            {
                // Setting works backwards: the new location is derived from the wanted layout
                // rectangle. Nothing happens unless that location would actually change the layout
                // bounds, so rounding differences neither move the shape nor send notifications.
                var newLocation = CalcLocationFromLayoutBounds(Location, LayoutBounds, value);
                if (CalcLayoutBounds(newLocation) != LayoutBounds)
                {
                    Location = newLocation;

                    // Moves are reported to the parent shape, or to the slide for a top-level
                    // shape. When Slide is an IShapeState, the parent of the state's Shape is used
                    // instead.
                    var parentShape = Parent;
                    if (Slide is IShapeState shapeState)
                        parentShape = shapeState.Shape.Parent;

                    if (parentShape != null)
                        parentShape.NotifyChildMoved(this, MoveReason.Move);
                    else
                        Slide.NotifyShapeMoved(this, MoveReason.Move);
                }
            }
        }

        /// <summary>
        /// Inverse of CalcLayoutBounds: it expands a layout rectangle by box margins plus text
        /// margins to give a shape location. Example with no rotation, zero box margins and text
        /// margins 10/10/5/5 (left/right/top/bottom): layout (100,100,200,50) gives left 90, top
        /// 95, right 310 and bottom 155.
        /// </summary>
        public RectangleF CalcLocationFromLayoutBounds(RectangleF oldLocation, RectangleF oldLayoutBounds, RectangleF newLayoutBounds)
        {
            var targetBounds = newLayoutBounds;

            // For a rotated shape the layout rectangle moves along the rotated axes. The shift
            // between the two centers is taken out, turned by Rotation degrees with a Matrix, and
            // added back. Example: with Rotation 90, a shift of (10,0) becomes (0,10), so the box
            // moves down instead of right.
            if (Rotation != 0f)
            {
                var shift = new PointF(newLayoutBounds.Center().X - oldLayoutBounds.Center().X,
                                       newLayoutBounds.Center().Y - oldLayoutBounds.Center().Y);
                targetBounds.Offset(-shift.X, -shift.Y);

                var rotatedShift = new[] { shift };
                using (var rotation = new Matrix())
                {
                    rotation.Rotate(Rotation);
                    rotation.TransformPoints(rotatedShift);
                }

                targetBounds.Offset(rotatedShift[0].X, rotatedShift[0].Y);
            }

            // Box margins are read for the old location, so an override that depends on the bounds
            // sees the size the shape has before the move.
            var boxMargins = GetMargins(oldLocation);
            var textMargins = GetTextMargins();

            int leftInset = boxMargins.Left + textMargins.Left;
            int topInset = boxMargins.Top + textMargins.Top;
            int rightInset = boxMargins.Right + textMargins.Right;
            int bottomInset = boxMargins.Bottom + textMargins.Bottom;

            // A negative height on the old location means a vertically flipped shape. The target
            // is flipped the same way, and the top and bottom insets swap sides with their signs
            // negated, because after the flip Top is the lower edge. Example: layout y 100, height
            // 50, text top and bottom 5. Top goes from 150 to 155 and bottom from 100 to 95,
            // giving height -60, so the result stays flipped.
            if (oldLocation.Height < 0f)
            {
                targetBounds.Y = targetBounds.Bottom;
                targetBounds.Height *= -1f;
                topInset = -(boxMargins.Bottom + textMargins.Bottom);
                bottomInset = -(boxMargins.Top + textMargins.Top);
            }

            // Same handling for a horizontally flipped shape, swapping the left and right insets
            // and negating them.
            if (oldLocation.Width < 0f)
            {
                targetBounds.X = targetBounds.Right;
                targetBounds.Width *= -1f;
                leftInset = -(boxMargins.Right + textMargins.Right);
                rightInset = -(boxMargins.Left + textMargins.Left);
            }

            return RectangleF.FromLTRB(targetBounds.Left - leftInset,
                                       targetBounds.Top - topInset,
                                       targetBounds.Right + rightInset,
                                       targetBounds.Bottom + bottomInset);
        }

        /// <summary>
        /// Bounds pass through ImagingHelper.NormalizeRectangle before the margins are looked up,
        /// so GetMargins receives the same rectangle that is then shrunk.
        /// </summary>
        public Rectangle CalcLayoutBounds(RectangleF bounds)
        {
            var normalized = ImagingHelper.NormalizeRectangle(bounds);
            return CalculateLayoutBounds(normalized, GetMargins(normalized), GetTextMargins());
        }

        /// <summary>
        /// Moves each edge inward by the padding plus the margin on that side, normalizes the
        /// result and rounds it to a Rectangle. Example: bounds (0,0,220,60) with zero padding and
        /// margins 10/10/5/5 give (10,5,200,50).
        /// </summary>
        public static Rectangle CalculateLayoutBounds(RectangleF bounds, IMargins padding, IMargins margins)
        {
            bounds = ImagingHelper.NormalizeRectangle(bounds);
            bounds = RectangleF.FromLTRB(bounds.Left + padding.Left + margins.Left,
                                         bounds.Top + padding.Top + margins.Top,
                                         bounds.Right - (padding.Right + margins.Right),
                                         bounds.Bottom - (padding.Bottom + margins.Bottom));

            return Rectangle.Round(ImagingHelper.NormalizeRectangle(bounds));
        }

        /// <summary>
        /// Fallback vertical alignment: the placeholder's, otherwise Top.
        /// </summary>
        public virtual Zaldaren.DataModel.Enums.VerticalAlign DefaultVerticalAlign
        {
            get
            {
                if (Placeholder != null)
                    return Placeholder.VerticalAlign;

                return Zaldaren.DataModel.Enums.VerticalAlign.Top;
            }
            set
            {
            }
        }

        /// <summary>
        /// Same context lookup and re-entrancy guard as the inherited text margins, for vertical
        /// alignment.
        /// </summary>
        Zaldaren.DataModel.Enums.VerticalAlign InheritedVerticalAlign
        {
            get
            {
                if (!inheritedverticalaligncheck)
                {
                    inheritedverticalaligncheck = true;
                    try
                    {
                        var contextShape = this.DefaultContextShape<ITextBoxBase>();
                        if (contextShape != null && contextShape != this)
                            return contextShape.VerticalAlign;
                    }
                    finally
                    {
                        inheritedverticalaligncheck = false;
                    }
                }

                return DefaultVerticalAlign;
            }
        }

        /// <summary>
        /// A model value of -1 means inherit. The check casts to int because -1 is not compared as
        /// a named enum member.
        /// </summary>
        public virtual Zaldaren.DataModel.Enums.VerticalAlign VerticalAlign
        {
            get
            {
                if ((int)(Zaldaren.DataModel.Enums.VerticalAlign)Model.VerticalAlign == -1)
                    return InheritedVerticalAlign;

                return (Zaldaren.DataModel.Enums.VerticalAlign)Model.VerticalAlign;
            }
            set
            {
                if (VerticalAlign != value)
                {
                    // The setter follows the text-margin pattern. After the write,
                    // OnVerticalAlignChange runs so that paragraph layout is redone.
                    this.RegisterUndo<Zaldaren.DataModel.Enums.VerticalAlign>(oldValue =>
                                                                     {
                                                                         var editingContext = this.EditingContextShape<ITextBoxBase>();
                                                                         if (editingContext == this)
                                                                         {
                                                                             if (oldValue == InheritedVerticalAlign)
                                                                                 Model.VerticalAlign = unchecked((Zaldaren.DataModel.Enums.VerticalAlign)(-1));
                                                                             else
                                                                                 Model.VerticalAlign = oldValue;
                                                                         }
                                                                         else
                                                                         {
                                                                             Model.VerticalAlign = unchecked((Zaldaren.DataModel.Enums.VerticalAlign)(-1));
                                                                             editingContext.VerticalAlign = oldValue;
                                                                         }

                                                                         MakeDirty(true);
                                                                         OnVerticalAlignChange(EventArgs.Empty);
                                                                     }, () => Model.VerticalAlign.Value, value, Resources.AlignObjectsTransactionName);
                }
            }
        }

        /// <summary>
        /// Alignment changes where lines are placed, so the paragraphs are marked dirty. Nothing
        /// happens when there are none.
        /// </summary>
        protected virtual void OnVerticalAlignChange(EventArgs e)
        {
            Paragraphs?.MakeDirty();
        }

        /// <summary>
        /// Fallback horizontal alignment: the placeholder's, otherwise the model's own
        /// DefaultHorizontalAlign value.
        /// </summary>
        public virtual Zaldaren.DataModel.Enums.HorizontalAlign DefaultHorizontalAlign
        {
            get
            {
                if (Placeholder != null)
                    return Placeholder.HorizontalAlign;

                return (Zaldaren.DataModel.Enums.HorizontalAlign)Model.DefaultHorizontalAlign;
            }
            set
            {
            }
        }

        /// <summary>
        /// Unlike vertical alignment, -1 here falls straight back to DefaultHorizontalAlign with no
        /// context-shape lookup. The undo lambda also never forwards the value to an editing
        /// context.
        /// </summary>
        public Zaldaren.DataModel.Enums.HorizontalAlign HorizontalAlign
        {
            get
            {
                if ((int)(Zaldaren.DataModel.Enums.HorizontalAlign)Model.HorizontalAlign == -1)
                    return DefaultHorizontalAlign;

                return (Zaldaren.DataModel.Enums.HorizontalAlign)Model.HorizontalAlign;
            }
            set
            {
                if (HorizontalAlign != value)
                {
                    this.RegisterUndo<Zaldaren.DataModel.Enums.HorizontalAlign>(oldValue =>
                                                                       {
                                                                           if (oldValue == DefaultHorizontalAlign)
                                                                               Model.HorizontalAlign = unchecked((Zaldaren.DataModel.Enums.HorizontalAlign)(-1));
                                                                           else
                                                                               Model.HorizontalAlign = oldValue;

                                                                           MakeDirty(true);
                                                                       }, () => Model.HorizontalAlign.Value, value, Resources.AlignObjectsTransactionName);
                }
            }
        }

        /// <summary>
        /// The lookup order here includes the context shape: the context shape wins first, then the
        /// placeholder, then the enum's zero value. The guard flag stops the context lookup from
        /// looping back into this shape.
        /// </summary>
        public virtual Zaldaren.DataModel.Enums.TextDirection DefaultTextDirection
        {
            get
            {
                if (!inheritedtextdirectioncheck)
                {
                    inheritedtextdirectioncheck = true;
                    try
                    {
                        var contextShape = this.DefaultContextShape<ITextBoxBase>();
                        if (contextShape != null && contextShape != this)
                            return contextShape.TextDirection;
                    }
                    finally
                    {
                        inheritedtextdirectioncheck = false;
                    }
                }

                if (Placeholder != null)
                    return Placeholder.TextDirection;

                return default;
            }
            set
            {
            }
        }

        /// <summary>
        /// On -1 this returns DefaultTextDirection directly, and that getter already includes the
        /// context lookup.
        /// </summary>
        public virtual Zaldaren.DataModel.Enums.TextDirection TextDirection
        {
            get
            {
                if ((int)(Zaldaren.DataModel.Enums.TextDirection)Model.TextDirection == -1)
                    return DefaultTextDirection;

                return (Zaldaren.DataModel.Enums.TextDirection)Model.TextDirection;
            }
            set
            {
                if (TextDirection != value)
                {
                    this.RegisterUndo<Zaldaren.DataModel.Enums.TextDirection>(oldValue =>
                                                                     {
                                                                         var editingContext = this.EditingContextShape<ITextBoxBase>();
                                                                         if (editingContext == this)
                                                                         {
                                                                             if (oldValue == DefaultTextDirection)
                                                                                 Model.TextDirection = unchecked((Zaldaren.DataModel.Enums.TextDirection)(-1));
                                                                             else
                                                                             {
                                                                                 Model.TextDirection = oldValue;

                                                                                 // Grow-to-fit resizing runs only when a concrete
                                                                                 // direction is stored on this shape, not when it
                                                                                 // reverts to -1.
                                                                                 if (DrawAutofit == Zaldaren.DataModel.Enums.Autofit.GrowToFitText)
                                                                                     ResizeToFitText();
                                                                             }
                                                                         }
                                                                         else
                                                                         {
                                                                             Model.TextDirection = unchecked((Zaldaren.DataModel.Enums.TextDirection)(-1));
                                                                             editingContext.TextDirection = oldValue;
                                                                         }

                                                                         MakeDirty(true);
                                                                         OnTextDirectionChange(EventArgs.Empty);
                                                                     }, () => Model.TextDirection.Value, value, Resources.TextDirectionTransactionName);
                }
            }
        }

        /// <summary>
        /// Text direction changes line layout, so the paragraphs are marked dirty.
        /// </summary>
        protected virtual void OnTextDirectionChange(EventArgs e)
        {
            Paragraphs?.MakeDirty();
        }

        /// <summary>
        /// The base default for text shadow is off.
        /// </summary>
        protected virtual bool DefaultTextShadowCore => false;

        Zaldaren.Globalization.TranslationUnitLoadResult translationunitloadresult;
    }
}
