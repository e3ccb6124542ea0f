using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// Vector drawing of a stage object: its drawing commands, written in their compact form,
    /// and the bounds they cover.
    /// </summary>
    public sealed class bwVectorData : bwInfiniteLifetimeMarshalByRefObject, bwIAccessibilityData
    {
        public const string XML_NODE_NAME = "vectordata";

        [XmlIgnore]
        [JsonIgnore]
        public List<VectorCommand> Commands { get; } = new List<VectorCommand>();

        /// <summary>
        /// The commands in their compact form, one after another.
        /// </summary>
        [XmlAttribute("path")]
        [JsonProperty(PropertyName = "path")]
        public string Path
        {
            get { return Commands.Count > 0 ? string.Concat(Commands.Select(command => command.ToString())) : path; }
            set { path = value; }
        }

        [XmlAttribute("text")]
        [JsonIgnore]
        public string Text { get; set; }

        [XmlAttribute("left")]
        [JsonProperty(PropertyName = "left")]
        public int Left { get; set; }

        [XmlAttribute("top")]
        [JsonProperty(PropertyName = "top")]
        public int Top { get; set; }

        [XmlAttribute("right")]
        [JsonProperty(PropertyName = "right")]
        public int Right { get; set; }

        [XmlAttribute("bottom")]
        [JsonProperty(PropertyName = "bottom")]
        public int Bottom { get; set; }

        /// <summary>
        /// The widest stroke drawn, which reaches out of the bounds by its width.
        /// </summary>
        [XmlAttribute("maxlinewidth")]
        [JsonProperty(PropertyName = "maxlinewidth")]
        public int MaxLineWidth { get; set; }

        [XmlAttribute("alttext")]
        [JsonIgnore]
        public string AltText { get; set; }

        /// <summary>
        /// Text drawn the same in every language, so it is written once for all of them.
        /// </summary>
        [XmlAttribute("common")]
        [JsonProperty(PropertyName = "common")]
        public bool Common { get; set; }

        [XmlElement("altTextL10nRef")]
        [JsonProperty(PropertyName = "altTextL10nRef", NullValueHandling = NullValueHandling.Ignore)]
        public bwLanguageTextReference AltTextRef { get; set; }

        [JsonProperty(PropertyName = "altTextOverridesText")]
        public bool AltTextOverridesText { get; set; }

        /// <summary>
        /// The flag is written only when true, so false is the implied default for readers.
        /// </summary>
        public bool ShouldSerializeAltTextOverridesText()
        {
            return AltTextOverridesText;
        }

        [XmlAttribute("lmstext")]
        [JsonProperty(PropertyName = "lmstext", NullValueHandling = NullValueHandling.Ignore)]
        public string LMSText { get; set; }

        /// <summary>
        /// Widens the bounds to take in those of the text drawn on top.
        /// </summary>
        public void AdjustBounds(bwVectorData text)
        {
            Left = Math.Min(Left, text.Left);
            Top = Math.Min(Top, text.Top);
            Right = Math.Max(Right, text.Right);
            Bottom = Math.Max(Bottom, text.Bottom);
        }

        /// <summary>
        /// Widens the bounds to take in the rectangle.
        /// </summary>
        public void AdjustBounds(RectangleF bounds) => Include(bounds);

        /// <summary>
        /// Makes the bounds those of the drawing rotated by the angle (degrees) around the point.
        /// </summary>
        public void AdjustRotation(float rotation, double xPos, double yPos)
        {
            if (rotation == 0)
            {
                return;
            }

            var radians = rotation * Math.PI / 180.0;
            var cos = Math.Cos(radians);
            var sin = Math.Sin(radians);
            var corners = new[] { (Left, Top), (Right, Top), (Right, Bottom), (Left, Bottom) }
                .Select(corner => (X: xPos + ((corner.Item1 - xPos) * cos) - ((corner.Item2 - yPos) * sin),
                                   Y: yPos + ((corner.Item1 - xPos) * sin) + ((corner.Item2 - yPos) * cos)))
                .ToList();

            Left = (int)Math.Floor(corners.Min(c => c.X));
            Top = (int)Math.Floor(corners.Min(c => c.Y));
            Right = (int)Math.Ceiling(corners.Max(c => c.X));
            Bottom = (int)Math.Ceiling(corners.Max(c => c.Y));
        }

        #region Drawing

        /// <summary>
        /// Starts a new shape; later fills and strokes belong to it.
        /// </summary>
        public void CreateShape(bool hotArea = false, float scale = 1f, bool allowadjust = false, bool fillPerPath = false)
        {
            Commands.Add(new CreateShape { HotArea = hotArea, Scale = scale });
        }

        public void CreateShapeShadow(float distance = 0, float angle = 0, int color = 0, int alpha = 100,
            int blurX = 0, int blurY = 0, int strength = 1, int quality = 1, bool inner = false)
        {
            Commands.Add(new CreateShapeShadow
            {
                Distance = distance, Angle = angle, Color = color, Alpha = alpha, BlurX = blurX, BlurY = blurY,
                Strength = strength, Quality = quality, Inner = inner, Scale = 1f,
            });
        }

        public void SetDefaultShapeHot() => Commands.Add(new DefaultShapeHot());

        public void DisablePixelHinting() => Commands.Add(new DisablePixelHinting());

        /// <summary>
        /// Fills the next paths with the fill that was started last.
        /// </summary>
        public void StartFill() => Commands.Add(new RepeatFill());

        /// <summary>
        /// Starts a solid fill; without an alpha (percent) the colour's own alpha is taken.
        /// </summary>
        public void StartSolidFill(Color color = default, int alpha = -1)
        {
            Commands.Add(new StartSolidFill { Color = ToRgb(color), Alpha = alpha >= 0 ? alpha : ToPercent(color.A) });
        }

        public void StartGradientFill(eGradientType gradientType, int x, int y, int width, int height, float rotation,
            int[] colors, int[] alphas, int[] stops)
        {
            var fill = new StartGradientFill
            {
                GradientType = gradientType, X = x, Y = y, Width = width, Height = height, Rotation = rotation,
            };
            for (var i = 0; i < colors.Length; i++)
            {
                fill.AddStop(colors[i], alphas[i], stops[i]);
            }

            Commands.Add(fill);
        }

        public void StartBitmapFill(string id, int x, int y, int width, int height, int tx, int ty, float rotation,
            float scaleX, float scaleY, int alpha)
        {
            Commands.Add(new StartBitmapFill
            {
                Id = id, X = x, Y = y, Width = width, Height = height, Tx = tx, Ty = ty, Rotation = rotation,
                ScaleX = scaleX, ScaleY = scaleY, Alpha = alpha,
            });
        }

        public void EndFill() => Commands.Add(new EndFill());

        /// <summary>
        /// Strokes the next paths with the line style that was set last.
        /// </summary>
        public void SetLineStyle() => Commands.Add(new RepeatLineStyle());

        public void SetLineStyle(int width, Color color, eLineCapType capType = eLineCapType.round,
            eLineJoinType joinType = eLineJoinType.round, eLineScaleMode scaleMode = eLineScaleMode.normal)
        {
            Commands.Add(new SetLineStyle
            {
                LineWidth = width, Color = ToRgb(color), Alpha = ToPercent(color.A),
                CapType = capType, JoinType = joinType, ScaleMode = scaleMode,
            });
            MaxLineWidth = Math.Max(MaxLineWidth, width);
        }

        public void SetGradientLineStyle(int width, eGradientType gradientType, int x, int y, int w, int h,
            float rotation, int[] colors, int[] alphas, int[] stops, eLineCapType capType = eLineCapType.round,
            eLineJoinType joinType = eLineJoinType.round, eLineScaleMode scaleMode = eLineScaleMode.normal)
        {
            var line = new SetGradientLineStyle
            {
                LineWidth = width, CapType = capType, JoinType = joinType, ScaleMode = scaleMode,
                GradientType = gradientType, X = x, Y = y, Width = w, Height = h, Rotation = rotation,
            };
            for (var i = 0; i < colors.Length; i++)
            {
                line.AddStop(colors[i], alphas[i], stops[i]);
            }

            Commands.Add(line);
            MaxLineWidth = Math.Max(MaxLineWidth, width);
        }

        public void ClearLineStyle() => Commands.Add(new ClearLineStyle());

        public void ClosePath() => Commands.Add(new ClosePath());

        public void EndPath() => Commands.Add(new EndPath());

        public void DrawLine(PointF from, PointF to) => DrawLine(from.X, from.Y, to.X, to.Y);

        public void DrawLine(float x1, float y1, float x2, float y2)
        {
            Commands.Add(new DrawLine { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 });
            Include(x1, y1);
            Include(x2, y2);
        }

        public void DrawLines(IEnumerable<PointF> points) => AddPoints(new DrawLines(), points);

        public void DrawPolygon(IEnumerable<PointF> points) => AddPoints(new DrawPolygon(), points);

        /// <summary>
        /// A curve through the points; the player draws it with its own tension.
        /// </summary>
        public void DrawCurve(IEnumerable<PointF> points, float tension = 0.5f) => AddPoints(new DrawCurve(), points);

        public void DrawClosedCurve(IEnumerable<PointF> points, float tension = 0.5f) => AddPoints(new DrawClosedCurve(), points);

        public void DrawRectangle(RectangleF rect, string refId = null)
        {
            Commands.Add(new DrawRectangle { X = rect.X, Y = rect.Y, Width = rect.Width, Height = rect.Height, RefId = refId });
            Include(rect);
        }

        public void DrawEllipse(RectangleF rect) => DrawEllipse(rect.X, rect.Y, rect.Width, rect.Height);

        public void DrawEllipse(float x, float y, float width, float height)
        {
            Commands.Add(new DrawEllipse { X = x, Y = y, Width = width, Height = height });
            Include(new RectangleF(x, y, width, height));
        }

        /// <summary>
        /// An arc of the ellipse in the rectangle, from the start angle through the sweep (degrees,
        /// clockwise from the x axis as GDI+ measures them), drawn as a polyline.
        /// </summary>
        public void DrawArc(float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            float rx = width / 2, ry = height / 2, cx = x + rx, cy = y + ry;
            var steps = Math.Max(2, (int)Math.Ceiling(Math.Abs(sweepAngle) / 10));
            var points = new PointF[steps + 1];
            for (var i = 0; i <= steps; i++)
            {
                var angle = (startAngle + (sweepAngle * i / steps)) * Math.PI / 180.0;
                var t = Math.Atan2(rx * Math.Sin(angle), ry * Math.Cos(angle));
                points[i] = new PointF((float)(cx + (rx * Math.Cos(t))), (float)(cy + (ry * Math.Sin(t))));
            }

            DrawLines(points);
        }

        /// <summary>
        /// Draws a GDI+ path (its points and point types): each figure becomes a polyline, its Bezier
        /// segments flattened, and a closed figure ends with a ClosePath that carries the fill mode.
        /// </summary>
        public void DrawPath(RectangleF bounds, PointF[] points, byte[] types, FillMode? fillMode = null)
        {
            var figure = new List<PointF>();
            for (var i = 0; i < points.Length; i++)
            {
                var type = (PathPointType)(types[i] & (byte)PathPointType.PathTypeMask);
                if (type == PathPointType.Start)
                {
                    EndFigure(figure, false, fillMode);
                    figure.Add(points[i]);
                }
                else if (type == PathPointType.Bezier && i + 2 < points.Length)
                {
                    var start = figure.Count > 0 ? figure[figure.Count - 1] : points[i];
                    for (var step = 1; step <= BezierSteps; step++)
                    {
                        figure.Add(Bezier(start, points[i], points[i + 1], points[i + 2], (float)step / BezierSteps));
                    }

                    i += 2;
                }
                else
                {
                    figure.Add(points[i]);
                }

                if ((types[i] & (byte)PathPointType.CloseSubpath) != 0)
                {
                    EndFigure(figure, true, fillMode);
                }
            }

            EndFigure(figure, false, fillMode);
            Include(bounds);
        }

        public void AddImage(string id, float x, float y, float scaleX = 1, float scaleY = 1, int alpha = 100, bool hotArea = false)
        {
            Commands.Add(new AddImage { Id = id, X = x, Y = y, ScaleX = scaleX, ScaleY = scaleY, Alpha = alpha });
        }

        public void AddText(string id, float x, float y, float rotation = 0, bool shadow = false, bool placeholder = false)
        {
            Commands.Add(new AddText { Id = id, XPos = x, YPos = y, Rotation = rotation, Shadow = shadow });
            if (placeholder)
            {
                AddTextPlaceholder();
            }
        }

        public void AddTextPlaceholder() => Commands.Add(new AddTextPlaceholder());

        /// <summary>
        /// Drops every command and the bounds, leaving no drawing.
        /// </summary>
        public void ClearAll()
        {
            Commands.Clear();
            path = null;
            hasBounds = false;
            Left = Top = Right = Bottom = MaxLineWidth = 0;
        }

        private void AddPoints(DrawLines command, IEnumerable<PointF> points)
        {
            foreach (var point in points)
            {
                command.AddPoint(point);
                Include(point.X, point.Y);
            }

            Commands.Add(command);
        }

        private void EndFigure(List<PointF> figure, bool closed, FillMode? fillMode)
        {
            if (figure.Count > 0)
            {
                AddPoints(new DrawLines(), figure);
                if (closed)
                {
                    Commands.Add(new ClosePath(fillMode));
                }
            }

            figure.Clear();
        }

        private static PointF Bezier(PointF p0, PointF p1, PointF p2, PointF p3, float t)
        {
            var u = 1 - t;
            float a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
            return new PointF((a * p0.X) + (b * p1.X) + (c * p2.X) + (d * p3.X), (a * p0.Y) + (b * p1.Y) + (c * p2.Y) + (d * p3.Y));
        }

        private void Include(RectangleF rect)
        {
            Include(Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom));
            Include(Math.Max(rect.Left, rect.Right), Math.Max(rect.Top, rect.Bottom));
        }

        /// <summary>
        /// Widens the bounds to take in the point; the first point drawn sets them.
        /// </summary>
        private void Include(float x, float y)
        {
            if (!hasBounds)
            {
                Left = (int)Math.Floor(x);
                Top = (int)Math.Floor(y);
                Right = (int)Math.Ceiling(x);
                Bottom = (int)Math.Ceiling(y);
                hasBounds = true;
                return;
            }

            Left = Math.Min(Left, (int)Math.Floor(x));
            Top = Math.Min(Top, (int)Math.Floor(y));
            Right = Math.Max(Right, (int)Math.Ceiling(x));
            Bottom = Math.Max(Bottom, (int)Math.Ceiling(y));
        }

        private static int ToRgb(Color color) => (color.R << 16) | (color.G << 8) | color.B;

        private static int ToPercent(byte alpha) => (int)(100f * (alpha / 255f));

        private const int BezierSteps = 8;

        private bool hasBounds;

        #endregion

        private string path;
    }
}
