using System;
using System.Drawing;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// ShapeUtility
    /// </summary>
    public sealed class ShapeUtility
    {
        /// <summary>
        /// Create a new ShapeUtility instance
        /// </summary>
        public ShapeUtility()
        {
        }

        /// <summary>
        /// Draw a rectange in the shape
        /// </summary>
        /// <param name="shape">Shape to modify</param>
        /// <param name="x">starting x position</param>
        /// <param name="y">Starting y position</param>
        /// <param name="width">Width of the rectangle</param>
        /// <param name="height">Height of the rectangle</param>
        public static void AddRectangle(Shape shape, int x, int y, int width, int height)
        {
            // The path is drawn clockwise in screen coordinates from (x,y) and returns to its
            // start. The move record sets no fill or line style.
            shape.Records.Add(new ShapeRecordChange(new Point(x, y)));
            shape.Records.Add(new ShapeRecordStraight(width, 0));
            shape.Records.Add(new ShapeRecordStraight(0, height));
            shape.Records.Add(new ShapeRecordStraight(-width, 0));
            shape.Records.Add(new ShapeRecordStraight(0, -height));
        }

        /// <summary>
        /// Add a circle to the shape
        /// </summary>
        /// <param name="shape">Shape to modify</param>
        /// <param name="x">X position of the circle</param>
        /// <param name="y">Y position of the circle</param>
        /// <param name="r">Radius of the circle</param>
        public static void AddCircle(Shape shape, int x, int y, int r)
        {
            AddElipse(shape, x, y, r, r);
        }

        /// <summary>
        /// Add an elipse to the shape. The SWF file format specification (v7), page 60, holds the information on how to draw this one
        /// </summary>
        /// <param name="shape">Shape to modify</param>
        /// <param name="x">X position of the elipse</param>
        /// <param name="y">Y position of the elipse</param>
        /// <param name="rx">X radius of the elipse</param>
        /// <param name="ry">Y radius of the elipse</param>
        public static void AddElipse(Shape shape, int x, int y, int rx, int ry)
        {


            // The ellipse starts at the rightmost point. Eight 45-degree quadratic segments then
            // go round it in the +y direction.
            shape.Records.Add(new ShapeRecordChange(new Point(x + rx, y)));

            int ax, ay, cx, cy, dx, dy, ex, ey, px, py;
            ax = rx; ay = 0; //anchor, relative to the centre
            // tan(22.5°) is about 0.414, the distance along the tangent from an anchor to the
            // control point for a 45° arc.
            double tan22dot5 = Math.Tan(Math.PI / 8);

            // The loop runs for theta = 45, 90, ..., 360, eight steps, ending back at the start
            // point.
            for (double theta = 45.0; theta <= 360.0; theta += 45.0) //45deg increments
            {
                // radians
                // sin(x) = y/r
                // cos(x) = x/r
                // get the next point around the circle
                px = (int)(rx * Math.Cos((((theta * Math.PI) / 180))));
                py = (int)(ry * Math.Sin((((theta * Math.PI) / 180))));

                // Find the control point that is perpendicular to sweep angle
                dx = px + (int)(rx * tan22dot5 * Math.Cos((((theta - 90.0) * Math.PI) / 180)));
                dy = py + (int)(ry * tan22dot5 * Math.Sin((((theta - 90.0) * Math.PI) / 180)));

                // Find difference between control and anchor
                cx = dx - ax;
                cy = dy - ay;

                // Find difference between current and next anchor
                ex = px - dx;
                ey = py - dy;

                shape.Records.Add(new ShapeRecordCurved(new Size(cx, cy), new Size(ex, ey)));

                // Set current as start of next curve
                ax = px;
                ay = py;
            }


        }
    }
}
