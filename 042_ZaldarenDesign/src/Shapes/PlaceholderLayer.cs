/*
 * Draws and drives a placeholder shape on the design stage: a prompt text, a dashed outline, and,
 * for content placeholders, a toolbar of insert buttons. The toolbar is rebuilt on each access
 * from the shape's current draw bounds, the buttons the calculator allows for the placeholder
 * type, and the factory layout. Mouse moves set the hovered Button, a left press over a button
 * sets IsMouseDown, and the release calls Project.AddContent with that button's PlaceholderType;
 * each change redraws the toolbar area. Painting is gated by PaintState flags and by whether the
 * image context is a regular slide or a layout, so placeholders mainly show their chrome on
 * layouts and in editing views.
 */
using Zaldaren.Model;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Drawing;
using System.Linq;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Shapes.Layout;
using System.Windows.Forms;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes
{
    using Resources = Zaldaren.Resources.Properties.Resources;

    public sealed class PlaceholderLayer : TextBoxLayer
    {
        /// <summary>
        /// Serves two roles: the padding passed to the button factory, and the scale factor applied
        /// when a selected placeholder is large enough to show an enlarged toolbar.
        /// </summary>
        private const float ButtonPixelPadding = 2.5f;

        /// <summary>
        /// Static, so all placeholder layers share one calculator and one factory.
        /// </summary>
        private static readonly IPlaceholderButtonsCalculator PlaceholderButtonsCalculator = new PlaceholderButtonsCalculator();
        private static readonly IPlaceholderButtonsFactory PlaceholderButtonsFactory = new PlaceholderButtonsFactory();

        public PlaceholderLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }

        /// <summary>
        /// Gets the text placed in the textbox.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                // Own text wins whenever it is non-empty; otherwise a prompt is chosen from the
                // placeholder type.
                if (Placeholder is {Text.Length: > 0})
                {
                    return Placeholder.Text;
                }

                if (Placeholder != null)
                {
                    switch (Placeholder.PlaceholderType)
                    {
                        case PlaceholderType.Title:
                            return Resources.ClickToAddTitle;
                        case PlaceholderType.SubTitle:
                            return Resources.ClickToAddSubTitle;
                        case PlaceholderType.Text:
                            return Resources.ClickToAddText;
                        // Body and Text placeholders share the same prompt; every other type,
                        // including content types, gets an empty string.
                        case PlaceholderType.Body:
                            return Resources.ClickToAddText;
                        default:
                            return string.Empty;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Follows the hovered button only; assigned values are discarded.
        /// </summary>
        public override string Tooltip
        {
            get => PlaceholderButtonInfo.GetToolTip(Button);
            set
            {
            }
        }

        public override bool CanHaveStageToolTip => true;

        public IPlaceholderShape Placeholder => Shape as IPlaceholderShape;

        public override Handles SizeHandles
        {
            // Non-content placeholders also get inline handles added to the base set, while
            // content placeholders keep the base handles unchanged.
            get => IsContent ? base.SizeHandles : base.SizeHandles | Handles.Inline;
            set => base.SizeHandles = value;
        }

        protected override bool SupportsAutofit
        {
            get
            {
                // Media-like placeholders never autofit; WebObject, Content and text types fall
                // through to the base rule.
                if (Placeholder.PlaceholderType == PlaceholderType.Character ||
                    Placeholder.PlaceholderType == PlaceholderType.Flash ||
                    Placeholder.PlaceholderType == PlaceholderType.Movie ||
                    Placeholder.PlaceholderType == PlaceholderType.StockMedia ||
                    Placeholder.PlaceholderType == PlaceholderType.StockPhoto ||
                    Placeholder.PlaceholderType == PlaceholderType.StockVideo ||
                    Placeholder.PlaceholderType == PlaceholderType.Picture ||
                    Placeholder.PlaceholderType == PlaceholderType.AiPicture ||
                    Placeholder.PlaceholderType == PlaceholderType.MediaLibrary)
                {
                    return false;
                }

                return base.SupportsAutofit;
            }
        }

        /// <summary>
        /// False when the shape is not an IPlaceholderShape. AiText and AiAvatar are not content
        /// types here, so those placeholders get no toolbar painting.
        /// </summary>
        public bool IsContent => Placeholder is not null && (
                                    Placeholder.PlaceholderType == PlaceholderType.Content ||
                                    Placeholder.PlaceholderType == PlaceholderType.Picture ||
                                    Placeholder.PlaceholderType == PlaceholderType.Character ||
                                    Placeholder.PlaceholderType == PlaceholderType.Movie ||
                                    Placeholder.PlaceholderType == PlaceholderType.Flash ||
                                    Placeholder.PlaceholderType == PlaceholderType.WebObject ||
                                    Placeholder.PlaceholderType == PlaceholderType.StockPhoto ||
                                    Placeholder.PlaceholderType == PlaceholderType.StockVideo ||
                                    Placeholder.PlaceholderType == PlaceholderType.StockMedia ||
                                    Placeholder.PlaceholderType == PlaceholderType.AiPicture ||
                                    Placeholder.PlaceholderType == PlaceholderType.MediaLibrary);

        public bool CanUpdateContent
        {
            get
            {
                // Toolbar interaction (cursor, hot spot, hover, click) only works on regular
                // slides; on a layout the buttons may be painted but clicks add nothing.
                return IsContent && this.Shape.Slide is not IBaseLayout;
            }
        }

        private IEnumerable<IPlaceholderButton> PlaceholderButtons
        {
            get
            {
                // Bounds are rounded and normalized so a shape with negative width or height still
                // yields a positive rectangle for the button layout.
                var totalBounds = ImagingHelper.NormalizeRectangle(Rectangle.Round(this.DrawLocation));

                // A shape inside a state has a location relative to its top-level shape, so the
                // top-level top-left is added to get stage coordinates.
                if (Shape.IsPartOfState)
                {
                    var top = ImagingHelper.NormalizeRectangle(Rectangle.Round(Shape.TopLevelShape<IShape>().Location));
                    totalBounds.Offset(top.TopLeft());
                }

                // Filtering happens before layout, so a hidden AiAvatar button leaves no gap in
                // the toolbar.
                var placeholderTypePlaceholderButtons = PlaceholderButtonsCalculator.Calculate(Placeholder.PlaceholderType)
                    .Where(IsButtonVisible);

                return PlaceholderButtonsFactory.Create(totalBounds, placeholderTypePlaceholderButtons, ButtonPixelPadding);
            }
        }

        private Rectangle ToolbarRect
        {
            get
            {
                // Each read of PlaceholderButtons recomputes the layout, so the union always
                // matches the shape's current bounds; with no buttons the toolbar is
                // Rectangle.Empty.
                if (PlaceholderButtons.Any())
                {
                    return PlaceholderButtons
                        .Aggregate(PlaceholderButtons.First().DrawBounds,
                                   (rectangle, placeholderButton)
                                   => Rectangle.Union(rectangle, placeholderButton.DrawBounds));
                }

                return Rectangle.Empty;
            }
        }

        private PlaceholderButton button;

        private PlaceholderButton Button
        {
            get => button;
            set
            {
                // Repeated mouse moves over the same button change nothing, so redraws happen only
                // when the hovered button actually changes.
                if (button != value)
                {
                    button = value;
                    Shape.MakeDirty(true);
                    // Only the toolbar area is invalidated, which is enough because hovering
                    // changes nothing but the button icons' opacity.
                    Shape.Invalidate(ToolbarRect);
                    (StageContext as LayeredImage).Update();
                }
            }
        }

        protected override bool CanInlineEdit => (Shape as IPlaceholder).CanInlineEdit;

        protected internal override void OnPaintEditText(PaintLayerEventArgs e)
        {
            if (e.ImageContext is ISlide && !(e.ImageContext is IBaseLayout)) return;

            if (e.Contains(PaintState.GetStarted)) return;

            if (e.Tag == null || ReferenceEquals(e.Tag, Shape.Slide))
                if (!e.Contains(PaintState.NoInlineEdit))
                {
                    base.OnPaintEditText(e);
                }
        }

        public override Cursor Cursor
        {
            get
            {
                // Outside an updatable content placeholder the base cursor is used unchanged.
                if (!CanUpdateContent) return base.Cursor;

                var context = StageContext;

                if (context is Control { } control)
                {
                    using (var matrix = context.Matrix)
                    {
                        if (matrix != null)
                        {
                            var mousePosition = Control.MousePosition;
                            mousePosition = control.PointToClient(mousePosition);

                            var toolbarRect = this.ToolbarRect;

                            var points = new[]
                            {
                                new Point(toolbarRect.Location.X, toolbarRect.Location.Y),
                                new Point(toolbarRect.Right, toolbarRect.Bottom),
                            };

                            // The toolbar rectangle is in stage coordinates, so its two corners
                            // are mapped by the stage matrix into the control's client space
                            // before comparing with the mouse position.
                            matrix.TransformPoints(points);

                            toolbarRect = Rectangle.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);

                            // Over the toolbar the arrow cursor replaces the base one, for example
                            // a move cursor.
                            return toolbarRect.Contains(mousePosition) ? Cursors.Default : base.Cursor;
                        }
                    }
                }

                return base.Cursor;
            }
            set => base.Cursor = value;
        }


        /// <summary>
        /// The x and y arguments are used only by the base call; the toolbar test reads the current
        /// mouse position from the control instead.
        /// </summary>
        protected override DragEdge GetDragEdge(int x, int y)
        {
            if (!CanUpdateContent) return base.GetDragEdge(x, y);

            var context = StageContext;

            if (StageContext is Control { } control)
            {
                using (var matrix = context.Matrix)
                {
                    if (matrix != null)
                    {
                        var mousePosition = Control.MousePosition;
                        mousePosition = control.PointToClient(mousePosition);

                        var toolbarRect = this.ToolbarRect;
                        var transformedPoints = new[]
                        {
                            new Point(toolbarRect.Location.X, toolbarRect.Location.Y),
                            new Point(toolbarRect.Right, toolbarRect.Bottom),
                        };

                        matrix.TransformPoints(transformedPoints);

                        toolbarRect = Rectangle.FromLTRB(transformedPoints[0].X,
                                                         transformedPoints[0].Y,
                                                         transformedPoints[1].X,
                                                         transformedPoints[1].Y);

                        // Reporting the toolbar as a hot spot keeps the base logic from treating a
                        // press on a button as a resize or move edge.
                        if (toolbarRect.Contains(mousePosition))
                        {
                            return DragEdge.HotSpot;
                        }
                        return base.GetDragEdge(x, y);
                    }
                }
            }
            return base.GetDragEdge(x, y);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!CanUpdateContent) return;

            var mousePosition = new Point(e.X, e.Y);
            // SingleOrDefault expects at most one button to contain the point; if two button
            // bounds overlapped there, it would throw InvalidOperationException.
            var placeholderButton =
                PlaceholderButtons.SingleOrDefault(
                    placeholderButton => placeholderButton.DrawBounds.Contains(mousePosition));
            // Leaving every button sets None, which clears the tooltip and restores the faded
            // icons through the Button setter.
            Button = placeholderButton == null ? PlaceholderButton.None : placeholderButton.ButtonType;
        }

        private bool ismousedown;

        private bool IsMouseDown
        {
            get => ismousedown;
            set
            {
                if (ismousedown != value)
                {
                    ismousedown = value;
                    // The pressed state changes the toolbar only for updatable placeholders, so
                    // only they are redrawn.
                    if (CanUpdateContent)
                    {
                        Shape.Invalidate(ToolbarRect);
                        (StageContext as LayeredImage).Update();
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A press counts only with the left button while a button is hovered; any other press
            // clears the pressed state.
            IsMouseDown = e.Button == MouseButtons.Left && Button != PlaceholderButton.None;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (!CanUpdateContent)
            {
                return;
            }

            if (IsMouseDown)
            {
                // The pressed state is cleared before content is added, so a second release can't
                // add the same content twice.
                IsMouseDown = false;
                Project.AddContent(Shape as IPlaceholder, Button.GetPlaceholderType());
                // Without a stage context the field is reset directly, which skips the invalidate and the
                // StageContext update that the setter would do.
                if (StageContext != null)
                {
                    Button = PlaceholderButton.None;
                }
                else
                {
                    button = PlaceholderButton.None;
                }
            }
        }

        private void DrawButtonImage(Graphics graphics, Rectangle rectangle, PlaceholderButton placeholderButton)
        {
            // An empty button rectangle would produce a negative image size, so nothing is drawn.
            if (rectangle.IsEmpty) return;

            using (var stockImage = StockResources.GetImage(placeholderButton.GetStockImage()))
            using (var imageAttributes = new DrawImageAttributes())
            {
                // Every button except the hovered one is drawn through a color matrix whose alpha
                // entry is 0.3, so it shows at 30% opacity; the hovered one stays opaque.
                if (placeholderButton != Button)
                {
                    var transparentimage = new ColorMatrix(new[]
                    {
                        new float[] {1f, 0, 0, 0, 0},
                        new float[] {0, 1f, 0, 0, 0},
                        new float[] {0, 0, 1f, 0, 0},
                        new float[] {0, 0, 0, 0.3f, 0},
                        new float[] {0, 0, 0, 0, 1f},
                    });
                    imageAttributes.SetColorMatrix(transparentimage, ColorMatrixFlag.Default, ColorAdjustType.Default);
                }

                // The icon is 5 pixels smaller than its button in each dimension and centered,
                // e.g. a 30x30 button at (0,0) gives a 25x25 image at left 15 - 12 = 3.
                int imageWidth = (rectangle.Width - 5f).RoundToInt();
                int imageHeight = (rectangle.Height - 5f).RoundToInt();

                var drawRectangle = new Rectangle(rectangle.Center().X - (imageWidth / 2),
                                                  rectangle.Center().Y - (imageHeight / 2),
                                                  imageWidth,
                                                  imageHeight);

                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;

                var attributes = imageAttributes.Attributes;

                graphics.DrawImage(stockImage,
                                   drawRectangle,
                                   0,
                                   0,
                                   stockImage.Width,
                                   stockImage.Height,
                                   GraphicsUnit.Pixel,
                                   attributes);
            }
        }

        /// <summary>
        /// Signature of the paint callbacks that PaintPlaceholderHandler calls.
        /// </summary>
        internal delegate void PaintShapeHandler(PaintLayerEventArgs e);

        /// <summary>
        /// Adjusts flags for placeholders; the order matters because the theme-editing step can
        /// replace the whole flag set.
        /// </summary>
        internal static PaintState GetPaintState(IPlaceholder placeHolder, PaintState paintState)
        {
            // An invisible placeholder (no line, no fill) under stroke editing is also treated as
            // selected-shape editing.
            if (!paintState.Contains(PaintState.GetStarted) &&
                placeHolder.Appearance.LineType == LineType.None &&
                placeHolder.Appearance.FillType == FillType.None &&
                paintState.Contains(PaintState.StrokeEditing))
            {
                paintState |= PaintState.SelectedShapeEditing;
            }

            // During theme editing all other flags are dropped: the result is just NoInlineEdit if
            // that flag was set, or ThemePickerman otherwise.
            if (!paintState.Contains(PaintState.GetStarted) && paintState.Contains(PaintState.Themeediting))
            {
                if (paintState.Contains(PaintState.NoInlineEdit))
                {
                    paintState = PaintState.NoInlineEdit;
                }
                else
                {
                    paintState = PaintState.ThemePickerman;
                }
            }

            // NoWatermark is cleared in every case, including after the replacements above.
            paintState &= ~PaintState.NoWatermark;
            return paintState;
        }

        protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
        {
            // The base state is computed first, so the placeholder rules act on the fully built
            // flag set.
            var result = base.GetPaintState(imageContext, pstate);
            result = GetPaintState(Placeholder as IPlaceholder, result);

            return result;
        }

        protected internal override void OnPaintText(PaintLayerEventArgs e)
        {
            // Prompt text is not painted on a regular slide, only on layouts and other contexts,
            // and never in the GetStarted state.
            if (e.ImageContext is ISlide && !(e.ImageContext is IBaseLayout)) return;

            if (e.Contains(PaintState.GetStarted)) return;

            base.OnPaintText(e);
        }

        /// <summary>
        /// Shared paint rule: baseHandler paints the shape, and handler adds placeholder chrome
        /// only when the shape is not selected, or the context is a layout, or the timeline is
        /// painting.
        /// </summary>
        internal static void PaintPlaceholderHandler(
            IPlaceholder placeHolder,
            PaintLayerEventArgs e,
            PaintShapeHandler baseHandler,
            PaintShapeHandler handler)
        {
            var visible = placeHolder.Appearance.Visible;

            // A visible placeholder in the GetStarted state gets only the base painting, with no
            // extra chrome.
            if (e.Contains(PaintState.GetStarted) & visible)
            {
                baseHandler(e);
            }
            else
            {
                // A hidden placeholder on a regular slide is skipped entirely unless the timeline
                // is painting.
                if (e.ImageContext is ISlide && !(e.ImageContext is IBaseLayout) && !visible &&
                    !e.Contains(PaintState.TIMELINE))
                    return;

                // Without a default font nothing is painted, not even the base shape.
                if (placeHolder.DefaultFont != null)
                {
                    baseHandler(e);
                    if (!e.Contains(PaintState.Selected) || e.ImageContext is IBaseLayout || e.Contains(PaintState.TIMELINE))
                    {
                        handler?.Invoke(e);
                    }
                }
            }
        }

        protected override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            base.OnPaintAppearance(e);
            // When there is no renderer or no path, null is passed and the indicator falls back to
            // a rectangle; the using disposes the path after the indicator has transformed it.
            using (var path = Shape.Renderer?.GetPath())
            {
                PaintPlaceholderIndicator(e, path);
            }
        }

        /// <summary>
        /// Every button except AiAvatar is always shown; AiAvatar needs a project, and in a
        /// multi-language project only while the primary language is displayed.
        /// </summary>
        private bool IsButtonVisible(PlaceholderButton placeholderButton) =>
            placeholderButton != PlaceholderButton.AiAvatar || (Project != null &&
                                                                (!Project.IsMultiLanguageProject ||
                                                                 Project.Languages?.IsDisplayingPrimaryLanguage() ==
                                                                 true));

        /// <summary>
        /// Same visibility and default-font rules as PaintPlaceholderHandler, without any extra
        /// chrome.
        /// </summary>
        protected override void OnPaintShapeLayer(PaintLayerEventArgs e)
        {
            var visible = Shape.Appearance.Visible;
            if (e.Contains(PaintState.GetStarted) & visible)
            {
                base.OnPaintShapeLayer(e);
            }
            else
            {
                if (e.ImageContext is ISlide && !(e.ImageContext is IBaseLayout) && !visible &&
                    !e.Contains(PaintState.TIMELINE))
                    return;

                if (Placeholder != null && Placeholder.DefaultFont != null)
                {
                    base.OnPaintShapeLayer(e);
                }
            }
        }

        /// <summary>
        /// Same rules as PaintPlaceholderHandler, with the toolbar buttons as the extra chrome.
        /// </summary>
        protected override void OnPaintShape(PaintLayerEventArgs e)
        {
            var visible = Shape.Appearance.Visible;
            if (e.Contains(PaintState.GetStarted) & visible)
            {
                base.OnPaintShape(e);
            }
            else
            {
                if (e.ImageContext is ISlide && !(e.ImageContext is IBaseLayout) && !visible &&
                    !e.Contains(PaintState.TIMELINE))
                    return;

                if (Placeholder != null && Placeholder.DefaultFont != null)
                {
                    base.OnPaintShape(e);
                    if (!e.Contains(PaintState.Selected) || e.ImageContext is IBaseLayout || e.Contains(PaintState.TIMELINE))
                    {
                        OnPaintPlaceholderButtons(e);
                    }
                }
            }
        }



        private void OnPaintPlaceholderButtons(PaintLayerEventArgs e)
        {
            // Buttons are drawn only for content placeholders, outside GetStarted, and only when
            // the Aspecteditor flag is set.
            if (IsContent && !e.Contains(PaintState.GetStarted) && e.Contains(PaintState.Aspecteditor))
            {
                Graphics graphics = e.Graphics;
                GraphicsState state = graphics.Save();

                try
                {
                    if (e.Contains(PaintState.Selected))
                    {
                        RectangleF drawBounds = ToolbarRect;
                        // The enlarged toolbar is used only if the toolbar, scaled by 2.5, still
                        // fits inside the shape in both directions.
                        if (drawBounds.Width * ButtonPixelPadding < Width &&
                            drawBounds.Height * ButtonPixelPadding < Height)
                        {
                            using (Matrix matrix = graphics.Transform)
                            {
                                // Reset discards the current transform, so the buttons are placed
                                // by this matrix alone.
                                matrix.Reset();
                                matrix.Scale(ButtonPixelPadding, ButtonPixelPadding);
                                // With the default prepend order the translation applies first:
                                // e.g. toolbar left 10, width 40, shape Width 200 gives x = 200/5
                                // - 20 = 20, then the 2.5 scale draws it at 50.
                                matrix.Translate(-drawBounds.Left + Width / 5f - drawBounds.Width / 2, -drawBounds.Top + Height / 5f - drawBounds.Height / 2);
                                graphics.Transform = matrix;
                            }
                        }
                    }

                    foreach (IPlaceholderButton placeholderButton in PlaceholderButtons)
                    {
                        DrawButtonImage(graphics, placeholderButton.DrawBounds, placeholderButton.ButtonType);
                    }
                }
                finally
                {
                    // Restoring the saved state keeps the scaled transform and the smoothing
                    // settings from leaking into later painting.
                    graphics.Restore(state);
                }
            }
        }




        internal static void PaintPlaceholderIndicator(PaintLayerEventArgs e, GraphicsPath path)
        {
            // The dashed outline appears only for an idle placeholder; it is hidden while
            // selected, stroke editing, text editing or in GetStarted.
            if (e.Contains(PaintState.GetStarted) ||
                e.Contains(PaintState.Selected) ||
                e.Contains(PaintState.StrokeEditing) ||
                e.Contains(PaintState.EditText)) return;

            using (var whitePen = new Pen(Color.White))
            using (var pen = new Pen(Color.FromArgb(128, Color.Black)))
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // A half-transparent black 3-on, 3-off dash drawn over a solid white line gives
                // alternating white and dark segments.
                pen.DashPattern = new[] {3f, 3f};

                if (path != null)
                {
                    using (var matrix = new Matrix(1, 0, 0, 1, e.Bounds.Left, e.Bounds.Top))
                    {
                        // The path is in shape-local coordinates and is moved in place by the
                        // bounds offset; the caller owns and disposes it.
                        path.Transform(matrix);
                        e.Graphics.DrawPath(whitePen, path);
                        e.Graphics.DrawPath(pen, path);
                    }
                }
                else
                {
                    var drawRectangle = ImagingHelper.NormalizeRectangle(e.Bounds);
                    // The fallback rectangle is grown by one pixel on each side before drawing.
                    drawRectangle.Inflate(1, 1);
                    e.Graphics.DrawRectangle(whitePen, Rectangle.Round(drawRectangle));
                    e.Graphics.DrawRectangle(pen, Rectangle.Round(drawRectangle));
                }
            }
        }
    }
}
