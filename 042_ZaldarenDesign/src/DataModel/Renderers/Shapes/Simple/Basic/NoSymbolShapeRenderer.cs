/*
 * Draws a prohibition sign: an outer ellipse, with two segments of an inner ellipse added as holes
 * so that a ring and a diagonal bar remain. The ring thickness and the bar width both equal the
 * radius in pixels, and the inner ellipse is the bounds shrunk by that amount on every side.
 * AddToPath shifts the inner rectangle's corner-to-centre line sideways by half the thickness in
 * each direction. It stretches both shifted lines across the full height, intersects them with the
 * inner ellipse and turns the intersection points into arc angles. Flipped bounds are built
 * normalized and warped back.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class NoSymbolShapeRenderer : RadiusDrawingShapeRenderer<NoSymbolShapeRendererModel>
    {
        internal NoSymbolShapeRenderer(IShape shape, NoSymbolShapeRendererModel model) : base(shape, model)
        {
        }
        #region Serialzation

        private NoSymbolShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion

        public override float GetMaximumRelativeRadius(RectangleF bounds)
        {
            // The radius is capped at half of the relative dimension supplied by the base class.
            return 0.5f;
        }

        protected override PointF GetRadiusCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            // The radius handle sits on the vertical middle, the radius in pixels in from the left
            // edge.
            return new PointF(r.Left + this.GetRadiusInPixels(r), r.Top + r.Height / 2);
        }

        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float result = relativeDimension;
            // With a negative width the sign is reversed, so the dimension keeps the direction of
            // the mirrored bounds.
            if (bounds.Width < 0)
                result *= -1;
            return result;
        }

        /// <summary>
        /// AddArc measures angles on the ellipse itself, so a parametric angle t is converted with
        /// atan2(sin t·h/w, cos t); for w=200 and h=100, t=45° becomes about 26.57° and t=90° stays
        /// 90°, and results fall in -180..180.
        /// </summary>
        private static float GetEllipticalAngle(RectangleF ellipseRectangle, float sourceAngleDegrees)
        {
            float seekAngle = ImagingHelper.Degree2Radian(sourceAngleDegrees);
            return ImagingHelper.Radian2Degree((float)Math.Atan2(Math.Sin(seekAngle) * ellipseRectangle.Height / ellipseRectangle.Width, Math.Cos(seekAngle)));
        }

        /// <summary>
        /// Finds the unit vector from the top-left corner to the centre and returns the centre
        /// moved width/2 each way along its perpendicular; r=(0,0,80,60) with width 10 has centre
        /// (40,30) and unit (0.8,0.6), giving (43,26) and (37,34).
        /// </summary>
        private static PointF[] GetPointsOffsetFromCenter(RectangleF r, float width)
        {
            PointF start = new PointF(r.Left, r.Top);
            PointF finish = new PointF(r.Left + r.Width / 2, r.Top + r.Height / 2);
            float deltaX = finish.X - start.X;
            float deltaY = finish.Y - start.Y;
            float base_length = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

            // AddToPath calls this only when neither inner size is zero, so base_length is not
            // zero here.
            deltaX /= base_length;
            deltaY /= base_length;

            return new[] { new PointF(finish.X + (width / 2) * deltaY, finish.Y - (width / 2) * deltaX), new PointF(finish.X - (width / 2) * deltaY, finish.Y + (width / 2) * deltaX) };
        }

        /// <summary>
        /// Linear interpolation: an amount of 0 returns start and 1 returns end.
        /// </summary>
        private static PointF InterpolateBetweenPoints(PointF start, PointF end, float amount)
        {
            float deltaX = (end.X - start.X);
            float deltaY = (end.Y - start.Y);

            return new PointF(start.X + amount * deltaX, start.Y + amount * deltaY);
        }

        /// <summary>
        /// Substitutes pointOne + t·U into the axis-aligned ellipse equation to get the quadratic
        /// U_V_Scaled·t² + 2·V_V_Scaled·t + V_V_Scaled1 = 0 and keeps only roots with t in 0..1, so
        /// 0, 1 or 2 points come back, ordered from pointOne toward pointTwo.
        /// </summary>
        private PointF[] GetPointsOfIntersection(PointF ellipseCenter, float rX, float rY, PointF pointOne, PointF pointTwo)
        {
            PointF P_p_sub_one = ellipseCenter;
            PointF P_p_sub_two = pointOne;
            PointF P_p_sub_three = pointTwo;

            PointF U = new PointF(P_p_sub_three.X - P_p_sub_two.X, P_p_sub_three.Y - P_p_sub_two.Y);
            PointF V = new PointF(P_p_sub_two.X - P_p_sub_one.X, P_p_sub_two.Y - P_p_sub_one.Y);
            PointF V_Scaled = new PointF(U.X / (rX * rX), U.Y / (rY * rY));
            PointF V_Scaled_V = new PointF(V.X / (rX * rX), V.Y / (rY * rY));
            float U_V_Scaled = U.X * V_Scaled.X + U.Y * V_Scaled.Y;
            float V_V_Scaled = U.X * V_Scaled_V.X + U.Y * V_Scaled_V.Y;
            double V_V_Scaled1 = V.X * V_Scaled_V.X + V.Y * V_Scaled_V.Y - 1;
            // The quarter-discriminant is worked for a centre of (0,0), rX=rY=10 and a segment
            // from (-20,0) to (20,0): U=(40,0), coefficients 16, -8 and 3, giving 64-48=16.
            double root = V_V_Scaled * V_V_Scaled - U_V_Scaled * V_V_Scaled1;

            if (root < 0)
            {
                //no intersection
                return new PointF[0];
            }
            else if (root > 0)
            {
                double root_sqrt = Math.Sqrt(root);
                // Continuing that example: sqrt 4 gives t_a=(8-4)/16=0.25, the point (-10,0), and
                // t_b=0.75, the point (10,0).
                double t_a = (-V_V_Scaled - root_sqrt) / U_V_Scaled;
                double t_b = (-V_V_Scaled + root_sqrt) / U_V_Scaled;

                // When both roots fall outside 0..1, the ellipse meets the segment's line only
                // beyond the segment's ends, so no points are returned.
                if ((t_a < 0 || 1 < t_a) && (t_b < 0 || 1 < t_b))
                {
                    if ((t_a < 0 && t_b < 0) || (t_a > 1))
                    {
                        //no intersection
                        return new PointF[0];
                    }
                    else
                        return new PointF[0];
                }
                else
                {
                    List<PointF> result = new List<PointF>();
                    if (0 <= t_a && t_a <= 1)
                        result.Add(InterpolateBetweenPoints(P_p_sub_two, P_p_sub_three, (float)t_a));
                    if (0 <= t_b && t_b <= 1)
                        result.Add(InterpolateBetweenPoints(P_p_sub_two, P_p_sub_three, (float)t_b));
                    return result.ToArray();
                }
            }
            else
            {
                // A zero discriminant is the tangent case, which gives a single root.
                float t_a = -V_V_Scaled / U_V_Scaled;
                if (0 <= t_a && t_a <= 1)
                    return new[] { InterpolateBetweenPoints(P_p_sub_two, P_p_sub_three, t_a) };
                else
                    return new PointF[0];
            }
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF nr = ImagingHelper.NormalizeRectangle(bounds);
            // The outer ellipse is the full shape; everything added below is cut out of it.
            path.AddEllipse(nr);
            float radiuspix = this.GetRadiusInPixels(nr);
            RectangleF inflatedSlashBounds = nr;
            // Shrinking by the radius on every side leaves the inner ellipse, whose edge is the
            // inside of the ring.
            inflatedSlashBounds.Inflate(-radiuspix, -radiuspix);
            if (!FloatingPointHelper.Equal(inflatedSlashBounds.Width, 0) && !FloatingPointHelper.Equal(inflatedSlashBounds.Height, 0))
            {
                PointF[] offsetPt = GetPointsOffsetFromCenter(inflatedSlashBounds, radiuspix);
                PointF center = new PointF(nr.Left + nr.Width / 2.0f, nr.Top + nr.Height / 2.0f);
                float rX = inflatedSlashBounds.Width / 2.0f;
                float rY = inflatedSlashBounds.Height / 2.0f;

                PointF offsetpt_start_one = offsetPt[0];
                PointF offsetpt_start_two = offsetPt[1];
                // Each shifted line is extended at slope width/height in x per y (parallel to the
                // inner diagonal) to the outer top and bottom edges, so it fully crosses the inner
                // ellipse.
                PointF offset_point_one = new PointF((inflatedSlashBounds.Width / inflatedSlashBounds.Height) * (nr.Top - offsetpt_start_one.Y) + offsetpt_start_one.X, (float)(nr.Top));
                PointF offset_point_two = new PointF((inflatedSlashBounds.Width / inflatedSlashBounds.Height) * (nr.Bottom - offsetpt_start_one.Y) + offsetpt_start_one.X, nr.Bottom);
                PointF offset_point_three = new PointF((inflatedSlashBounds.Width / inflatedSlashBounds.Height) * (nr.Top - offsetpt_start_two.Y) + offsetpt_start_two.X, (float)(nr.Top));
                PointF offset_point_four = new PointF((inflatedSlashBounds.Width / inflatedSlashBounds.Height) * (nr.Bottom - offsetpt_start_two.Y) + offsetpt_start_two.X, nr.Bottom);

                // Each segment runs from its bottom point to its top point, so index 0 of the
                // result is the lower intersection and index 1 is the upper one.
                PointF[] intersection_pt_one = this.GetPointsOfIntersection(center, rX, rY, offset_point_two, offset_point_one);
                PointF[] intersection_pt_two = this.GetPointsOfIntersection(center, rX, rY, offset_point_four, offset_point_three);

                // The bar is cut only when both shifted lines cross the inner ellipse twice;
                // otherwise only the outer ellipse remains.
                if (intersection_pt_one.Length == 2 && intersection_pt_two.Length == 2)
                {
                    using (GraphicsPath patharc = new GraphicsPath())
                    {
                        // Acos recovers the parametric angle from x alone, in 0..180°; subtracting
                        // it from 360 moves the upper point, which lies above the centre in screen
                        // coordinates, into 180..360°.
                        float arcstart = ImagingHelper.Radian2Degree((float)Math.Acos((intersection_pt_one[1].X - center.X) / rX));
                        arcstart = 360 - arcstart;
                        float arcend = ImagingHelper.Radian2Degree((float)Math.Acos((intersection_pt_one[0].X - center.X) / rX));
                        arcend = 360 + arcend;
                        float start = GetEllipticalAngle(inflatedSlashBounds, arcstart);
                        float end = GetEllipticalAngle(inflatedSlashBounds, arcend);
                        patharc.AddArc(inflatedSlashBounds.Left, inflatedSlashBounds.Top, inflatedSlashBounds.Width, inflatedSlashBounds.Height, start, end - start);
                        // Closing the figure adds the straight chord between the two
                        // intersections, which becomes one edge of the bar.
                        patharc.CloseFigure();

                        arcstart = ImagingHelper.Radian2Degree((float)Math.Acos((intersection_pt_two[0].X - center.X) / rX));
                        arcend = ImagingHelper.Radian2Degree((float)Math.Acos((intersection_pt_two[1].X - center.X) / rX));
                        arcend = 360 - arcend;
                        float end1Ellipse_1 = GetEllipticalAngle(inflatedSlashBounds, arcstart);
                        float end1Ellipse_2 = GetEllipticalAngle(inflatedSlashBounds, arcend);
                        float arcdiff = 360 + end1Ellipse_2 - end1Ellipse_1;
                        patharc.AddArc(inflatedSlashBounds.Left, inflatedSlashBounds.Top, inflatedSlashBounds.Width, inflatedSlashBounds.Height, end1Ellipse_1, arcdiff);
                        patharc.CloseFigure();

                        // The segments are reversed before being appended, so they run against the
                        // outer ellipse's direction and act as holes.
                        patharc.Reverse();
                        path.AddPath(patharc, false);
                    }
                }
            }
            if (!bounds.Equals(nr))
            {
                // The three points map nr's top-left, top-right and bottom-left corners onto the
                // raw bounds, so a negative width or height mirrors the finished shape.
                path.WarpPath(new[] { new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top), new PointF(bounds.Left, bounds.Bottom) }, nr);
            }
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF r = e.Bounds;
            // Writing the shrunk rectangle back into e.Bounds means the fill, the transform and
            // any later reader of e see a rectangle one pixel narrower and shorter.
            --r.Width;
            --r.Height;
            e.Bounds = r;
            AddToPath(path, e.Bounds);
            RectangleF nr = ImagingHelper.NormalizeRectangle(e.Bounds);
            FillAndOutlinePath(e, path, nr);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }
    }
}
