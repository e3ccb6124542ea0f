/*
 * Draws a check-box shape in two ways. AddVectorData writes vector commands into a bwVectorData
 * stream, and OnPaintAppearance paints with GDI+ through the static DrawCheckBox. Both paths size
 * the box with GetCheckSize and place it at CheckBoxLeftMargin, shifted left by the box width when
 * right-to-left and centred vertically. They then branch on four CheckBoxStyle values: two rounded
 * Modern boxes and two rectangular Standard boxes. The tick comes from GetCheckMark, a polygon
 * designed on a 40-unit grid and scaled. QuickStyleToCheckStyle maps quick-style GUID families
 * onto those styles.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Resources;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Buttons
 {
    using WindowsFormsDrawItemState = System.Windows.Forms.DrawItemState;

    using System;
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;
    using Zaldaren.DataModel.Enums;

    /// <summary>
    /// Serializable; the private constructor at the end of the class restores an instance from
    /// SerializationInfo through the base class.
    /// </summary>
    [Serializable]
    public sealed class CheckBoxShapeRenderer : CheckedButtonShapeRenderer<CheckBoxShapeRendererModel>
    {

        /// <summary>
        /// Returns no handle points. Together with HandleContains always returning false and
        /// SetHandlePos doing nothing, the shape shows no adjustment handles.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[0];
        }

        protected override bool HandleContains(int x, int y)
        {
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
        }

        /// <summary>
        /// Adds the hit and outline path for the whole shape. It uses the same one-pixel growth of
        /// width and height and the same corner radius of 20 that OnPaintAppearance uses for the
        /// path it fills and outlines.
        /// </summary>
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            var r = bounds.NormalizeRectangle();

            r.Width++;
            r.Height++;


            using (var rounded = DrawingHelper.GetRoundedPath(r, 20))
                path.AddPath(rounded, true);

        }
        /// <summary>
        /// Traces a closed rounded rectangle as four arcs: top-right (270 to 360), bottom-right (0
        /// to 90), bottom-left (90 to 180) and top-left (180 to 270). Each corner ellipse is radius
        /// wide and high. For bounds (0,0,20,20) and radius 4, the arcs sit at (16,0), (16,16),
        /// (0,16) and (0,0), each 4 by 4.
        /// </summary>
        static void SetRoundedPath(Bridgewater.Player.Objects.Data.bwVectorData v, RectangleF bounds, int radius = 5)
        {
            float ew = radius;
            float eh = radius;
            float x = bounds.Left;
            float right = bounds.Left + (bounds.Width - ew);
            float y = bounds.Top;
            float bottom = bounds.Top + (bounds.Height - eh);

            v.DrawArc(right, y, ew, eh, 270, 90);
            v.DrawArc(right, bottom, ew, eh, 360, 90);
            v.DrawArc(x, bottom, ew, eh, 90, 90);
            v.DrawArc(x, y, ew, eh, 180, 90);
            v.ClosePath();
        }
        /// <summary>
        /// Emits the vector form of the check box. When the shape is vectored, the hover fill and
        /// the base body are added first, so the box lands on top of them. Each style branch then
        /// starts its own vector shape for the box.
        /// </summary>
        public override void AddVectorData(Zaldaren.Design.Shapes.VectorDataArgs e)
        {
            Bridgewater.Player.Objects.StageObjects.bwVectorShape vp = e.StageObject as Bridgewater.Player.Objects.StageObjects.bwVectorShape;
            var shape = this.TopLevelShape<ICheckBoxShape>();
            // Draw state (checked, hot-light) is derived from the adornment flags of this render,
            // not from the live control.
            var state = shape.GetDrawItemStateFromAdornment(e.Adornment);


            if (this.Shape.IsVectored)
            {

                AddFillUnderHover(e, state, shape, vp);
                base.AddVectorData(e);
            }
            var checkStyle = shape.Style;
            var v = e.VectorData;
            var bounds = e.Bounds.NormalizeRectangle();
            var vmb = bounds;

            // Limits the box to the shape's smaller side minus 2. For example, Modern1 asks for
            // 28, but in a 20x50 shape the box gets min(28, 18) = 18.
            var gw = GetCheckSize(checkStyle, (int)Math.Min(vmb.Width - 2, vmb.Height - 2));
            var xm = shape.CheckBoxLeftMargin;
            // In right-to-left mode, the margin marks the box's right edge. With a margin of 40
            // and gw of 28, the box spans 12 to 40 from the left.
            if (shape.RightToLeft) { xm -= gw; }
            // The appearance is chosen from the shape state and adornment together, so hover or
            // checked adornments can select a different appearance set.
            var apps = new ButtonAppearanceState(e.ShapeState, e.Adornment);

            var app = apps.Appearance;


            var fc = app.GetForeColorValue(vp.DrawingTheme);

            vmb = bounds;
            // Square box of side gw, vertically centred: with a height of 40 and gw of 28, the top
            // is 6 below bounds.Top.
            vmb = new RectangleF(vmb.Left + xm, vmb.Top + (vmb.Height - gw) / 2, gw, gw);

            var dt = e.StageObject.DrawingTheme;
            var drawState = AppearanceDrawState.All;
            // While the box is hot-lit, the shadow is left out of the appearance. The glow added
            // below is the hover cue instead.
            if ((state & WindowsFormsDrawItemState.HotLight) > 0)
                drawState &= ~AppearanceDrawState.Shadow;
            if (checkStyle == CheckBoxStyle.Modern1)
            {
                // Shrinks the box by a truncated margin on each side. For gw 28, the indenter is
                // (int)3.0000 = 3 and gw becomes 22.
                float indenter = (int)(gw * .10714286f);
                gw -= (int)(indenter * 2);
                // Recentres the smaller square inside the old one and snaps it to whole pixels. It
                // is then grown by 1 so the outer rounded path sits one pixel outside the inner
                // fill.
                vmb = RectangleF.Round(new RectangleF(vmb.Left + (vmb.Width - gw) / 2, vmb.Top + (vmb.Height - gw) / 2,
                        gw, gw)).Cast();


                vmb.Inflate(1, 1);

                v.CreateShape(true);



                // The appearance receives the whole shape bounds plus the box rectangle, so fills
                // can be laid out against both.
                app.SetAppearance(e.Service, vp, e.VectorData, bounds, drawState, vmb);

                //Add Hover Glow


                if ((state & WindowsFormsDrawItemState.HotLight) > 0 && app.GlowType != GlowType.None)

                {

                    var pc = (app.GlowColor.ToColor(vp.DrawingTheme));

                    var rgb = pc.ToRgb();
                    // Glow spread is scaled by 1.5 and rounded, and the alpha becomes a 0 to 100
                    // value. For example, alpha 128 gives (int)(100 * 0.502) = 50.
                    var m = (int)Math.Round(app.GlowSpread * 1.5);

                    v.CreateShapeShadow(0, 0, rgb, (int)(100 * (pc.A / (float)255)), m, m, 2, 1, false);
                }
                // Outer rounded outline, radius 4, on the box grown by 1. It is then shrunk back
                // to the inner rectangle for the fill and the white edge.
                SetRoundedPath(v, vmb, 4);
                vmb.Inflate(-1, -1);

                // The line style is cleared so that the overlay fill and its path are emitted
                // without a stroke, up to EndFill.
                v.ClearLineStyle();

                // Only solid fills get the subtle linear overlay (strength 0.1). Other fill types
                // keep just what SetAppearance set.
                if (app.FillType == FillType.Solid)
                    GradientOverlay.SetLinearOverlayFill(v, vmb, app.SolidFill.Color.ToColor(dt.ThemeColors, dt.ThemeColorScheme), .1f, true, BlendMode.Normal, GradientStyle.Linear);
                SetRoundedPath(v, vmb, 4);
                v.EndFill();

                var pen = System.Drawing.Color.White;
                // A 1-pixel white round-capped outline is traced again over the inner rounded
                // rectangle.
                v.SetLineStyle(1, pen, eLineCapType.round, eLineJoinType.round, eLineScaleMode.normal);

                SetRoundedPath(v, vmb, 4);

                if ((state & WindowsFormsDrawItemState.Checked) != 0)
                {
                    // The tick area is inset 3 on each side and nudged right 1 and down 2. A check
                    // width of 16 gives a scale of 0.4, so the tick spans 16 by 12.8 from that
                    // corner.
                    vmb.Inflate(-3, -3);
                    vmb.Offset(1, 2);
                    using (var path = GetCheckMark(vmb, 16))
                    {
                        v.SetLineStyle(1, fc, eLineCapType.round, eLineJoinType.round, eLineScaleMode.normal);
                        GradientOverlay.SetLinearOverlayFill(v, vmb, vmb, fc, .25f, 1.5f, false, 0, 0, BlendMode.Glow);
                        v.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
                    }
                }
            }
            else if (checkStyle == CheckBoxStyle.Modern2)
            {
                // Same sizing as Modern1. For Modern2, gw 34 gives indenter (int)3.64 = 3 and an
                // inner box of 28.
                float indenter = (int)(gw * .10714286f);
                gw -= (int)(indenter * 2);
                vmb = RectangleF.Round(new RectangleF(vmb.Left + (vmb.Width - gw) / 2, vmb.Top + (vmb.Height - gw) / 2,
                        gw, gw)).Cast();


                vmb.Inflate(1, 1);

                v.CreateShape(true);
                app.SetAppearance(e.Service, vp, e.VectorData, bounds, drawState, vmb);

                //Add Hover Glow


                if ((state & WindowsFormsDrawItemState.HotLight) > 0 && app.GlowType != GlowType.None)

                {

                    var pc = (app.GlowColor.ToColor(vp.DrawingTheme));

                    var rgb = pc.ToRgb();
                    var m = (int)Math.Round(app.GlowSpread * 1.5);

                    v.CreateShapeShadow(0, 0, rgb, (int)(100 * (pc.A / (float)255)), m, m, 2, 1, false);
                }
                // Modern2 uses corner radius 6 where Modern1 uses 4. The rest of the box sequence
                // matches.
                SetRoundedPath(v, vmb, 6);
                vmb.Inflate(-1, -1);

                v.ClearLineStyle();

                if (app.FillType == FillType.Solid)
                    GradientOverlay.SetLinearOverlayFill(v, vmb, app.SolidFill.Color.ToColor(dt.ThemeColors, dt.ThemeColorScheme), .1f, true, BlendMode.Normal, GradientStyle.Linear);
                SetRoundedPath(v, vmb, 6);
                v.EndFill();

                var pena = System.Drawing.Color.White;
                v.SetLineStyle(1, pena, eLineCapType.round, eLineJoinType.round, eLineScaleMode.normal);
                SetRoundedPath(v, vmb, 6);

                if ((state & WindowsFormsDrawItemState.Checked) != 0)
                {
                    // The tick keeps the box size but is moved right 2 and up 10, and is drawn
                    // unscaled (width 40, height 32). It starts a new vector shape of its own,
                    // unlike Modern1's tick.
                    vmb.Offset(2, -10);
                    using (var path = GetCheckMark(vmb, 40))
                    {
                        v.CreateShape(true);
                        v.SetLineStyle(1, fc, eLineCapType.round, eLineJoinType.round, eLineScaleMode.normal);
                        GradientOverlay.SetLinearOverlayFill(v, vmb, vmb, fc, .25f, 1.5f, false, 0, 0, BlendMode.Glow);
                        v.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
                    }
                }

            }
            else if (checkStyle == CheckBoxStyle.Standard1 || checkStyle == CheckBoxStyle.Standard2)
            {



                // Insets the box by half the line width, so a 2-pixel line moves each edge in by
                // 1.
                if (app.LineType != LineType.None)
                {
                    var halfW = app.LineStyle.LineWidth / 2f;
                    vmb.Inflate(-halfW, -halfW);
                }
                v.CreateShape(true);

                app.SetAppearance(e.Service, vp, e.VectorData, bounds, drawState, vmb);


                if ((state & WindowsFormsDrawItemState.HotLight) > 0 && app.GlowType != GlowType.None)

                {

                    var pc = (app.GlowColor.ToColor(vp.DrawingTheme));

                    var rgb = pc.ToRgb();
                    var m = (int)Math.Round(app.GlowSpread * 1.5);

                    v.CreateShapeShadow(0, 0, rgb, (int)(100 * (pc.A / (float)255)), m, m, 2, 1, false);
                }

                // Draws the outer rectangle with the appearance's line and fill, then clears the
                // line style before the optional inner fill.
                v.DrawRectangle(vmb, null);
                v.ClearLineStyle();

                if (app.FillType == FillType.Solid)
                {

                    // A solid fill gets an inner rectangle inset 3 (Standard1) or 2 (Standard2),
                    // with an overlay fill. For non-solid fills, vmb stays at the outer size, and
                    // that also shifts where the tick is centred below.
                    if (checkStyle == CheckBoxStyle.Standard1)
                        vmb.Inflate(-3, -3);
                    else
                        vmb.Inflate(-2, -2);



                    GradientOverlay.SetLinearOverlayFill(v, vmb, app.SolidFill.Color.ToColor(dt.ThemeColors, dt.ThemeColorScheme), .1f, true, BlendMode.Normal, GradientStyle.Linear);

                    v.DrawRectangle(vmb, null);

                }

                v.EndFill();

                if ((state & WindowsFormsDrawItemState.Checked) != 0)
                {


                    // Standard1 ticks are 22 wide (scale 0.55, 22 by 17.6). Standard2 ticks are 7
                    // wide. Offset moves vmb's corner so the tick's square of checkWidth is
                    // centred, plus 2 or 1 pixels down. Example: Standard1 with gw 31, no line and
                    // a solid fill leaves a 25-pixel inner box, so the tick starts 1.5 right and
                    // 3.5 down.
                    var checkWidth = 22;

                    if (checkStyle == CheckBoxStyle.Standard1)
                        vmb.Offset((vmb.Width - checkWidth) / 2, (vmb.Height - checkWidth) / 2 + 2);
                    else
                    {
                        checkWidth = 7;
                        vmb.Offset((vmb.Width - checkWidth) / 2, (vmb.Height - checkWidth) / 2 + 1);

                    }

                    using (var path = GetCheckMark(vmb, checkWidth))
                    {
                        v.SetLineStyle(1, fc, eLineCapType.round, eLineJoinType.round, eLineScaleMode.normal);
                        GradientOverlay.SetLinearOverlayFill(v, vmb, vmb, fc, .25f, 1.5f, false, 0, 0, BlendMode.Glow);
                        v.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
                    }

                }


            }

            // A review adornment adds a review mark over the whole shape bounds, whatever the
            // style.
            if ((e.Adornment & ShapeStateAdornment.Review) > 0)
            {
                ButtonShapeRenderer.AddReviewCheck(bounds, v, shape);
            }
        }


        /// <summary>
        /// GDI+ painting. The draw state comes either from a MetafileState tag's adornment flags or
        /// from a state-info name ("Selected", "Hover", "Disabled"). The state info is looked up
        /// first on e.Tag, then on the slide, then on the editing context. Checked is never set
        /// while painting in design mode.
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var metaState = e.Tag as MetafileState;

            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            var bounds = e.Bounds.NormalizeRectangle();


            var vmb = bounds;
            var shape = this.Shape as ICheckBoxShape;
            var checkStyle = shape.Style;
            // Same box sizing and right-to-left margin rule as AddVectorData.
            var gw = GetCheckSize(checkStyle, (int)Math.Min(vmb.Width - 2, vmb.Height - 2));
            var xm = shape.CheckBoxLeftMargin;
            if (shape.RightToLeft)
                xm -= gw;

            WindowsFormsDrawItemState state = WindowsFormsDrawItemState.None;

            ShapeStateAdornment adornment = ShapeStateAdornment.None;
            IAppearance app;

            if (metaState != null)
            {
                if ((metaState.Adornment & ShapeStateAdornment.Checked) != 0 && !e.Contains(PaintState.Design))
                {
                    state |= WindowsFormsDrawItemState.Checked;
                }
                if ((metaState.Adornment & ShapeStateAdornment.Hover) != 0)
                {
                    state |= WindowsFormsDrawItemState.HotLight;
                }
                if ((metaState.Adornment & ShapeStateAdornment.Disabled) != 0)
                {
                    state |= WindowsFormsDrawItemState.Disabled;
                }

                adornment = metaState.Adornment;
            }
            else
            {
                
                var stated = e.Tag as IShapeStateInfo;

                if (stated == null)
                    stated = Shape.Slide as IShapeStateInfo;


                if (stated == null)
                    stated = Shape.EditingContextState;

                if (stated != null)
                {
                    if (stated.Name == "Selected" && !e.Contains(PaintState.Design))
                    {
                        state |= WindowsFormsDrawItemState.Checked;
                    }
                    if (stated.Name == "Hover")
                    {
                        state |= WindowsFormsDrawItemState.HotLight;
                    }
                    if (stated.Name == "Disabled")
                    {
                        state |= WindowsFormsDrawItemState.Disabled;
                    }
                }
            }


            

            // The shape may adjust the state collected above before it is used.
            state = shape.GetDrawItemState(state);


            app = Shape.Appearance;

            if (metaState != null)
                app = metaState.Appearance;

            // Grows the bounds by 1, matching AddToPath. The box's vertical centring below uses
            // this grown height.
            bounds.Width++;
            bounds.Height++;


            // The body path is filled and outlined. For thumbnails, only the body is drawn, and
            // the path is disposed before returning.
            var p = DrawingHelper.GetRoundedPath(bounds, 20);
            FillAndOutlinePath(e, p, e.Bounds.NormalizeRectangle());


            if (e.Contains(PaintState.Thumbnail))
            {
                p.Dispose();
                return;
            }

            // The appearance that reaches DrawCheckBox is the last one that applies: the metafile
            // state's ButtonAppearanceState if present, else the IShapeState default check box's,
            // else the shape's own for the paint state.
            app = shape.GetButtonAppearanceFromPaintState(e.PaintState);
            var cbse = e.Tag as IShapeState;
            if (cbse != null)
            {

                if (cbse.DefaultShape is ICheckBoxShape)
                {
                    app = ((ICheckBoxShape)cbse.DefaultShape).GetButtonAppearanceFromPaintState(e.PaintState);
                }



            }


            if (metaState != null)
            {
                var apps = new ButtonAppearanceState(metaState.ShapeState, adornment);
                app = apps.Appearance;
            }


            vmb = bounds;
            vmb = new RectangleF(vmb.Left + xm, vmb.Top + (vmb.Height - gw) / 2, gw, gw);
            DrawCheckBox(e.Graphics, state, vmb, app, e.DrawingTheme, checkStyle, e.PaintState);


            if (metaState != null && (metaState.Adornment & ShapeStateAdornment.Review) > 0)
            {
                // The review mark here is a stock image drawn at x = 2 and centred vertically. The
                // image is disposed after each draw.
                using (var image = StockResources.GetImage(StockImages.Checkmark))
                    e.Graphics.DrawImage(image, new Rectangle(2, (int)((bounds.Height - image.Height) / 2), image.Width, image.Height));
            }

            // In this path, p is not disposed here. It is transformed to e.Bounds and passed to
            // SetPath.
            TransformPath(p, e.Bounds);
            SetPath(p);
        }

        /// <summary>
        /// Fixed box sizes per style: Modern1 28, Modern2 34, Standard1 31, and 12 for Standard2
        /// and any other value, clamped to maxSize. A negative maxSize (a shape under 2 pixels) is
        /// returned as is.
        /// </summary>
        public static int GetCheckSize(CheckBoxStyle checkStyle, int maxSize)
        {

            int gw = 12;
            if (checkStyle == CheckBoxStyle.Modern1)
            {
                gw = 28;
            }
            else if (checkStyle == CheckBoxStyle.Modern2)
            {
                gw = 34;
            }
            else if (checkStyle == CheckBoxStyle.Standard1)
            {
                gw = 31;
            }
            else
            {
                gw = 12;
            }
            return Math.Min(gw, maxSize);
        }

        /// <summary>
        /// Builds an 11-point closed tick on a 40 by 32 design grid, scaled by checkWidth / 40 from
        /// r's top-left corner. Only r.Left and r.Top are used. The caller owns the returned path
        /// and disposes it. For example, checkWidth 16 gives scale 0.4, with the tip at (Left + 16,
        /// Top + 2) and the bottom at Top + 12.8.
        /// </summary>
        public static GraphicsPath GetCheckMark(RectangleF r, int checkWidth = 40)
        {
            var scale = checkWidth / 40f;

            GraphicsPath p = new GraphicsPath();

            p.AddLines(new PointF[]
                    {
                        new PointF(r.Left, r.Top + 19 * scale),
                        new PointF(r.Left, r.Top + 17 * scale),
                        new PointF(r.Left + 5 * scale, r.Top + 12 * scale),
                        new PointF (r.Left + 7 * scale, r.Top + 12 * scale),
                        new PointF (r.Left + 14 * scale, r.Top + 19 * scale),
                        new PointF (r.Left + 33 * scale, r.Top),
                        new PointF (r.Left + 35 * scale, r.Top),
                        new PointF (r.Left + 40 * scale, r.Top + 5  * scale),
                        new PointF (r.Left + 40 * scale, r.Top + 7  * scale),
                        new PointF (r.Left + 15 * scale, r.Top + 32 * scale),
                        new PointF (r.Left + 13 * scale, r.Top + 32 * scale)

                    });

            p.CloseAllFigures();
            return p;
        }

        /// <summary>
        /// Each of four GUID families (Dark1, Light1, Accent1 to 6, Custom1 to 2) maps to one
        /// style. Any GUID outside them falls back to Modern1.
        /// </summary>
        public static CheckBoxStyle QuickStyleToCheckStyle(IQuickStyle quickStyle)
        {
            if (quickStyle.Guid == QuickStyles.CheckStyle1Dark1 || quickStyle.Guid == QuickStyles.CheckStyle1Light1 || quickStyle.Guid == QuickStyles.CheckStyle1Accent1 ||
            quickStyle.Guid == QuickStyles.CheckStyle1Accent2 ||
               quickStyle.Guid == QuickStyles.CheckStyle1Accent3 ||
               quickStyle.Guid == QuickStyles.CheckStyle1Accent4 ||
               quickStyle.Guid == QuickStyles.CheckStyle1Accent5 ||
               quickStyle.Guid == QuickStyles.CheckStyle1Accent6 ||
               quickStyle.Guid == QuickStyles.CheckStyle1Custom1 ||
               quickStyle.Guid == QuickStyles.CheckStyle1Custom2)
            {
                return CheckBoxStyle.Modern1;
            }
            else if (quickStyle.Guid == QuickStyles.CheckStyle2Dark1 || quickStyle.Guid == QuickStyles.CheckStyle2Light1 || quickStyle.Guid == QuickStyles.CheckStyle2Accent1 ||
            quickStyle.Guid == QuickStyles.CheckStyle2Accent2 ||
               quickStyle.Guid == QuickStyles.CheckStyle2Accent3 ||
               quickStyle.Guid == QuickStyles.CheckStyle2Accent4 ||
               quickStyle.Guid == QuickStyles.CheckStyle2Accent5 ||
               quickStyle.Guid == QuickStyles.CheckStyle2Accent6 ||
               quickStyle.Guid == QuickStyles.CheckStyle2Custom1 ||
               quickStyle.Guid == QuickStyles.CheckStyle2Custom2)
            {
                return CheckBoxStyle.Modern2;
            }
            else if (quickStyle.Guid == QuickStyles.CheckStyle3Dark1 || quickStyle.Guid == QuickStyles.CheckStyle3Light1 || quickStyle.Guid == QuickStyles.CheckStyle3Accent1 ||
            quickStyle.Guid == QuickStyles.CheckStyle3Accent2 ||
               quickStyle.Guid == QuickStyles.CheckStyle3Accent3 ||
               quickStyle.Guid == QuickStyles.CheckStyle3Accent4 ||
               quickStyle.Guid == QuickStyles.CheckStyle3Accent5 ||
               quickStyle.Guid == QuickStyles.CheckStyle3Accent6 ||
               quickStyle.Guid == QuickStyles.CheckStyle3Custom1 ||
               quickStyle.Guid == QuickStyles.CheckStyle3Custom2)
            {
                return CheckBoxStyle.Standard1;
            }
            else if (quickStyle.Guid == QuickStyles.CheckStyle4Dark1 || quickStyle.Guid == QuickStyles.CheckStyle4Light1 || quickStyle.Guid == QuickStyles.CheckStyle4Accent1 ||
            quickStyle.Guid == QuickStyles.CheckStyle4Accent2 ||
               quickStyle.Guid == QuickStyles.CheckStyle4Accent3 ||
               quickStyle.Guid == QuickStyles.CheckStyle4Accent4 ||
               quickStyle.Guid == QuickStyles.CheckStyle4Accent5 ||
               quickStyle.Guid == QuickStyles.CheckStyle4Accent6 ||
               quickStyle.Guid == QuickStyles.CheckStyle4Custom1 ||
               quickStyle.Guid == QuickStyles.CheckStyle4Custom2)
            {
                return CheckBoxStyle.Standard2;
            }
            return CheckBoxStyle.Modern1;

        }
        /// <summary>
        /// GDI+ form of the box geometry used by AddVectorData. Here the inner size comes from the
        /// smaller side of bounds, Modern1 uses radius 6 and a tick width of 14, and solid overlays
        /// on Modern2 and Standard use strength 0.15. The theme is first rebased on the
        /// appearance's colour-scheme override. The smoothing mode set on g is left in place after
        /// return.
        /// </summary>
        public static void DrawCheckBox(Graphics g, WindowsFormsDrawItemState state, RectangleF bounds, IAppearance a, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, CheckBoxStyle style, PaintState paintState = PaintState.Default)
        {

            g.SmoothingMode = SmoothingMode.AntiAlias;
            drawingTheme = drawingTheme.UpdateColorScheme(a.ColorSchemeOverride);
            var fc = a.ForeColor.ToColor(drawingTheme);
            var ev = new PaintLayerEventArgs(drawingTheme);
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    var vmb = bounds;
                    var size = Math.Min(vmb.Width, vmb.Height);
                    if (style == CheckBoxStyle.Modern1)
                    {
                        float indenter = (int)(size * .10714286f);

                        size -= (int)(indenter * 2);
                        vmb = RectangleF.Round(new RectangleF(vmb.Left + (vmb.Width - size) / 2, vmb.Top + (vmb.Height - size) / 2,
                                    size, size)).Cast();


                        vmb.Inflate(1, 1);

                        // The outer rounded path gets the full appearance painted against the
                        // whole bounds. The inner path, one pixel smaller, gets the overlay and a
                        // white centred outline.
                        using (GraphicsPath p2 = DrawingHelper.GetRoundedPath(vmb, 6))
                        {
                            a.Paint(ev, g, bounds, p2, 0, AppearanceDrawState.All);

                            vmb.Inflate(-1, -1);

                            using (GraphicsPath p = DrawingHelper.GetRoundedPath(vmb, 6))
                            {
                                if (a.FillType == FillType.Solid)
                                    GradientOverlay.PaintLinearOverlayFill(g, p,vmb, a.SolidFill.Color.ToColor(drawingTheme), .1f, 1, true, BlendMode.Normal, GradientStyle.Linear);
                                using (Pen pen = new Pen(System.Drawing.Color.FromArgb(255, System.Drawing.Color.White)))
                                {
                                    pen.Alignment = PenAlignment.Center;
                             

                                    g.DrawPath(pen, p);
                                }
                            }
                        }


                        // Each tick is filled with the fore colour, outlined with a 1-pixel
                        // round-joined pen, and then given a glow overlay.
                        if ((state & WindowsFormsDrawItemState.Checked) != 0)
                        {
                            vmb.Inflate(-3, -3);
                            vmb.Offset(1, 2);
                            using (var checkPath = GetCheckMark(vmb, 14))
                            {
                                using (SolidBrush b = new SolidBrush(fc))
                                    g.FillPath(b, checkPath);

                                using (Pen pen = new Pen(fc, 1))
                                {
                                    pen.LineJoin = LineJoin.Round;
                                    g.DrawPath(pen, checkPath);
                                }

                                GradientOverlay.PaintLinearOverlayFill(g, checkPath, vmb, fc, .25f, 1.5f, false, BlendMode.Glow);
                            }
                        }
                    }
                    else if (style == CheckBoxStyle.Modern2)
                    {
                        float indenter = (int)(size * .10714286f);
                        size -= (int)(indenter * 2);
                        vmb = RectangleF.Round(new RectangleF(vmb.Left + (vmb.Width - size) / 2, vmb.Top + (vmb.Height - size) / 2,
                                    size, size)).Cast();


                        vmb.Inflate(1, 1);

                        using (GraphicsPath p2 = DrawingHelper.GetRoundedPath(vmb, 6))
                        {
                            a.Paint(ev, g, bounds, p2, 0, AppearanceDrawState.All);

                            vmb.Inflate(-1, -1);
                            using (GraphicsPath p = DrawingHelper.GetRoundedPath(vmb, 6))
                            {
                                if (a.FillType == FillType.Solid)
                                    GradientOverlay.PaintLinearOverlayFill(g, p, vmb, a.SolidFill.Color.ToColor(drawingTheme), .15f, 1, true, BlendMode.Normal, GradientStyle.Linear);
                                using (Pen pen = new Pen(System.Drawing.Color.FromArgb(255, System.Drawing.Color.White)))
                                {
                                    pen.Alignment = PenAlignment.Center;
                                    g.DrawPath(pen, p);
                                }
                            }
                        }


                        if ((state & WindowsFormsDrawItemState.Checked) != 0)
                        {
                            vmb.Offset(2, -10);
                            using (var checkPath = GetCheckMark(vmb, 40))
                            {
                                using (SolidBrush b = new SolidBrush(fc))
                                    g.FillPath(b, checkPath);

                                using (Pen pen = new Pen(fc, 1))
                                {
                                    pen.LineJoin = LineJoin.Round;
                                    g.DrawPath(pen, checkPath);
                                }
                                GradientOverlay.PaintLinearOverlayFill(g, checkPath, vmb, fc, .25f, 1.5f, false, BlendMode.Glow);
                            }
                        }

                    }
                    else if (style == CheckBoxStyle.Standard1 || style == CheckBoxStyle.Standard2)
                    {

                        // Anti-aliasing is turned off for the rectangular box. It is turned back
                        // on only for the Standard2 tick, so Standard1 ticks are drawn without
                        // smoothing.
                        g.SmoothingMode = SmoothingMode.None;



                        if (a.LineType != LineType.None)
                        {
                            var halfW = a.LineStyle.LineWidth / 2f;
                            vmb.Inflate(-halfW, -halfW);
                        }
                        path.AddRectangle(vmb);

                        // Only the Standard branches put anything in path. Here the appearance is
                        // painted against the box rectangle rather than the whole bounds.
                        a.Paint(ev, g, vmb, path, 0, AppearanceDrawState.All);

                        if (a.FillType == FillType.Solid)
                        {
                            using (GraphicsPath p = new GraphicsPath())
                            {

                                if (style == CheckBoxStyle.Standard1)
                                    vmb.Inflate(-3, -3);
                                else
                                    vmb.Inflate(-2, -2);


                                p.AddRectangle(vmb);

                                GradientOverlay.PaintLinearOverlayFill(g, p, vmb, a.SolidFill.Color.ToColor(drawingTheme), .15f, 1, true, BlendMode.Normal, GradientStyle.Linear);

                            }

                        }

                        if ((state & WindowsFormsDrawItemState.Checked) != 0)
                        {



                            var checkWidth = 22;

                            if (style == CheckBoxStyle.Standard1)
                                vmb.Offset((vmb.Width - checkWidth) / 2, (vmb.Height - checkWidth) / 2 + 2);
                            else
                            {
                                g.SmoothingMode = SmoothingMode.AntiAlias;
                                checkWidth = 7;
                                vmb.Offset((vmb.Width - checkWidth) / 2, (vmb.Height - checkWidth) / 2 + 1);

                            }

                            using (var checkPath = GetCheckMark(vmb, checkWidth))
                            {

                                using (SolidBrush b = new SolidBrush(fc))
                                    g.FillPath(b, checkPath);
                                using (Pen pen = new Pen(fc, 1))
                                {
                                    pen.LineJoin = LineJoin.Round;
                                    g.DrawPath(pen, checkPath);
                                }
                                GradientOverlay.PaintLinearOverlayFill(g, checkPath, vmb, fc, .25f, 1.5f, false, BlendMode.Glow);
                            }
                        }
                    }


                }

            }
        }

        /// <summary>
        /// Creates a renderer with a new, empty model. The second constructor takes a model
        /// supplied by the caller.
        /// </summary>
        public CheckBoxShapeRenderer(IShape shape) : base(shape, new CheckBoxShapeRendererModel()) { }
        public CheckBoxShapeRenderer(IShape shape, CheckBoxShapeRendererModel model) : base(shape, model) { }

        private CheckBoxShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
