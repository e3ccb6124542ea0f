/*
 * Draws a radio-button shape in two ways: as vector commands added to a stage object
 * (AddVectorData), and as GDI+ painting onto a Graphics (OnPaintAppearance, which hands the circle
 * itself to the static DrawRadioButton). Both ways size the circle with GetRadioSize, capped by
 * the shorter side of the bounds. They place it at RadioLeftMargin, moved left by its own size for
 * right-to-left, and centre it vertically. Each then draws one of three style branches: Struct1,
 * Struct2, or Struct3/Struct4 together. The DrawItemState flags Checked and HotLight choose the
 * dot and the glow. The outline and hit path is a rounded rectangle around the whole bounds, and
 * QuickStyleToRadioStyle maps quick-style GUIDs to one of the four styles.
 */
namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Buttons
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Windows.Forms;

    using Zaldaren.Design.Shapes.Simple.Buttons;
    using Zaldaren.Bridgewater.Player.Objects.Data;
    using Zaldaren.Bridgewater.Player.Objects.StageObjects;
    using Zaldaren.DataModel;
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Drawing;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Model;
    using Zaldaren.Resources;

    /// <summary>
    /// Renders a radio button shape
    /// </summary>
    [Serializable]
    public sealed class RadioButtonShapeRenderer : CheckedButtonShapeRenderer<RadioButtonShapeRendererModel>
    {
        /// <summary>
        /// Handles the get handle points.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <returns></returns>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            // An empty array means the shape shows no adjustment handles; HandleContains and
            // SetHandlePos agree by never reporting or moving one.
            return new PointF[0];
        }

        /// <summary>
        /// Handles the contains.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        protected override bool HandleContains(int x, int y)
        {
            // With no handles, no point can hit a handle.
            return false;
        }

        /// <summary>
        /// Sets the position of the handle.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="p">The p.</param>
        protected override void SetHandlePos(RectangleF r, PointF p)
        {
        }

        /// <summary>
        /// Adds to path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="bounds">The bounds.</param>
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            // AddToPath builds the same rectangle that OnPaintAppearance builds for its paint
            // path, so hit-testing and painting agree.
            RectangleF rect = ImagingHelper.NormalizeRectangle(bounds);

            // Growing by one in each direction matches OnPaintAppearance: for example, 100x30
            // bounds give a 101x31 path.
            rect.Width++;
            rect.Height++;

            // The rounded path is temporary: it is appended with connect set to true and then
            // disposed, so the caller's path keeps only its own copy of the figure.
            using (var rounded = DrawingHelper.GetRoundedPath(rect, 20))
                path.AddPath(rounded, true);
        }

        /// <summary>
        /// Adds the vector data.
        /// </summary>
        /// <param name="e">The <see cref="Zaldaren.Design.Shapes.VectorDataArgs"/> instance containing the event data.</param>
        public override void AddVectorData(VectorDataArgs e)
        {
            // The stage object is read as a vector shape, whose DrawingTheme resolves the fore
            // colour further down.
            var vectorObject = e.StageObject as bwVectorShape;
            // Style, margin and right-to-left come from the top-level radio shape, while
            // IsVectored below is read from this renderer's own Shape.
            var shape = this.TopLevelShape<IRadioButtonShape>();
            // The adornment becomes DrawItemState flags; HotLight drives the glow and the Text
            // flag, and Checked drives the dot.
            var state = shape.GetDrawItemStateFromAdornment(e.Adornment);
            // Only vectored shapes get the hover fill and the base class's vector data; the radio
            // circle below is added in either case.
            if (this.Shape.IsVectored)
            {
                AddFillUnderHover(e, state, shape, vectorObject);
                base.AddVectorData(e);
            }

            RadioButtonStyle radioStyle = shape.Style;

            bwVectorData vectorData = e.VectorData;

            RectangleF graphicsBounds = e.Bounds.NormalizeRectangle();
            RectangleF bounds = graphicsBounds;
            // The circle size depends on the style and is capped by the shorter side: Struct1 in
            // 200x20 bounds gives min(23, 20) = 20.
            int radioSize = GetRadioSize(radioStyle, (int)Math.Min(bounds.Width, bounds.Height));


            int radioLeftMargin = shape.RadioLeftMargin;

            // For right-to-left the margin marks the circle's right edge: a margin of 80 with size
            // 16 puts the left edge at 64.
            if (shape.RightToLeft)
            {
                radioLeftMargin = radioLeftMargin - radioSize;
            }

            // Any line style left over is cleared first; each branch sets the stroke it needs
            // later with SetLineStyle.
            vectorData.ClearLineStyle();


            // The same ButtonAppearanceState type picks the appearance in OnPaintAppearance when a
            // metafile state is present, so both ways of drawing use matching colours.
            var buttonState = new ButtonAppearanceState(e.ShapeState, e.Adornment);

            IAppearance appearance = buttonState.Appearance;

            var foreColor = appearance.GetForeColorValue(vectorObject.DrawingTheme);

            bounds = graphicsBounds;

            // The circle square is placed at the margin and centred vertically: bounds 0,0,200x30
            // with margin 4 and size 20 give 4,5,20,20.
            bounds = new RectangleF(bounds.Left + radioLeftMargin, bounds.Top + ((bounds.Height - radioSize) / 2), radioSize, radioSize);

            var theme = ((bwDisplayObject)e.StageObject).DrawingTheme;

            AppearanceDrawState drawFlags = AppearanceDrawState.All;


            // While hovered, the Text flag is removed from the flags passed to SetAppearance.
            if ((state & DrawItemState.HotLight) != 0)
            {
                drawFlags &= ~AppearanceDrawState.Text;

            }


            // Struct1 draws an outer filled circle, then a smaller inner circle with an overlay
            // and a translucent white ring, then a dot when checked.
            if (radioStyle == RadioButtonStyle.Struct1)
            {
                // The line width scales with the circle: size 23 gives about 2.65.
                float lineWidth = radioSize * 0.115384616f;

                // Bounds are already a radioSize square here, so this centring offset is zero and
                // the rectangle does not change.
                bounds = new RectangleF(
                    bounds.Left + ((bounds.Width - radioSize) / 2),
                    bounds.Top + ((bounds.Height - radioSize) / 2),
                    radioSize,
                    radioSize);

                // CreateShape opens the shape record that SetAppearance styles and that the glow
                // shadow below attaches to.
                vectorData.CreateShape();

                appearance.SetAppearance(e.Service, vectorObject, e.VectorData, graphicsBounds, drawFlags, bounds, trapezoid: true);


                if ((state & DrawItemState.HotLight) != 0)
                {
                    // Glow shape
                    if (appearance.GlowType != GlowType.None)
                    {
                        var glowColor = appearance.GlowColor.ToColor(theme);
                        int glowColorInt = glowColor.ToRgb();
                        // The glow distance is 1.5 times the spread, rounded: spread 5 gives 7.5,
                        // which rounds to 8. The alpha becomes a percentage, so A = 128 gives 50.
                        int glowableDistance = (int)Math.Round(appearance.GlowSpread * 1.5f);
                        vectorData.CreateShapeShadow(0, 0, glowColorInt, (int)(100 * (glowColor.A / 255f)), glowableDistance, glowableDistance, 2, 1, false, 1);
                    }
                }

                // Circle background (always solid, slightly larger than circle border)
                vectorData.DrawEllipse(bounds);

                // The outer circle is kept because the checked dot is inset from it, not from the
                // inner circle.
                var outerCircle = bounds;

                // The inner circle loses twice the line width, truncated: 23 minus (int)5.31 gives
                // 18.
                radioSize -= (int)(lineWidth * 2);

                bounds = new RectangleF(
                    bounds.Left + ((bounds.Width - radioSize) / 2),
                    bounds.Top + ((bounds.Height - radioSize) / 2),
                    radioSize,
                    radioSize);

                // The inner circle is drawn without a stroke; its ring is added after EndFill with
                // its own line style.
                vectorData.ClearLineStyle();

                // The 15% overlay is added only for solid fills; other fill types show the inner
                // circle without it.
                if (appearance.FillType == FillType.Solid)
                {
                    GradientOverlay.SetLinearOverlayFill(vectorData, bounds, appearance.SolidFill.Color.ToColor(theme), alpha: 0.15f);
                }

                vectorData.DrawEllipse(bounds);
                vectorData.EndFill();

                // Alpha 191 is about 75% white, used for the ring drawn over the inner circle just
                // filled.
                var radioColor = Color.FromArgb(191, Color.White);

                vectorData.SetLineStyle(1, radioColor, eLineCapType.round, eLineJoinType.round);
                vectorData.DrawEllipse(bounds);

                // The dot is measured from the outer circle: Inflate(-5, -5) on 23 leaves a
                // 13-pixel dot.
                bounds = outerCircle;

                if ((state & DrawItemState.Checked) != 0)
                {
                    // Circle background (always solid, slightly larger than circle border)

                    bounds.Inflate(-5, -5);

                    // Alpha 63 gives a black outline at about 25%, drawn with the 25% fore-colour
                    // overlay fill.
                    vectorData.SetLineStyle(1, Color.FromArgb(63, Color.Black), eLineCapType.round, eLineJoinType.round);
                    GradientOverlay.SetLinearOverlayFill(vectorData, bounds, foreColor, alpha: 0.25f, push: false);
                    vectorData.DrawEllipse(bounds);
                    vectorData.EndFill();
                }
            }
            else if (radioStyle == RadioButtonStyle.Struct2)
            {
                // Bounds are already square here, so this centring offset is also zero.
                bounds = new RectangleF(
                    bounds.Left + ((bounds.Width - radioSize) / 2),
                    bounds.Top + ((bounds.Height - radioSize) / 2),
                    radioSize,
                    radioSize);

                // normalise so the graphics path and resulting shadows match in size.
                bounds = Rectangle.Round(bounds);


                // As in Struct1, the shape is opened and styled before the optional hover glow and
                // the filled circle.
                vectorData.CreateShape();
                appearance.SetAppearance(e.Service, vectorObject, e.VectorData, graphicsBounds, drawFlags, bounds, trapezoid: true);


                if ((state & DrawItemState.HotLight) != 0)
                {
                    // Glow shape
                    if (appearance.GlowType != GlowType.None)
                    {
                        var glowColor = appearance.GlowColor.ToColor(theme);
                        int glowColorInt = glowColor.ToRgb();
                        int glowableDistance = (int)Math.Round(appearance.GlowSpread * 1.5f);
                        vectorData.CreateShapeShadow(0, 0, glowColorInt, (int)(100 * (glowColor.A / 255f)), glowableDistance, glowableDistance, 2, 1, false, 1);
                    }
                }

                // The full-size circle carries the appearance fill and any glow; the rings below
                // are drawn inside it.
                vectorData.DrawEllipse(bounds);


                if (appearance.LineType != LineType.None)
                {
                    // The inset is half the line width minus one: width 4 insets by 1 on each
                    // side, while width 1 gives -0.5 and so enlarges the circle slightly.
                    float lineWidth = appearance.LineStyle.LineWidth / 2f - 1f;

                    bounds.Inflate(-lineWidth, -lineWidth);

                    // Rounding again keeps the inner ellipse on whole pixels after a fractional
                    // inset.
                    bounds = Rectangle.Round(bounds);
                }

                // When checked, the inner circle is filled with the fore colour, given a 40%
                // overlay, and outlined in black at alpha 51, about 20%. When unchecked, it gets
                // the solid-fill colour overlay at full alpha and a white outline.
                if ((state & DrawItemState.Checked) != 0)
                {
                    vectorData.ClearLineStyle();
                    vectorData.StartSolidFill(foreColor);
                    vectorData.DrawEllipse(bounds);
                    vectorData.EndFill();

                    GradientOverlay.SetLinearOverlayFill(vectorData, bounds, foreColor, alpha: 0.4f, push: false);

                    vectorData.SetLineStyle(1, Color.FromArgb(51, Color.Black), eLineCapType.round, eLineJoinType.round);
                    vectorData.DrawEllipse(bounds);

                }
                else
                {
                    GradientOverlay.SetLinearOverlayFill(vectorData, bounds, appearance.SolidFill.Color.ToColor(theme), alpha: 1f);

                    vectorData.SetLineStyle(1, Color.White, eLineCapType.round, eLineJoinType.round);
                    vectorData.DrawEllipse(bounds);
                }

            }
            else if (radioStyle == RadioButtonStyle.Struct3 || radioStyle == RadioButtonStyle.Struct4)
            {
                // normalise so the graphics path and resulting shadows match in size.
                bounds =
                    Rectangle.Round(
                        new RectangleF(
                            bounds.Left + ((bounds.Width - radioSize) / 2),
                            bounds.Top + ((bounds.Height - radioSize) / 2),
                            radioSize,
                            radioSize));

                // The same shape-opening order as the other branches lets the glow attach to this
                // circle.
                vectorData.CreateShape();
                appearance.SetAppearance(e.Service, vectorObject, e.VectorData, graphicsBounds, drawFlags, bounds, trapezoid: true);

                if ((state & DrawItemState.HotLight) != 0)
                {
                    // Glow shape
                    if (appearance.GlowType != GlowType.None)
                    {
                        var glowColor = appearance.GlowColor.ToColor(theme);
                        int glowColorInt = glowColor.ToRgb();
                        int glowableDistance = (int)Math.Round(appearance.GlowSpread * 1.5f);
                        vectorData.CreateShapeShadow(0, 0, glowColorInt, (int)(100 * (glowColor.A / 255f)), glowableDistance, glowableDistance, 2, 1, false, 1);
                    }
                }



                vectorData.DrawEllipse(bounds);
                vectorData.EndFill();

                // The rim and dot are measured from a circle one pixel smaller on each side: 26
                // becomes 24.
                bounds.Inflate(-1f, -1f);

                var radioColor = Color.FromArgb(127, Color.White);

                // The inner darker rim
                if (appearance.LineType != LineType.None)
                {
                    // The rim sits half a line width inside that circle, for example 1 pixel for a
                    // 2-pixel line, and is stroked in white at alpha 127, about 50%.
                    float lineWidth = appearance.LineStyle.LineWidth / 2f;
                    var lineShape = bounds;

                    lineShape.Inflate(-lineWidth, -lineWidth);

                    vectorData.SetLineStyle(1, radioColor, eLineCapType.round, eLineJoinType.round);
                    vectorData.DrawEllipse(lineShape);
                }

                // check radio circle
                if ((state & DrawItemState.Checked) != 0)
                {
                    // The dot size depends on the style: Struct3 at 26 goes 24 to 16, and Struct4
                    // at 12 goes 10 to 8 (smaller when the size was capped).
                    if (radioStyle == RadioButtonStyle.Struct3)
                    {
                        bounds.Inflate(-4, -4);
                    }
                    else
                    {
                        bounds.Inflate(-1, -1);
                    }

                    // The white ring, the overlay fill and the EndFill use the same rectangle, so
                    // the fill sits exactly inside the ring.
                    vectorData.SetLineStyle(1, Color.White, eLineCapType.round, eLineJoinType.round);
                    vectorData.DrawEllipse(bounds);

                    GradientOverlay.SetLinearOverlayFill(vectorData, bounds, foreColor, alpha: 0.25f, push: false);
                    vectorData.DrawEllipse(bounds);
                    vectorData.EndFill();

                    // The dark outline is drawn one pixel further in, giving 14 for Struct3 or 6
                    // for Struct4 at full size.
                    bounds.Inflate(-1f, -1f);
                    vectorData.SetLineStyle(1, Color.FromArgb(63, Color.Black), eLineCapType.round, eLineJoinType.round);
                    vectorData.DrawEllipse(bounds);
                }

            }

            // The examine mode icon
            if (((int)e.Adornment & 256) > 0)
            {
                // The mark uses the whole graphics bounds and is added after every style branch,
                // including for styles that matched none of them.
                ButtonShapeRenderer.AddReviewCheck(graphicsBounds, vectorData, shape);
            }
        }

        /// <summary>
        /// Called when the appearance is about to be painted.
        /// </summary>
        /// <param name="e">The <see cref="PaintLayerEventArgs" /> instance containing the event data.</param>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            // When Tag is a MetafileState, its adornment and appearance decide the item state and
            // colours; otherwise a named shape state is used.
            var state = e.Tag as MetafileState;

            // Turn on high resolution (anti aliased) painting.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // The normalized bounds are used both for the rounded outline path and for placing the
            // circle.
            var bounds = e.Bounds.NormalizeRectangle();

            RectangleF rect = bounds;

            var radioButtonShape = this.Shape as IRadioButtonShape;
            var style = radioButtonShape.Style;

            // The size is worked out exactly as in AddVectorData, so painted and vector output
            // place the circle in the same spot.
            int radioSize = GetRadioSize(style, (int)Math.Min(rect.Width, rect.Height));
            int radioLeftMargin = radioButtonShape.RadioLeftMargin;

            if (radioButtonShape.RightToLeft)
            {
                radioLeftMargin = radioLeftMargin - radioSize;
            }


            // Without a metafile state or a named state, the circle is drawn unchecked, not
            // hovered and enabled, unless GetDrawItemState adds flags.
            DrawItemState itemState = DrawItemState.None;
            ShapeStateAdornment adornment = ShapeStateAdornment.None;

            if (state != null)
            {
                // Checked is left out while painting in Examine mode, so the circle shows empty
                // there.
                if ((state.Adornment & ShapeStateAdornment.Checked) != 0 &&
                    !e.Contains(PaintState.Examine))
                {
                    itemState |= DrawItemState.Checked;
                }

                if ((state.Adornment & ShapeStateAdornment.Hover) != 0)
                {
                    itemState |= DrawItemState.HotLight;
                }

                if ((state.Adornment & ShapeStateAdornment.Disabled) != 0)
                {
                    itemState |= DrawItemState.Disabled;
                }

                adornment = state.Adornment;
            }
            else
            {
                // The state is looked for on the Tag first, then on the slide, then on the editing
                // context. Because one name is compared, at most one flag is set in this branch.
                var shapeState = e.Tag as IShapeStateInfo ?? this.Shape.Slide as IShapeStateInfo ?? this.Shape.EditingContextState;

                if (shapeState != null)
                {
                    if (shapeState.Name == "Selected" && !e.Contains(PaintState.Examine))
                    {
                        itemState |= DrawItemState.Checked;
                    }

                    if (shapeState.Name == "Hover")
                    {
                        itemState |= DrawItemState.HotLight;
                    }

                    if (shapeState.Name == "Disabled")
                    {
                        itemState |= DrawItemState.Disabled;
                    }
                }
            }

            // The shape gets the final say on the flags, after both the metafile and named-state
            // branches.
            itemState = radioButtonShape.GetDrawItemState(itemState);

            var appearance = this.Shape.Appearance;

            if (state != null)
            {
                appearance = state.Appearance;
            }

            rect = bounds;
            rect.Width++;
            rect.Height++;


            // The path matches AddToPath: bounds grown by one, rounded with the same argument of
            // 20.
            var shapePath = DrawingHelper.GetRoundedPath(rect, 20);

            // The outline is filled and drawn before the early return, so Shape-only painting
            // still shows the rounded rectangle.
            FillAndOutlinePath(e, shapePath, bounds);

            if (e.Contains(PaintState.Shape))
            {
                // On this early return the path is never passed to SetPath, so it is disposed
                // here; on the full path it is kept.
                shapePath.Dispose();
                return;
            }

            // Appearance priority, from lowest to highest: this shape's appearance for the paint
            // state, then the state renderer's default radio shape, then the metafile state's
            // button appearance.
            appearance = radioButtonShape.GetButtonAppearanceFromPaintState(e.PaintState);
            var shapeStateRenderer = e.Tag as IShapeState;

            if (shapeStateRenderer?.DefaultShape is IRadioButtonShape defaultShape)
            {
                appearance = defaultShape.GetButtonAppearanceFromPaintState(e.PaintState);
            }

            if (state != null)
            {
                var buttonState = new ButtonAppearanceState(state.ShapeState, adornment);
                appearance = buttonState.Appearance;
            }

            rect = bounds;
            // The circle square uses the same placement as AddVectorData: margin from the left and
            // centred vertically.
            rect = new RectangleF(rect.Left + radioLeftMargin, rect.Top + ((rect.Height - radioSize) / 2), radioSize, radioSize);

            // DrawRadioButton receives an already square rectangle of radioSize, so its own
            // centring changes nothing.
            DrawRadioButton(e.Graphics, itemState, rect, appearance, e.DrawingTheme, style, e.PaintState);

            // paint stock for application review
            if (state != null && ((int)state.Adornment & 256) > 0)
            {
                // The stock image is disposed after drawing. It is drawn at x 2 and centred on the
                // bounds height, so a 16-pixel icon in 30-pixel bounds lands at y 7.
                using (Image checkIcon = StockResources.GetImage(StockImages.ReviewRadioChecked))
                {
                    e.Graphics.DrawImage(checkIcon, new Rectangle(2, (int)((bounds.Height - checkIcon.Height) / 2f), checkIcon.Width, checkIcon.Height));
                }
            }

            // store the path used to paint 
            TransformPath(shapePath, e.Bounds);
            // The transformed path is handed to SetPath and not disposed here.
            SetPath(shapePath);
        }

        /// <summary>
        /// Gets the width of the radio.
        /// </summary>
        /// <param name="radioStyle">The radio style.</param>
        /// <param name="maxSize">Size of the maximum.</param>
        /// <returns></returns>
        public static int GetRadioSize(RadioButtonStyle radioStyle, int maxSize)
        {
            // Any style not listed below keeps the default of 16.
            int radioSize = 16;
            if (radioStyle == RadioButtonStyle.Struct1)
            {
                radioSize = 23;
            }
            else if (radioStyle == RadioButtonStyle.Struct2)
            {
                radioSize = 25;
            }
            else if (radioStyle == RadioButtonStyle.Struct3)
            {
                radioSize = 26;
            }
            else if (radioStyle == RadioButtonStyle.Struct4)
            {
                radioSize = 12;
            }

            // The cap keeps the circle inside small bounds: Struct3 in 20-high bounds gives 20,
            // while Struct1 in 40x100 keeps 23.
            return Math.Min(radioSize, maxSize);
        }


        /// <summary>
        /// Quicks the style to radio style.
        /// </summary>
        /// <param name="quickStyle">The quick style.</param>
        /// <returns></returns>
        public static RadioButtonStyle QuickStyleToRadioStyle(IQuickStyle quickStyle)
        {
            // Each family is matched by ten GUIDs, its Dark1, Light1, six Accent and two Custom
            // variants; quickStyle must not be null, since its Guid is read directly.
            if (quickStyle.Guid == QuickStyles.RadioStyle1Dark1
                || quickStyle.Guid == QuickStyles.RadioStyle1Light1
                || quickStyle.Guid == QuickStyles.RadioStyle1Accent1
                || quickStyle.Guid == QuickStyles.RadioStyle1Accent2
                || quickStyle.Guid == QuickStyles.RadioStyle1Accent3
                || quickStyle.Guid == QuickStyles.RadioStyle1Accent4
                || quickStyle.Guid == QuickStyles.RadioStyle1Accent5
                || quickStyle.Guid == QuickStyles.RadioStyle1Accent6
                || quickStyle.Guid == QuickStyles.RadioStyle1Custom1
                || quickStyle.Guid == QuickStyles.RadioStyle1Custom2)
            {
                return RadioButtonStyle.Struct1;
            }

            if (quickStyle.Guid == QuickStyles.RadioStyle2Dark1
                || quickStyle.Guid == QuickStyles.RadioStyle2Light1
                || quickStyle.Guid == QuickStyles.RadioStyle2Accent1
                || quickStyle.Guid == QuickStyles.RadioStyle2Accent2
                || quickStyle.Guid == QuickStyles.RadioStyle2Accent3
                || quickStyle.Guid == QuickStyles.RadioStyle2Accent4
                || quickStyle.Guid == QuickStyles.RadioStyle2Accent5
                || quickStyle.Guid == QuickStyles.RadioStyle2Accent6
                || quickStyle.Guid == QuickStyles.RadioStyle2Custom1
                || quickStyle.Guid == QuickStyles.RadioStyle2Custom2)
            {
                return RadioButtonStyle.Struct2;
            }

            if (quickStyle.Guid == QuickStyles.RadioStyle3Dark1
                || quickStyle.Guid == QuickStyles.RadioStyle3Light1
                || quickStyle.Guid == QuickStyles.RadioStyle3Accent1
                || quickStyle.Guid == QuickStyles.RadioStyle3Accent2
                || quickStyle.Guid == QuickStyles.RadioStyle3Accent3
                || quickStyle.Guid == QuickStyles.RadioStyle3Accent4
                || quickStyle.Guid == QuickStyles.RadioStyle3Accent5
                || quickStyle.Guid == QuickStyles.RadioStyle3Accent6
                || quickStyle.Guid == QuickStyles.RadioStyle3Custom1
                || quickStyle.Guid == QuickStyles.RadioStyle3Custom2)
            {
                return RadioButtonStyle.Struct3;
            }

            if (quickStyle.Guid == QuickStyles.RadioStyle4Dark1
                || quickStyle.Guid == QuickStyles.RadioStyle4Light1
                || quickStyle.Guid == QuickStyles.RadioStyle4Accent1
                || quickStyle.Guid == QuickStyles.RadioStyle4Accent2
                || quickStyle.Guid == QuickStyles.RadioStyle4Accent3
                || quickStyle.Guid == QuickStyles.RadioStyle4Accent4
                || quickStyle.Guid == QuickStyles.RadioStyle4Accent5
                || quickStyle.Guid == QuickStyles.RadioStyle4Accent6
                || quickStyle.Guid == QuickStyles.RadioStyle4Custom1
                || quickStyle.Guid == QuickStyles.RadioStyle4Custom2)
            {
                return RadioButtonStyle.Struct4;
            }


            // A GUID outside all four families falls back to Struct1, the same result as the first
            // family.
            return RadioButtonStyle.Struct1;
        }


        /// <summary>
        /// Draws the radio button.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="state">The state.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="a">The a.</param>
        /// <param name="drawingTheme"></param>
        /// <param name="style"></param>
        /// <param name="paintState"></param>
        public static void DrawRadioButton(
            Graphics g,
            DrawItemState state,
            RectangleF bounds,
            IAppearance a,
            DrawingTheme drawingTheme,
            RadioButtonStyle style,
            PaintState paintState = PaintState.Default)
        {
            // With no appearance, nothing is drawn, not even the smoothing-mode change below.
            if (a == null)
            {
                return;
            }

            // Turn on high resolution (anti aliased) painting.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The colour-scheme override is applied before any colour is resolved, so the fore
            // colour, fills and the paint arguments all use it.
            drawingTheme = drawingTheme.UpdateColorScheme(a.ColorSchemeOverride);
            var foreColor = a.ForeColor.ToColor(drawingTheme);

            // These arguments carry only the updated theme, and every a.Paint call below draws
            // with it.
            var drawEventArgs = new PaintLayerEventArgs(drawingTheme);

            using (var path = new GraphicsPath())
            {
                RectangleF rect = bounds;

                // The circle is the largest square that fits, centred: 20x16 bounds give a 16x16
                // circle moved right by 2.
                float radioSize = Math.Min(rect.Width, rect.Height);

                System.Drawing.Color radioColor;


                // Styles other than the four known ones match no branch, so only the smoothing
                // mode changes.
                if (style == RadioButtonStyle.Struct1)
                {
                    rect = new RectangleF(
                           rect.Left + ((rect.Width - radioSize) / 2),
                           rect.Top + ((rect.Height - radioSize) / 2),
                           radioSize,
                           radioSize);

                    path.AddEllipse(rect);

                    // Fill and line are painted in two calls so that the 15% solid-fill overlay
                    // falls between them, under the border.
                    a.Paint(drawEventArgs, g, bounds, path, 0f, AppearanceDrawState.Fill);

                    if (a.FillType == FillType.Solid)
                    {
                        GradientOverlay.PaintLinearOverlayFill(g, path, rect, a.SolidFill.Color.ToColor(drawEventArgs.DrawingTheme), alpha: 0.15f);
                    }

                    a.Paint(drawEventArgs, g, bounds, path, 0f, AppearanceDrawState.Line);

                    // Outer border
                    if (a.LineType != LineType.None)
                    {
                        radioColor = Color.FromArgb(191, Color.White);

                        using (var p = new Pen(radioColor))
                        {
                            p.Alignment = PenAlignment.Center;
                            using (var shape = new GraphicsPath())
                            {
                                // The white ring sits half a line width inside the edge: a 2-pixel
                                // line gives a 1-pixel inset.
                                float lineWidth = a.LineStyle.LineWidth / 2f;

                                var rect1 = rect;
                                rect1.Inflate(-lineWidth, -lineWidth);

                                shape.AddEllipse(rect1);
                                g.DrawPath(p, shape);
                            }
                        }

                    }




                    // Unlike the vector path, the dot is first filled solidly with the fore
                    // colour, then overlaid and outlined.
                    if ((state & DrawItemState.Checked) != 0)
                    {
                        // Circle background (always solid, slightly larger than circle border)
                        rect.Inflate(-5, -5);

                        using (var shape = new GraphicsPath())
                        {
                            shape.AddEllipse(rect);
                            using (var b = new SolidBrush(foreColor))
                            {
                                g.FillPath(b, shape);
                            }

                            GradientOverlay.PaintLinearOverlayFill(g, shape, rect, foreColor, 0.25f, 1f, false);

                            using (var p = new Pen(Color.FromArgb(63, Color.Black)))
                            {
                                p.Alignment = PenAlignment.Center;
                                g.DrawPath(p, shape);
                            }

                        }

                        // The highlight is the top half of the dot: an arc starting at 180 degrees
                        // and sweeping 180 degrees.
                        using (var shape = new GraphicsPath())
                        {
                            shape.AddArc(rect, 180f, 180f);
                            // The brush rectangle is the dot grown by one and cut to its upper
                            // half, so the gradient fades out by the middle: a 13-pixel dot gives
                            // 15 wide by 7.5 high.
                            rect.Inflate(1, 1);
                            rect.Height = rect.Height - (rect.Height / 2);

                            using (var b = new LinearGradientBrush(rect, Color.FromArgb(140, Color.White), Color.Transparent, LinearGradientMode.Vertical))
                            {
                                using (var p = new Pen(b, 2f))
                                {
                                    p.Alignment = PenAlignment.Center;
                                    g.DrawPath(p, shape);
                                }

                            }

                        }

                    }
                }
                else if (style == RadioButtonStyle.Struct2)
                {
                    rect = new RectangleF(
                        rect.Left + ((rect.Width - radioSize) / 2),
                        rect.Top + ((rect.Height - radioSize) / 2),
                        radioSize,
                        radioSize);

                    path.AddEllipse(rect);

                    // Struct2 paints fill and line in one call; the inner circle is drawn over it.
                    a.Paint(drawEventArgs, g, bounds, path, 0f, AppearanceDrawState.All);

                    using (var shape = new GraphicsPath())
                    {
                        // With no line type the inset stays 0; otherwise it is half the width
                        // minus one, so a 1-pixel line grows the circle by 0.5 on each side.
                        float lineWidth = 0;
                        if (a.LineType != LineType.None)
                        {
                            lineWidth = a.LineStyle.LineWidth / 2f - 1;
                        }

                        rect.Inflate(-lineWidth, -lineWidth);

                        shape.AddEllipse(rect);

                        System.Drawing.Color color = System.Drawing.Color.White;

                        // When checked, the fill is the fore colour with a 40% overlay and a 20%
                        // black outline. When unchecked, there is a full-alpha overlay of the
                        // solid-fill colour and a white outline.
                        if ((state & DrawItemState.Checked) != 0)
                        {
                            using (var b = new SolidBrush(foreColor))
                            {
                                g.FillPath(b, shape);
                            }

                            GradientOverlay.PaintLinearOverlayFill(g, shape, rect, foreColor, 0.4f, 1f, false);

                            color = Color.FromArgb(51, Color.Black);
                        }
                        else
                        {
                            GradientOverlay.PaintLinearOverlayFill(g, shape, rect, a.SolidFill.Color.ToColor(drawingTheme), alpha: 1f);
                            color = System.Drawing.Color.White;
                        }

                        // Here the inner outline is stroked only when the appearance has a line,
                        // while the vector Struct2 branch always strokes it.
                        if (a.LineType != LineType.None)
                        {
                            using (var p = new Pen(color))
                            {
                                p.Alignment = PenAlignment.Center;
                                g.DrawPath(p, shape);
                            }
                        }

                    }

                }
                else if (style == RadioButtonStyle.Struct3 || style == RadioButtonStyle.Struct4)
                {
                    // normalise so the graphics path and resulting shadows match in size.
                    rect = new RectangleF(
                        rect.Left + ((rect.Width - radioSize) / 2),
                        rect.Top + ((rect.Height - radioSize) / 2),
                        radioSize,
                        radioSize);

                    path.AddEllipse(rect);

                    a.Paint(drawEventArgs, g, bounds, path, 0f, AppearanceDrawState.All);

                    // Alpha 127 gives about 50% white for the rim, inset half a line width as in
                    // the vector version.
                    radioColor = Color.FromArgb(127, Color.White);

                    // The inner darker rim
                    if (a.LineType != LineType.None)
                    {
                        using (var shape = new GraphicsPath())
                        {
                            float lineWidth = a.LineStyle.LineWidth / 2f;
                            var rect1 = rect;
                            rect1.Inflate(-lineWidth, -lineWidth);

                            shape.AddEllipse(rect1);

                            using (var p = new Pen(radioColor))
                            {
                                p.Alignment = PenAlignment.Center;
                                g.DrawPath(p, shape);
                            }
                        }
                    }




                    // check radio circle
                    if ((state & DrawItemState.Checked) != 0)
                    {
                        // The inset differs from the vector branch: Struct3 at 26 gives a 14-pixel
                        // dot and Struct4 at 12 gives 6.
                        if (style == RadioButtonStyle.Struct3)
                        {
                            rect.Inflate(-6, -6);
                        }
                        else
                        {
                            rect.Inflate(-3, -3);
                        }



                        using (var shape = new GraphicsPath())
                        {
                            shape.AddEllipse(rect);

                            // Deal with border
                            using (var p = new Pen(Color.White, 2))
                            {
                                p.Alignment = PenAlignment.Center;
                                g.DrawPath(p, shape);
                            }

                            GradientOverlay.PaintLinearOverlayFill(g, shape, rect, foreColor, 0.25f, 1f, false);

                            // The dark outline reuses the dot path, so it lies on the centre of
                            // the white ring rather than inside it.
                            using (var p = new Pen(Color.FromArgb(63, Color.Black)))
                            {
                                p.Alignment = PenAlignment.Center;
                                g.DrawPath(p, shape);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonShapeRenderer"/> class.
        /// </summary>
        /// <param name="shape">The shape.</param>
        public RadioButtonShapeRenderer(IShape shape)
            : base(shape, new RadioButtonShapeRendererModel())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonShapeRenderer"/> class.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="model">The radio button model</param>
        public RadioButtonShapeRenderer(IShape shape, RadioButtonShapeRendererModel model)
            : base(shape, model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonShapeRenderer"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        private RadioButtonShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
