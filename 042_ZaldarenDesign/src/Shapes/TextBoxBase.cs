/*
 * Stores and resolves the text layout settings of a box shape: the outer margins, the inner text
 * margins, alignment, text direction, text shadow and paragraph defaults. Most settings keep a
 * sentinel (-1 or BoolState.Indeterminate) that means "inherit". In that case the getter reads the
 * matching value from the shape that DefaultContextShape returns, or falls back to the Placeholder
 * value or a constant; a per-setting flag stops the lookup from recursing. Setters record history,
 * send the change to the editing-context shape when that is a different shape, refit the text
 * under Autofit.Fit and mark the shape dirty. Layout-bound helpers convert between Location and
 * the inner text rectangle, including rotated and flipped boxes. Static helpers load the text into
 * a TextEditor, recolour or resize all of it, and return the new state, which the callers store
 * only when it differs.
 */
using System.Text.RegularExpressions;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.FindReplace;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;

namespace Zaldaren.Design.Shapes
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Zaldaren;
    using Zaldaren.Drawing;
    using Zaldaren.Enums;
    using Zaldaren.Runtime.Serialization;
    using Utility;
    using Zaldaren.Text.TextStyles;
    using Zaldaren.Design.Localization.Properties;
    using Zaldaren.Globalization;
    using Zaldaren.Design.TextStyles.Model;
    using Zaldaren.Design.Toolbox.Tools;
    using Zaldaren.History;
    using Zaldaren.Model;
    using Zaldaren.Design.Ai;
    using Zaldaren.Text.Forms;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Model.Text;
    using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;
    using TextDirection = Zaldaren.Enums.TextDirection;
    using VerticalAlign = Zaldaren.Enums.VerticalAlign;

    /// <summary>
    /// base box shape
    /// </summary>
    [Serializable]
    public abstract partial class TextBoxBase : Shape, ITextBoxBase, Zaldaren.Design.FindReplace.IFindReplaceTextProvider
    {
        /// <summary>
        /// Captures the letters after "text_" in a braced token, ignoring case. For example,
        /// "{text_Heading}" gives group 1 "Heading", while a digit or underscore inside the name
        /// prevents a match.
        /// </summary>
        internal static readonly Regex TextStylesRegex = new Regex("{text_([a-zA-Z]+)}", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Matches only the four braced keywords, ignoring case. For example, "{Correct}" and
        /// "{INCORRECT_OUTLINE}" match, but "{closed}" does not.
        /// </summary>
        private static readonly Regex CustomFeedbackColorsRegex = new Regex(@"{(correct|incorrect|close|incorrect_outline)}", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Filled lazily by the Margins getter from GetDefaultMargins.
        /// </summary>
        private IMargins margins;
        /// <summary>
        /// The inherited*Check flags guard against reentry. Each one is true while its inherited
        /// lookup is running, so a chain of shapes that inherit from each other ends at the default
        /// value instead of recursing without end.
        /// </summary>
        private bool inheritedTextMarginLeftCheck;
        private bool inheritedTextMarginRightCheck;
        private bool inheritedTextMarginTopCheck;
        private bool inheritedTextMarginBottomCheck;
        private bool inheritedVerticalAlignCheck;
        private HorizontalAlign defHorizontalAlign = HorizontalAlign.Left;
        private bool inheritedTextDirectionCheck;
        private bool inheritedTextShadowCheck;
        private bool inheritedAutoFitCheck;
        protected Autofit autofit;
        private bool inheritedWrapTextCheck;
        private bool inheritedScrollOnOverflowCheck;
        private float lastResizedDefaultFontSize;
        private bool resizingBounds;
        private bool hideText;
        private bool resizing;
        private SizeF resizeSlideSize;
        private static readonly ConcurrentDictionary<(string, int, int), string> FormatTextCache = new ConcurrentDictionary<(string, int, int), string>();
        private bool rightToLeft;
        private bool updatingStateText;
        private string plaintext;
        private LocalizedString localizedPlainTextString;
        private Zaldaren.Design.ErrorList.Issues.Internal.TextBoxBaseIssueFinder issueFinder;
        private List<Zaldaren.Design.Triggers.VariableReferenceItem> textVariablesCache;
        private ParagraphCollection paragraphs;
        private LocalizedCollection<ParagraphCollection> localizedParagraphs;
        private Zaldaren.Model.Text.TextStyles.IThemeTextStyleFactory themeTextStyleFactory;
        private bool readOldMargins;
        private TranslationUnitLoadResult translationUnitLoadResult;

        public abstract bool DeleteIfEmpty { get; }

        public virtual TextTabSection EnabledTextFormatSections => TextTabSection.All;

        /// <summary>
        /// Assigning null makes the next read rebuild the margins from GetDefaultMargins.
        /// </summary>
        public virtual IMargins Margins
        {
            get
            {
                if (margins == null)
                {
                    margins = GetDefaultMargins();
                }

                return margins;
            }
            set
            {
                margins = value;
            }
        }

        /// <summary>
        /// The base default has no outer margins; overrides can supply non-zero ones.
        /// </summary>
        protected virtual IMargins GetDefaultMargins()
        {
            return new Margins(0, 0, 0, 0);
        }

        protected MarginCalculationType MarginCalculationType => marginCalcType;

        /// <summary>
        /// In this base form the bounds are ignored and the lazily created Margins are returned.
        /// </summary>
        public virtual IMargins GetMargins(RectangleF bounds)
        {
            return Margins;
        }

        /// <summary>
        /// Export uses the same margins as layout unless an override changes that.
        /// </summary>
        public virtual IMargins GetExportMargins(RectangleF bounds)
        {
            return GetMargins(bounds);
        }

        /// <summary>
        /// Built from the effective text margins, so any inherited values are already resolved
        /// here.
        /// </summary>
        public virtual IMargins GetTextMargins()
        {
            return new Margins(TextMarginLeft, TextMarginRight, TextMarginTop, TextMarginBottom);
        }

        /// <summary>
        /// Defaults to the placeholder's value, else 10. Right is also 10, while top and bottom
        /// fall back to 5.
        /// </summary>
        public virtual int DefaultTextMarginLeft => Placeholder?.TextMarginLeft ?? 10;

        /// <summary>
        /// Returns the left margin of the default-context shape when that is another shape. The
        /// guard flag is set for the duration of the lookup and cleared in finally even if the
        /// lookup throws. A reentrant call, or the absence of another context shape, yields
        /// DefaultTextMarginLeft.
        /// </summary>
        private int InheritedTextMarginLeft
        {
            get
            {
                if (inheritedTextMarginLeftCheck)
                {
                    return DefaultTextMarginLeft;
                }

                inheritedTextMarginLeftCheck = true;
                try
                {
                    var shape = this.DefaultContextShape<ITextBoxBase>();
                    if (shape != null && shape != this)
                    {
                        return shape.TextMarginLeft;
                    }
                }
                finally
                {
                    inheritedTextMarginLeftCheck = false;
                }

                return DefaultTextMarginLeft;
            }
        }

        /// <summary>
        /// The value -1 means "follow the inherited margin". If another shape is the editing
        /// context, this shape clears its own override and the value is written there instead. On
        /// this shape, a value equal to the inherited one is stored as -1 so it keeps following
        /// later changes. For example, with an inherited 10, setting 10 stores -1 and setting 12
        /// stores 12.
        /// </summary>
        public virtual int TextMarginLeft
        {
            get => _textMarginLeft == -1 ? InheritedTextMarginLeft : _textMarginLeft;
            set
            {
                // This compares against the effective value, so setting the inherited value on a
                // non-overridden shape records no history.
                if (TextMarginLeft == value)
                {
                    return;
                }

                AddHistory(Zaldaren.Design.Properties.Resources.FormatTextBoxTransactionName);
                var editor = EditingContextShape<ITextBoxBase>();
                if (editor == this)
                {
                    if (value == InheritedTextMarginLeft)
                    {
                        _textMarginLeft = -1;
                    }
                    else
                    {
                        _textMarginLeft = value;
                    }
                }
                else
                {
                    _textMarginLeft = -1;
                    editor.TextMarginLeft = value;
                }

                // A margin change alters the text area, so a shape that sizes itself to its text
                // is refitted before being marked dirty.
                if (DrawAutofit == Autofit.Fit)
                {
                    ResizeToFitText();
                }

                MakeDirty(true);
                IssueData.UserChanged = true;
            }
        }

        /// <summary>
        /// Same fallback as the left margin: placeholder first, then 10.
        /// </summary>
        public virtual int DefaultTextMarginRight => Placeholder?.TextMarginRight ?? 10;

        /// <summary>
        /// Same guarded inheritance lookup as InheritedTextMarginLeft, applied to the right margin.
        /// </summary>
        private int InheritedTextMarginRight
        {
            get
            {
                if (inheritedTextMarginRightCheck)
                {
                    return DefaultTextMarginRight;
                }

                inheritedTextMarginRightCheck = true;
                try
                {
                    var shape = this.DefaultContextShape<ITextBoxBase>();
                    if (shape != null && shape != this)
                    {
                        return shape.TextMarginRight;
                    }
                }
                finally
                {
                    inheritedTextMarginRightCheck = false;
                }

                return DefaultTextMarginRight;
            }
        }

        /// <summary>
        /// Follows the same sentinel, routing, refit and dirty steps as TextMarginLeft.
        /// </summary>
        public virtual int TextMarginRight
        {
            get => _textMarginRight == -1 ? InheritedTextMarginRight : _textMarginRight;
            set
            {
                if (TextMarginRight == value)
                {
                    return;
                }

                AddHistory(Zaldaren.Design.Properties.Resources.FormatTextBoxTransactionName);
                var editor = EditingContextShape<ITextBoxBase>();
                if (editor == this)
                {
                    if (value == InheritedTextMarginRight)
                    {
                        _textMarginRight = -1;
                    }
                    else
                    {
                        _textMarginRight = value;
                    }
                }
                else
                {
                    _textMarginRight = -1;
                    editor.TextMarginRight = value;
                }

                if (DrawAutofit == Autofit.Fit)
                {
                    ResizeToFitText();
                }

                MakeDirty(true);
                IssueData.UserChanged = true;
            }
        }

        /// <summary>
        /// Top defaults to the placeholder's value, else 5.
        /// </summary>
        public virtual int DefaultTextMarginTop => Placeholder?.TextMarginTop ?? 5;

        /// <summary>
        /// Same guarded inheritance lookup as InheritedTextMarginLeft, applied to the top margin.
        /// </summary>
        private int InheritedTextMarginTop
        {
            get
            {
                if (inheritedTextMarginTopCheck)
                {
                    return DefaultTextMarginTop;
                }

                inheritedTextMarginTopCheck = true;
                try
                {
                    var shape = this.DefaultContextShape<ITextBoxBase>();
                    if (shape != null && shape != this)
                    {
                        return shape.TextMarginTop;
                    }
                }
                finally
                {
                    inheritedTextMarginTopCheck = false;
                }

                return DefaultTextMarginTop;
            }
        }

        /// <summary>
        /// Follows the same sentinel, routing, refit and dirty steps as TextMarginLeft.
        /// </summary>
        public virtual int TextMarginTop
        {
            get => _textMarginTop == -1 ? InheritedTextMarginTop : _textMarginTop;
            set
            {
                if (TextMarginTop == value)
                {
                    return;
                }

                AddHistory(Zaldaren.Design.Properties.Resources.FormatTextBoxTransactionName);
                var editor = EditingContextShape<ITextBoxBase>();
                if (editor == this)
                {
                    if (value == InheritedTextMarginTop)
                    {
                        _textMarginTop = -1;
                    }
                    else
                    {
                        _textMarginTop = value;
                    }
                }
                else
                {
                    _textMarginTop = -1;
                    editor.TextMarginTop = value;
                }

                if (DrawAutofit == Autofit.Fit)
                {
                    ResizeToFitText();
                }

                MakeDirty(true);
                IssueData.UserChanged = true;
            }
        }

        /// <summary>
        /// Bottom defaults to the placeholder's value, else 5.
        /// </summary>
        public virtual int DefaultTextMarginBottom => Placeholder?.TextMarginBottom ?? 5;

        /// <summary>
        /// Same guarded inheritance lookup as InheritedTextMarginLeft, applied to the bottom
        /// margin.
        /// </summary>
        private int InheritedTextMarginBottom
        {
            get
            {
                if (inheritedTextMarginBottomCheck)
                {
                    return DefaultTextMarginBottom;
                }

                inheritedTextMarginBottomCheck = true;
                try
                {
                    var shape = this.DefaultContextShape<ITextBoxBase>();
                    if (shape != null && shape != this)
                    {
                        return shape.TextMarginBottom;
                    }
                }
                finally
                {
                    inheritedTextMarginBottomCheck = false;
                }

                return DefaultTextMarginBottom;
            }
        }

        /// <summary>
        /// Follows the same sentinel, routing, refit and dirty steps as TextMarginLeft.
        /// </summary>
        public virtual int TextMarginBottom
        {
            get => _textMarginBottom == -1 ? InheritedTextMarginBottom : _textMarginBottom;
            set
            {
                if (TextMarginBottom == value)
                {
                    return;
                }

                AddHistory(Zaldaren.Design.Properties.Resources.FormatTextBoxTransactionName);
                var editor = EditingContextShape<ITextBoxBase>();
                if (editor == this)
                {
                    if (value == InheritedTextMarginBottom)
                    {
                        _textMarginBottom = -1;
                    }
                    else
                    {
                        _textMarginBottom = value;
                    }
                }
                else
                {
                    _textMarginBottom = -1;
                    editor.TextMarginBottom = value;
                }

                if (DrawAutofit == Autofit.Fit)
                {
                    ResizeToFitText();
                }

                MakeDirty(true);
                IssueData.UserChanged = true;
            }
        }

        /// <summary>
        /// The variable cache is cleared before the base stores the new text, so later reads
        /// rebuild it from the new content.
        /// </summary>
        protected override void SetText(string value)
        {
            ClearTextVariablesCache();
            base.SetText(value);
        }

        /// <summary>
        /// Applies the same insets as LayoutBounds to a MinimumSize rectangle placed at
        /// Location.TopRight(). An empty MinimumSize gives Rectangle.Empty.
        /// </summary>
        public Rectangle MinimumLayoutBounds
        {
            get
            {
                if (!MinimumSize.IsEmpty)
                {
                    return CalcLayoutBounds(new RectangleF(Location.TopRight(), MinimumSize));
                }

                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// The text rectangle inside Location after both the outer margins and the text margins are
        /// removed.
        /// </summary>
        public Rectangle LayoutBounds
        {
            get
            {
                return CalcLayoutBounds(Location);
            }

            set
            {
                // Works back from the requested text rectangle to a Location. If rounding makes
                // the result equal to the current bounds, nothing changes and no one is notified.
                var newLocation = CalcLocationFromLayoutBounds(
                    Location,
                    LayoutBounds,
                    value);

                if (CalcLayoutBounds(newLocation) == LayoutBounds)
                {
                    return;
                }

                Location = newLocation;
                var parent = Parent;
                // When the slide is a shape state, the move is reported to the parent of that
                // state's shape. Otherwise it goes to this shape's parent, or to the slide when
                // there is no parent.
                if (Slide is IShapeState shapeState)
                {
                    parent = shapeState.Shape.Parent;
                }
                if (parent != null)
                {
                    parent.NotifyChildMoved(this, MoveReason.Undetermined);
                }
                else
                {
                    Slide.NotifyShapeMoved(this, MoveReason.Undetermined);
                }
            }
        }
        /// <summary>
        /// The inverse of CalcLayoutBounds: it grows the requested text rectangle by the outer and
        /// text margins. Insets are taken from the old location, and a flipped old location keeps
        /// its flip.
        /// </summary>
        public RectangleF CalcLocationFromLayoutBounds(RectangleF oldLocation, RectangleF oldLayoutBounds, RectangleF newLayoutBounds)
        {
            var result = newLayoutBounds;
            // The centre shift is measured on screen but has to be applied along the box's rotated
            // axes. The shift is therefore undone, rotated by Rotation and applied again. At 90
            // degrees a shift of (10, 0) becomes about (0, 10).
            if (Rotation != 0)
            {
                var offset = new PointF(
                    result.Center().X - oldLayoutBounds.Center().X,
                    result.Center().Y - oldLayoutBounds.Center().Y);

                result.Offset(-offset.X, -offset.Y);

                var points = new[] { offset };
                using (var rotationMatrix = new Matrix())
                {
                    rotationMatrix.Rotate(Rotation);
                    rotationMatrix.TransformPoints(points);
                }

                result.Offset(points[0].X, points[0].Y);
            }

            var margin = GetMargins(oldLocation);
            var textMargins = GetTextMargins();
            var left = margin.Left + textMargins.Left;
            var top = margin.Top + textMargins.Top;
            var right = margin.Right + textMargins.Right;
            var bottom = margin.Bottom + textMargins.Bottom;

            // A negative height means the box is flipped vertically. The result is flipped to
            // match, and the top and bottom insets are swapped and negated so they still push
            // outwards. For example, a layout Y of 100, height 50, top inset 5 and bottom inset 7
            // gives top 157 and bottom 95, a height of -62.
            if (oldLocation.Height < 0)
            {
                result.Y = result.Bottom;
                result.Height *= -1;
                top = -(margin.Bottom + textMargins.Bottom);
                bottom = -(margin.Top + textMargins.Top);
            }

            // The same handling for a horizontal flip: the left and right insets are swapped and
            // negated.
            if (oldLocation.Width < 0)
            {
                result.X = result.Right;
                result.Width *= -1;
                left = -(margin.Right + textMargins.Right);
                right = -(margin.Left + textMargins.Left);
            }

            return RectangleF.FromLTRB(
                result.Left - left,
                result.Top - top,
                result.Right + right,
                result.Bottom + bottom);
        }
        /// <summary>
        /// Normalizes first so that flipped bounds produce a positive text rectangle. The outer
        /// margins are then computed for that normalized rectangle.
        /// </summary>
        public Rectangle CalcLayoutBounds(RectangleF bounds)
        {
            var normalized = bounds.NormalizeRectangle();
            return CalculateLayoutBounds(normalized, GetMargins(normalized), GetTextMargins());
        }

        /// <summary>
        /// Shrinks the bounds by padding plus margins on each side, then rounds. For example,
        /// bounds (0,0,100,50) with margins left 10, top 5, right 10, bottom 5 give (10,5,80,40).
        /// </summary>
        public static Rectangle CalculateLayoutBounds(RectangleF bounds, IMargins padding, IMargins margins)
        {
            bounds = bounds.NormalizeRectangle();
            bounds = RectangleF.FromLTRB(
                bounds.Left + padding.Left + margins.Left,
                bounds.Top + padding.Top + margins.Top,
                bounds.Right - (padding.Right + margins.Right),
                bounds.Bottom - (padding.Bottom + margins.Bottom));
            // Normalizing again handles insets larger than the box. With a width of 15 and left
            // and right insets of 10, left becomes 10 and right 5, which normalizes to x 5 and
            // width 5.
            return Rectangle.Round(bounds.NormalizeRectangle());
        }

        /// <summary>
        /// The setter ignores its value. The default comes from the placeholder, else the enum's
        /// zero value.
        /// </summary>
        public virtual VerticalAlign DefaultVerticalAlign
        {
            get => Placeholder?.VerticalAlign ?? default;
            set { }
        }

        /// <summary>
        /// Same guarded inheritance lookup as InheritedTextMarginLeft, applied to the vertical
        /// alignment.
        /// </summary>
        private VerticalAlign InheritedVerticalAlign
        {
            get
            {
                if (inheritedVerticalAlignCheck)
                {
                    return DefaultVerticalAlign;
                }

                inheritedVerticalAlignCheck = true;
                try
                {
                    var shape = this.DefaultContextShape<ITextBoxBase>();
                    if (shape != null && shape != this)
                    {
                        return shape.VerticalAlign;
                    }
                }
                finally
                {
                    inheritedVerticalAlignCheck = false;
                }
                return DefaultVerticalAlign;
            }
        }

        /// <summary>
        /// The value (VerticalAlign)(-1) means inherit. The setter routes changes like
        /// TextMarginLeft but does not refit; it marks the paragraphs dirty through
        /// OnVerticalAlignChange.
        /// </summary>
        public virtual VerticalAlign VerticalAlign
        {
            get => verticalAlign == (VerticalAlign)(-1) ? InheritedVerticalAlign : verticalAlign;
            set
            {
                if (VerticalAlign == value)
                {
                    return;
                }

                AddHistory(Zaldaren.Design.Properties.Resources.AlignObjectsTransactionName);
                var editor = EditingContextShape<ITextBoxBase>();
                if (editor == this)
                {
                    verticalAlign = value == InheritedVerticalAlign ? (VerticalAlign)(-1) : value;
                }
                else
                {
                    verticalAlign = (VerticalAlign)(-1);
                    editor.VerticalAlign = value;
                }

                MakeDirty(true);
                OnVerticalAlignChange(EventArgs.Empty);
            }
        }

        protected virtual void OnVerticalAlignChange(EventArgs e)
        {
            MakeParagraphsDirty();
        }

        /// <summary>
        /// Unlike the other settings there is no context-shape lookup: the value comes from the
        /// placeholder, else defHorizontalAlign (Left). The setter ignores its value.
        /// </summary>
        public virtual HorizontalAlign DefaultHorizontalAlign
        {
            get => Placeholder?.HorizontalAlign ?? defHorizontalAlign;
            set { }
        }

        /// <summary>
        /// Stores (HorizontalAlign)(-1) when the value equals the default. This setter adds no
        /// history entry, does not route to an editing context and does not refit.
        /// </summary>
        public HorizontalAlign HorizontalAlign
        {
            get => horizontalAlign == (HorizontalAlign)(-1) ? DefaultHorizontalAlign : horizontalAlign;
            set
            {
                if (HorizontalAlign == value)
                {
                    return;
                }
                horizontalAlign = value == DefaultHorizontalAlign ? (HorizontalAlign)(-1) : value;
                MakeDirty(true);
            }
        }

        /// <summary>
        /// Here the reentry guard sits in the default itself. When it is reentered, or no other
        /// context shape exists, the value falls back to the placeholder, else the enum's zero
        /// value.
        /// </summary>
        public virtual TextDirection DefaultTextDirection
        {
            get
            {
                if (!inheritedTextDirectionCheck)
                {
                    inheritedTextDirectionCheck = true;
                    try
                    {
                        var shape = this.DefaultContextShape<ITextBoxBase>();
                        if (shape != null && shape != this)
                        {
                            return shape.TextDirection;
                        }
                    }
                    finally
                    {
                        inheritedTextDirectionCheck = false;
                    }
                }
                return Placeholder?.TextDirection ?? default;
            }
            set { }
        }

        /// <summary>
        /// Both branches on this shape refit under Autofit.Fit. When another shape is the editing
        /// context, any refit is left to that shape's setter.
        /// </summary>
        public virtual TextDirection TextDirection
        {
            get => textDirection == (TextDirection)(-1) ? DefaultTextDirection : textDirection;
            set
            {
                if (TextDirection == value)
                {
                    return;
                }
                AddHistory(Zaldaren.Design.Properties.Resources.TextDirectionTransactionName);
                var editor = EditingContextShape<ITextBoxBase>();
                if (editor == this)
                {
                    if (value == DefaultTextDirection)
                    {
                        textDirection = (TextDirection)(-1);
                        if (DrawAutofit == Autofit.Fit)
                        {
                            ResizeToFitText();
                        }
                    }

                    else
                    {
                        textDirection = value;
                        if (DrawAutofit == Autofit.Fit)
                        {
                            ResizeToFitText();
                        }
                    }
                }
                else
                {
                    textDirection = (TextDirection)(-1);
                    editor.TextDirection = value;
                }

                MakeDirty(true);
                OnTextDirectionChange(EventArgs.Empty);
            }
        }

        protected virtual void OnTextDirectionChange(EventArgs e)
        {
            MakeParagraphsDirty();
        }

        /// <summary>
        /// The last fallback for DefaultTextShadow when neither a context shape nor a placeholder
        /// supplies a value.
        /// </summary>
        protected virtual bool DefaultTextShadowCore => false;

        /// <summary>
        /// There is no "shape != this" check here. If this shape is its own context shape, reading
        /// TextShadow reenters with the guard set and resolves to the placeholder value or
        /// DefaultTextShadowCore.
        /// </summary>
        public virtual bool DefaultTextShadow
        {
            get
            {
                if (!inheritedTextShadowCheck)
                {
                    inheritedTextShadowCheck = true;
                    try
                    {
                        var shape = this.DefaultContextShape<ITextBoxBase>();
                        if (shape != null)
                        {
                            return shape.TextShadow;
                        }
                    }
                    finally
                    {
                        inheritedTextShadowCheck = false;
                    }
                }
                return Placeholder?.TextShadow ?? DefaultTextShadowCore;
            }
            set { }
        }

        /// <summary>
        /// A three-state store: Indeterminate means inherit, otherwise True or False. When another
        /// shape is the editing context the value is forwarded there, and this shape's own stored
        /// state is left unchanged.
        /// </summary>
        public virtual bool TextShadow
        {
            get => textshadow == BoolState.Indeterminate ? DefaultTextShadow : textshadow == BoolState.True;
            set
            {
                if (TextShadow == value)
                {
                    return;
                }
                AddHistory(Zaldaren.Design.Properties.Resources.TextShadowTransactionName);
                var editor = EditingContextShape<ITextBoxBase>();
                if (editor == this)
                {
                    textshadow = value == DefaultTextShadow
                        ? BoolState.Indeterminate : value.ToBoolState();
                }
                else
                {
                    editor.TextShadow = value;
                }

                MakeDirty(true);
                NotifyTextBaseFormatChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The paragraph defaults here come from the placeholder, else from
        /// BlockStyles.DefaultBase. Their setters ignore the assigned value.
        /// </summary>
        public virtual float DefaultLineSpacing
        {
            get => Placeholder?.DefaultLineSpacing ?? BlockStyles.DefaultBase.LineSpacing.Value;
            set { }
        }

        public virtual LineSpacingRule DefaultLineSpacingRule
        {
            get => Placeholder?.DefaultLineSpacingRule ?? BlockStyles.DefaultBase.LineSpacingRule.Value;
            set { }
        }

        public virtual float DefaultFirstLineMargin
        {
            get => Placeholder?.DefaultFirstLineMargin ?? BlockStyles.DefaultBase.FirstLineMargin.Value;
            set { }
        }

        public virtual float DefaultLeadingMargin
        {
            get => Placeholder?.DefaultLeadingMargin ?? BlockStyles.DefaultBase.LeadingMargin.Value;
            set { }
        }

        public virtual float DefaultSpacingBefore
        {
            get => Placeholder?.DefaultSpacingBefore ?? BlockStyles.DefaultBase.SpacingBefore.Value;
            set { }
        }

        public virtual float DefaultSpacingAfter
        {
            get => Placeholder?.DefaultSpacingAfter ?? BlockStyles.DefaultBase.SpacingAfter.Value;
            set { }
        }

        /// <summary>
        /// Records the current look of the text by loading EditText into a temporary editor and
        /// reading the paragraph style and font of the first character. A NormalStyleRef style is
        /// recorded as null. With empty text the font fields keep whatever the base appearance
        /// holds.
        /// </summary>
        public override IAppearance GetDefaultShapeAppearance(object key)
        {
            var appearance = base.GetDefaultShapeAppearance(key);

            using (var editor = new TextEditor(this))
            {
                var contents = EditText;
                editor.LoadRtfOrState(contents);
                if (editor.Control.Document.GetTextLength() > 0)
                {
                    editor.Control.Select(0, 1);
                    var paragraphStyle = editor.Control.Document.Selection.Paragraph.Style;
                    appearance.DefaultTextStyle = BaseSpanStyle.NormalStyleRef.Equals(paragraphStyle) ? null : paragraphStyle;

                    var font = editor.Control.Document.Selection.Font;
                    appearance.DefaultFontName = font.Name;
                    appearance.SetDefaultFontSize(font.Size.Value);
                    appearance.DefaultFontStyle = font.GetStyle();
                    appearance.DefaultForeColor = (ThemeColor)font.ForeColor.Value;

                    appearance.DefaultCapitalizationType = font.GetCapitalizationType();
                }
            }

            // Null records that the shadow is inherited; only an explicit setting is stored as
            // true or false.
            appearance.DefaultTextShadow = textshadow == BoolState.Indeterminate ? null : textshadow == BoolState.True;

            return appearance;
        }

        /// <summary>
        /// Applies a stored appearance back to this shape. The shadow is always handled. Font
        /// fields are applied only when DefaultTextStyle resolves to a style that is not an
        /// unmodified default.
        /// </summary>
        protected override void UpdateDefaultShapeAppearance(object key, IAppearance appearance)
        {
            base.UpdateDefaultShapeAppearance(key, appearance);


            if (appearance.DefaultTextShadow.HasValue)
            {
                TextShadow = appearance.DefaultTextShadow.Value;
            }

            var service = new TextStyleFactory(Slide);
            var textStyle = service.GetTextStyle(DefaultTextStyle);

            if (textStyle == null || (textStyle.IsDefaultStyle && !textStyle.IsModified))
            {
                return;
            }

            // This editor is created without the shape, unlike the one in
            // GetDefaultShapeAppearance. The finally block disposes it on every path.
            var editor = new TextEditor();
            try
            {
                editor.LoadRtfOrState(Text);
                // Selecting all makes each font change below apply to the whole text.
                editor.Control.SelectAll();

                var font = editor.Control.Document.Selection.Font;

                // Each field is applied only if it differs and is usable: a non-empty name, a size
                // above 0, a named FontStyle member, a non-empty colour and capitalization other
                // than NotSet. A combined style such as Bold|Italic is not a named member, so
                // IsDefined rejects it.
                if (font.Name != appearance.DefaultFontName && !string.IsNullOrEmpty(appearance.DefaultFontName))
                {
                    font.Name = appearance.DefaultFontName;
                }

                if (!font.Size.HasValue || FloatingPointHelper.NotEqual(font.Size.Value, appearance.DefaultFontSize))
                {
                    if (appearance.DefaultFontSize > 0)
                    {
                        font.Size = appearance.DefaultFontSize;
                    }
                }

                if (font.GetStyle() != appearance.DefaultFontStyle &&
                    Enum.IsDefined(typeof(FontStyle), appearance.DefaultFontStyle))
                {
                    font.SetStyle(appearance.DefaultFontStyle);
                }

                if (font.ForeColor != (TextColor)appearance.DefaultForeColor)
                {
                    if (!appearance.DefaultForeColor.IsEmpty)
                    {
                        font.ForeColor = appearance.DefaultForeColor;
                    }
                }

                if (font.GetCapitalizationType() != appearance.DefaultCapitalizationType && appearance.DefaultCapitalizationType != CapitalizationType.NotSet)
                {
                    font.SetCapitalizationType(appearance.DefaultCapitalizationType);
                }

                // The text is written back only if an edit changed the document state.
                if (Text != editor.Control.Document.State)
                {
                    SetTextCore(editor.Control.Document.State);
                }
            }
            finally
            {
                editor?.Dispose();
            }
        }

        /// <summary>
        /// An empty colour does nothing. Otherwise the recoloured state is stored only if it
        /// differs from Text.
        /// </summary>
        public void ApplyForeColorToDocument(ThemeColor foreColor)
        {
            if (foreColor.IsEmpty)
            {
                return;
            }

            string state = ApplyForeColorToDocumentState(this, Text, foreColor);
            if (Text != state)
            {
                SetTextCore(state);
            }
        }

        /// <summary>
        /// Builds an editor around the box's format, theme and default font, loads the text with
        /// the slide and theme style factories, and recolours everything. Empty input or a document
        /// with no text returns the original string unchanged.
        /// </summary>
        internal static string ApplyForeColorToDocumentState(ITextBoxBase textBox, string text, ThemeColor foreColor)
        {
            if (foreColor.IsEmpty)
            {
                return text;
            }

            using (var editor = new TextEditor(new TextBaseFormat(textBox as Zaldaren.Model.Text.ITextBaseFormat, textBox.DrawingTheme, textBox.GetDefaultFontName(), false)))
            {
                editor.LoadRtfOrState(text, new TextStyleFactory(textBox.Slide), textBox.ThemeTextStyleFactory);
                // The scale is set before editing; GetDocumentScaleFactor replaces an unusable
                // scale with 1.
                editor.Control.Document.Scale = GetDocumentScaleFactor(textBox);

                if (editor.Control.Document.GetTextLength() == 0)
                {
                    return text;
                }

                editor.Control.SelectAll();
                editor.Control.Document.Selection.Font.ForeColor = foreColor;
                return editor.Control.Document.State;
            }
        }

        /// <summary>
        /// A size of 0 or below does nothing. Otherwise the resized state is stored only if it
        /// differs from Text.
        /// </summary>
        public void ApplyFontSizeToDocument(float fontSize)
        {
            if (fontSize <= 0)
            {
                return;
            }

            string state = ApplyFontSizeToDocumentState(this, Text, fontSize);
            if (Text != state)
            {
                SetTextCore(state);
            }
        }

        /// <summary>
        /// The same flow as ApplyForeColorToDocumentState, except that the font size of the whole
        /// text is set instead of the colour.
        /// </summary>
        internal static string ApplyFontSizeToDocumentState(ITextBoxBase textBox, string text, float fontSize)
        {
            if (fontSize <= 0)
            {
                return text;
            }

            using (var editor = new TextEditor(new TextBaseFormat(textBox as Zaldaren.Model.Text.ITextBaseFormat, textBox.DrawingTheme, textBox.GetDefaultFontName(), false)))
            {
                editor.LoadRtfOrState(text, new TextStyleFactory(textBox.Slide), textBox.ThemeTextStyleFactory);
                editor.Control.Document.Scale = GetDocumentScaleFactor(textBox);

                if (editor.Control.Document.GetTextLength() == 0)
                {
                    return text;
                }

                editor.Control.SelectAll();
                editor.Control.Document.Selection.Font.Size = fontSize;
                return editor.Control.Document.State;
            }
        }

        /// <summary>
        /// Only positive scales are kept. For example, 1.5 stays 1.5, while 0, -2 or NaN become 1.
        /// </summary>
        private static float GetDocumentScaleFactor(ITextBoxBase textBox)
        {
            float scale = textBox.DocumentScaleFactor;
            return scale > 0 ? scale : 1f;
        }

        /// <summary>
        /// For a real, non-default state, clears every stored override so that the state inherits
        /// again. Autofit becomes the enum's zero value, and margins, direction, alignment, wrap
        /// and shadow go back to their sentinels.
        /// </summary>
        public override void ResetPlaceholderStates(IShapeStateInfo shapeState)
        {
            base.ResetPlaceholderStates(shapeState);
            if (shapeState == null || shapeState.IsDefault)
            {
                return;
            }

            autofit = 0;
            textDirection = (TextDirection)(-1);
            verticalAlign = (VerticalAlign)(-1);
            wrapText = BoolState.Indeterminate;
            textshadow = BoolState.Indeterminate;
            _textMarginLeft = -1;
            _textMarginTop = -1;
            _textMarginRight = -1;
            _textMarginBottom = -1;
        }

        /// <summary>
        /// Disabled only when all four conditions hold: new autofit defaults, Autofit.Normal,
        /// scroll on overflow, and text that overflows its bounds.
        /// </summary>
        public override bool SupportsFirstLevelAnimation
        {
            get
            {
                if (UseNewAutofitDefaults && Autofit == Autofit.Normal && ScrollOnOverflow && TextOverflowsBounds)
                {
                    return false;
                }
                return base.SupportsFirstLevelAnimation;
            }
        }

        /// <summary>
        /// The legacy default is Fit. DefaultAutofit returns it unless an override replaces it.
        /// </summary>
        protected virtual Autofit LegacyDefaultAutofit => Autofit.Fit;

        protected virtual Autofit DefaultAutofit => LegacyDefaultAutofit;

    }
}
