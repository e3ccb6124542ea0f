/*
 * Renders a tabbed interaction, with one renderer for each tab shape and one for the whole
 * interaction. The tab renderer draws an inset rounded rectangle. The interaction renderer draws a
 * content panel to the right of a tab column TabWidth wide, joined with tab outlines.
 * PaintingUnselected chooses between two passes: the panel with the selected tab, or the
 * unselected tabs alone. One handle sits on the panel's left edge at the top; dragging it sets
 * CustomTabWidth, and Commit then resets the interaction's history.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Storyline.Renderers.Shapes;
using Zaldaren.DataModel.Storyline.Renderers.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Utility;

namespace ElbeLia.DataModel.Renderers.Shapes.Interactions
{
    [Serializable]
    public sealed class TabShapeRenderer : ButtonShapeRenderer<TabShapeRendererModel>
    {
        internal TabShapeRenderer(IShape shape, TabShapeRendererModel model) : base(shape, model)
        {
        }
        
        private TabShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var p = new GraphicsPath();
            var r = ImagingHelper.NormalizeRectangle(e.Bounds);

            AddToPath(p, r);

            FillAndOutlinePath(e, p, r);
            TransformPath(p, e.Bounds);
            SetPath(p);
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            var r = ImagingHelper.NormalizeRectangle(bounds);

            // The inset is a fixed 10 units on each side and does not scale, while the radius
            // does. The inset applies only in the rounded case below.
            float skew = 10f;
            float rad = 2f * Scale;

            // A zero radius gives a rectangle over the full bounds, with no inset.
            if (FloatingPointHelper.Equal((double)rad, 0))
            {
                path.AddRectangle(r);
            }
            else if ((rad) >= Math.Min(r.Width, r.Height) / 2)
            {
                // use circle radius - max radius
                if (r.Width > r.Height)
                {
                    // A radius of at least half the shorter side gives a capsule or a circle over
                    // the full, uninset bounds.
                    var length = r.Height;
                    var size = new SizeF(length, length);
                    var arc = new RectangleF(r.Location, size);
                    path.AddArc(arc, 90, 180);
                    arc.X = r.Right - length;
                    path.AddArc(arc, 270, 180);
                }
                else if (r.Width < r.Height)
                {
                    var length = r.Width;
                    var size = new SizeF(length, length);
                    var arc = new RectangleF(r.Location, size);
                    path.AddArc(arc, 180, 180);
                    arc.Y = r.Bottom - length;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    path.AddEllipse(r);
                }
            }
            else
            {
                // Example: 80 by 30 bounds at scale 1 give 4 by 4 arcs. The left arcs are at x 10
                // and the right arcs at 80 - (4 + 1 + 10) = 65. The top arcs are at y 10 and the
                // bottom arcs at 30 - 15 = 15.
                float arcWidth = rad * 2;
                float arcHeight = rad * 2;

                float leftUpperArcRight = r.Left + skew;
                float rightUpperArcLeft = r.Left + (r.Width - (arcWidth + 1 + skew));
                float upperArcsTop = r.Top + skew;
                float bottomArcsTop = r.Top + (r.Height - (arcHeight + 1 + skew));

                path.AddArc(rightUpperArcLeft, upperArcsTop, arcWidth, arcHeight, 270, 90);
                path.AddArc(rightUpperArcLeft, bottomArcsTop, arcWidth, arcHeight, 360, 90);
                path.AddArc(leftUpperArcRight, bottomArcsTop, arcWidth, arcHeight, 90, 90);
                path.AddArc(leftUpperArcRight, upperArcsTop, arcWidth, arcHeight, 180, 90);
            }

            path.CloseAllFigures();
        }

        /// <summary>
        /// Tabs have no handles.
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
    }

    [Serializable]
    public sealed class TabsInteractionRenderer : DrawingShapeRenderer<TabsInteractionRendererModel>
    {
        /// <summary>
        /// State flag that is set while the tab-width handle is being dragged; SetHandlePos acts
        /// only when it is set.
        /// </summary>
        const int STATE_DRAGGINGVERTEX = 1;

        internal TabsInteractionRenderer(IShape shape, TabsInteractionRendererModel model) : base(shape, model)
        {
        }

        private TabsInteractionRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        /// <summary>
        /// Returns one handle at the vertex. If the shape is not a TabsInteraction the vertex is
        /// PointF.Empty and no handle is returned; a vertex exactly at 0,0 also compares equal to
        /// Empty.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            PointF p = VertexPoint;
            if (p != PointF.Empty)
                return new PointF[] { p };
            return new PointF[0];
        }

        protected override bool HandleContains(int x, int y)
        {
            // A hit anywhere in the 12 by 12 square counts. The drag state is entered only when
            // IsDraggingVertex is also true.
            bool iscaptured = VertexRectangle.Contains(x, y);
            if (iscaptured && IsDraggingVertex)
            {
                SetState(STATE_DRAGGINGVERTEX, true);
            }

            return iscaptured;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGVERTEX))
            {
                // Example: with Left 100 and the handle dragged to x 220, CustomTabWidth becomes
                // 120.
                var so = Shape as TabsInteraction;
                if (so != null)
                    so.CustomTabWidth = p.X - so.Left;
            }
        }

        public override void Commit()
        {
            base.Commit();
            (Shape as TabsInteraction)?.ResetHistory();
        }


        /// <summary>
        /// The top of the boundary between the tab column and the panel, TabWidth to the right of
        /// the interaction's left edge.
        /// </summary>
        private PointF VertexPoint
        {
            get
            {
                var so = Shape as TabsInteraction;
                if (so != null)
                    return new PointF(so.Left + so.TabWidth, so.Top);
                return PointF.Empty;
            }
        }

        private Rectangle VertexRectangle
        {
            get
            {
                var p = Point.Round(VertexPoint);
                // A 12 by 12 square centred on the rounded vertex. For example, a vertex at
                // (100.4, 50.6) rounds to (100, 51) and gives (94, 45, 12, 12).
                return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
            }
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var p = new GraphicsPath();
            // The cast is not null-checked, so this renderer requires a TabsInteraction shape.
            var ti = (Shape as TabsInteraction);
            var painting_unselected = ti.PaintingUnselected;
            var selectedtab = ti.SelectedTab;
            // Export paints the tab chosen for export instead of the one selected in the editor.
            if (e.Contains(PaintState.Export))
                selectedtab = ti.SelectedTabShapeForExport;

            var r = ImagingHelper.NormalizeRectangle(e.Bounds);

            float rad = 3f;
            float arcWidth = rad * 2;
            float arcHeight = rad * 2;

            // rightUpperArcLeft is the panel's left edge, TabWidth in from the left.
            // leftUpperArcRight is where the right-hand corner arcs start, one unit in from the
            // right. Example: Left 0, Width 400 and TabWidth 120 give 120 and 393.
            float rightUpperArcLeft = r.Left + ti.TabWidth;
            float leftUpperArcRight = r.Left + (r.Width - (arcWidth + 1));
            float upperArcsTop = r.Top + 1;
            // This works out to r.Top + r.Height - 7. For Top 0 and Height 200 it gives 1 + (199 -
            // 7) = 193.
            float bottomArcsTop = upperArcsTop + (r.Height - 1 - (arcHeight + 1));
            // A copy of the choices, sorted with VerticalChoiceComparer and then reversed. The
            // checks below rely on this order for the last element and for the first non-selected
            // tab.
            var tabshapes = new List<IShape>(ti.ChoiceShapes);
            tabshapes.Sort(new VerticalChoiceComparer());
            tabshapes.Reverse();


            bool drawupperleft = true;
            // In the unselected pass the panel's top-left corner is skipped when the last tab in
            // the list is the selected one. Otherwise a point half an arc right of the panel edge
            // and a quarter arc, traced from its top end to its left end, start the figure at that
            // corner.
            if (painting_unselected)
            {
                if (tabshapes.Count > 0 && tabshapes[tabshapes.Count - 1] == selectedtab)
                {
                    drawupperleft = false;
                }
                else
                {
                    float x2 = rightUpperArcLeft + arcWidth / 2;
                    p.AddLine(x2, upperArcsTop, x2, upperArcsTop);
                    p.AddArc(rightUpperArcLeft, upperArcsTop, arcWidth, arcHeight, 270, -90);
                }
            }
            else
            {
                // upper right arcs
                p.AddArc(leftUpperArcRight, upperArcsTop, arcWidth, arcHeight, 270, 90);
                p.AddArc(leftUpperArcRight, bottomArcsTop, arcWidth, arcHeight, 360, 90);
            }

            // The panel's lower left part is added only when no tab is selected or the selected
            // tab ends above the interaction's bottom.
            if (selectedtab == null || selectedtab != null && selectedtab.Bottom < ti.Bottom)
            {
                // line between arcs
                if (painting_unselected)
                {
                    if (tabshapes.Count > 0)
                    {
                        // The first non-selected tab in the sorted list supplies a point on the
                        // panel edge at that tab's bottom, which joins the edge to the tab
                        // outlines that follow.
                        IShape last = null;
                        foreach (var tab in tabshapes)
                        {
                            if (tab != selectedtab)
                            {
                                last = tab;
                                break;
                            }
                        }
                        if (last != null)
                        {
                            var x3 = last.Bottom;
                            p.AddLine(rightUpperArcLeft, x3, rightUpperArcLeft, x3);
                        }
                    }
                }
                else
                {
                    // lower left arc
                    p.AddArc(rightUpperArcLeft, bottomArcsTop, arcWidth, arcHeight, 90, 90);
                }
            }

            var drawtopleft = true;
            if (painting_unselected)
            {
                // The explicit cast means every choice shape must be a TabShape, or an
                // InvalidCastException is thrown. Any unselected tab that starts at or above the
                // interaction's top clears drawtopleft.
                foreach (TabShape tab in tabshapes)
                {
                    var c = true;
                    if (tab != selectedtab)
                    {
                        AddTabToPath(p, tab, ti, arcWidth, arcHeight, out c);
                        if (!c)
                            drawtopleft = false;
                    }
                }
            }
            else
            {
                // In the selected pass only the selected tab is outlined. With no selected tab
                // nothing is added and drawtopleft stays true.
                AddTabToPath(p, selectedtab, ti, arcWidth, arcHeight, out drawtopleft);
            }

            // The panel's top-left arc is added only when no outlined tab reaches the top and the
            // unselected pass did not skip that corner.
            if (drawtopleft && drawupperleft)
            {
                p.AddArc(rightUpperArcLeft, upperArcsTop, arcWidth, arcHeight, 180, 90);
            }

            // and the close
            p.CloseAllFigures();
            // Warp runs on the closed figure before the fill, the outline and the transform to the
            // bounds.
            Warp(p, e.Bounds, r);

            FillAndOutlinePath(e, p, r);
            TransformPath(p, e.Bounds);
            SetPath(p);
        }

        /// <summary>
        /// Adds one tab's outline from its bottom-right point, along the bottom, through the
        /// bottom-left and top-left arcs, to its top-right point; the left and top edges are inset
        /// one unit. Example: a tab from (10,20) to (110,50) with 6 by 6 arcs gives (110,50), arcs
        /// at (11,44) and (11,21), then (110,21). drawtopleft is false when the tab's top is at or
        /// above the interaction's top.
        /// </summary>
        private void AddTabToPath(GraphicsPath p, TabShape tab, TabsInteraction ti, float w, float h, out bool drawtopleft)
        {
            drawtopleft = true;
            if (tab != null)
            {
                float tleft = tab.Left + 1;
                float tright = tab.Right;
                float ttop = tab.Top + 1;
                float tbottom = tab.Bottom;
                p.AddLine(tright, tbottom, tright, tbottom);
                p.AddArc(tleft, tbottom - w, w, h, 90, 90);
                p.AddArc(tleft, ttop, w, h, 180, 90);
                p.AddLine(tright, ttop, tright, ttop);
                drawtopleft = (tab.Top > ti.Top);
            }
        }
    }
}
