using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design
{
    /// <summary>
    /// Represents a gradient.
    /// </summary>
    [System.Serializable]

    public class Gradient : AppearanceExtenderProvider, IGradient, IHistoryData, ISerializable, IXElementCreator,
        IAssignData, IUndoRedoObject, IDisposable, IGradientPrivateData
    {
        private bool updating;

        private EffectType effecttype;

        public override void Change(bool restore = false)
        {
            // While updating is set, bulk field writes (reset, construction) must not fire change
            // notification or change the appearance's fill or line type.
            if (!updating)
            {
                base.Change(restore);

                if (!restore)
                {
                    // An edit switches the owning appearance to gradient fill or line, but never
                    // during undo/redo, which restores that type itself.
                    if (Appearance != null && UndoManager?.IsUndoingOrRedoing != true)
                    {
                        if (EffectType == EffectType.Fill)
                            Appearance.FillType = FillType.Gradient;
                        else
                            Appearance.LineType = LineType.Gradient;
                    }
                    // Assigning Type to itself has no effect, because the setter returns when the
                    // value is unchanged.
                    Type = Type; // dummy
                }
            }
        }

        #region Properties

        [XmlAttribute("effectType")]
        public EffectType EffectType
        {
            get
            {
                return effecttype;
            }
            set
            {
                effecttype = value;
            }
        }

        public void FlattenHierarchy(DrawingTheme drawingTheme, bool keepInherited)
        {
            // With keepInherited set, an inheriting gradient keeps taking its stops from the theme
            // instead of freezing them.
            if (keepInherited && type == GradientType.Default)
                return;

            foreach (var stop in Stops)
            {
                if (!stop.Color.IsEmpty)
                    stop.FlattenHierarchy(drawingTheme);
            }
        }

        /// <summary>
        /// Returns the default appearance that mirrors another appearances gradient settings.
        /// </summary>
        private IAppearance GetDefaultAppearance()
        {
            return GetDefaultAppearance(EffectType == EffectType.Fill ? AppearanceDefault.Fill : AppearanceDefault.Line);
        }

        [XmlIgnore]
        public GradientType Type
        {
            get
            {
                // Inherit means the value comes from the theme's default fill or line gradient,
                // and Linear is used when there is no default appearance.
                if (type == GradientType.Default)
                {
                    var appearance = GetDefaultAppearance();

                    if (appearance != null)
                    {
                        return EffectType == EffectType.Fill ?
                               appearance.GradientFill.Type : appearance.GradientLine.Type;
                    }
                    return GradientType.Linear;
                }
                return type;
            }
            set
            {
                if (type != value)
                {
                    RegisterUndo(old => Type = old, type);

                    type = value;

                    Change();
                }
            }
        }

        protected virtual IGradient GetDefaultGradient()
        {
            var appearance = GetDefaultAppearance();

            if (appearance is null)
            {
                return null;
            }

            return EffectType == EffectType.Fill ? appearance.GradientFill : appearance.GradientLine;

        }

        protected virtual IGradient GetParentGradientFill(IAppearance a)
        {
            return a.GradientFill;
        }


        [XmlIgnore]
        public GradientStyle Style
        {
            get
            {
                if (style == GradientStyle.Default)
                {
                    // Background1 is used when there is no default gradient to inherit the style
                    // from.
                    return GetDefaultGradient()?.Style ?? GradientStyle.Linear;
                }
                return style;
            }
            set
            {
                if (style != value)
                {
                    RegisterUndo(old => Style = old, style);

                    style = value;

                    Change();
                }
            }
        }
        [XmlIgnore]
        public float Angle
        {
            get
            {
                // float.MaxValue marks an unset angle, which inherits from the default appearance
                // or else uses 90.
                if (FloatingPointHelper.Equal(angle, float.MaxValue))
                {
                    var appearance = GetDefaultAppearance();

                    if (appearance != null)
                    {
                        return EffectType == EffectType.Fill ?
                               appearance.GradientFill.Angle : appearance.GradientLine.Angle;
                    }

                    return 90;
                }
                return angle;
            }
            set
            {
                // The angle is kept between 0 and 359.9 so that 360 is never stored separately
                // from 0.
                MathEx.Constrain(ref value, 0, 359.9f);

                if (!FloatingPointHelper.Equal(angle, value))
                {
                    float temp = value;

                    PointF center;

                    // Only the whole diagonal angles anchor a corner center, because the cast
                    // truncates the angle. For example, 225.7 still maps to (1,1), and every other
                    // angle recentres to the middle.
                    switch ((int) temp)
                    {
                        case 225:
                            center = new PointF(1, 1);
                            break;
                        case 315:
                            center = new PointF(0, 1);
                            break;
                        case 135:
                            center = new PointF(1, 0);
                            break;
                        case 45:
                            center = new PointF(0, 0);
                            break;
                        default:
                            center = new PointF(.5f, .5f);
                            break;
                    }

                    SetAngleValues((temp, center));
                }
            }
        }

        void SetAngleValues((float angle, PointF center) values)
        {
            // The old angle and center are recorded as one undo step, so undo restores them
            // together through this same method.
            RegisterUndo(SetAngleValues, (angle, centerpoint));

            angle = values.angle;
            centerpoint = values.center;

            Change();
        }

        /// <summary>
        /// The center pixel of the path gradient
        /// </summary>
        [XmlIgnore]
        public PointF CenterPoint
        {
            get
            {
                // Path gradients always center in the middle of the shape, whatever centerpoint
                // holds.
                if (Type == GradientType.Path)
                    return new PointF(.5f, .5f);

                var p = centerpoint;

                // (-1,-1) marks an unset center, which inherits from the default appearance or
                // else falls back to the corner (1,1).
                if (p.X == -1 && p.Y == -1)
                {
                    var appearance = GetDefaultAppearance();

                    if (appearance != null)
                    {
                        return EffectType == EffectType.Fill ?
                               appearance.GradientFill.CenterPoint : appearance.GradientLine.CenterPoint;
                    }

                    return new PointF(1, 1);
                }

                return centerpoint;
            }
            set
            {
                if (centerpoint != value)
                {
                    RegisterUndo(old => CenterPoint = old, centerpoint);

                    centerpoint = value;

                    Change();
                }
            }
        }

        [XmlIgnore]
        public Rectangle FillToRect
        {
            get
            {
                // An empty rectangle marks "unset" and inherits.
                if (filltorect.IsEmpty)
                {
                    var appearance = GetDefaultAppearance();

                    if (appearance != null)
                    {
                        return EffectType == EffectType.Fill ?
                               appearance.GradientFill.FillToRect : appearance.GradientLine.FillToRect;
                    }

                    return Rectangle.Empty;
                }
                return filltorect;
            }
            set
            {
                // Unlike the other setters, this one does not call Change().
                if (filltorect != value)
                {
                    RegisterUndo(old => FillToRect = old, filltorect);

                    filltorect = value;
                }
            }
        }

        [XmlIgnore]
        public bool RotateWithShape
        {
            get
            {
                if (rotatewithshape != BoolState.Indeterminate)
                    return rotatewithshape == BoolState.True;
                var default_ = GetDefaultGradient();
                // When neither this gradient nor a default sets RotateWithShape, it counts as
                // true.
                return default_?.RotateWithShape != false;
            }
            set
            {
                var newValue = value.ToBoolState();

                if (rotatewithshape != newValue)
                {
                    RegisterUndo(old => RotateWithShape = old, rotatewithshape == BoolState.True);

                    rotatewithshape = newValue;

                    Change();
                }
            }
        }

        /// <summary>
        /// The public fields below hold the raw values, including inherit markers. The properties
        /// above resolve those markers.
        /// </summary>
        [XmlAttribute("angle")]
        public float angle = float.MaxValue;

        [XmlElement("centerPt")]
        public PointF centerpoint = new PointF(-1, -1);

        [XmlElement("fillToRect")]
        public Rectangle filltorect = Rectangle.Empty;

        [XmlAttribute("type")]
        public GradientType type;

        [XmlAttribute("style")]
        public GradientStyle style;

        [XmlAttribute("rotWithShape")]
        public BoolState rotatewithshape = BoolState.Indeterminate;

        [XmlArray("gsLst")]
        [XmlArrayItem("gs")]
        public GradientStopCollection stops;



        #endregion

        #region Fill chainging

        public override void Reset()
        {
            base.Reset();
            SetDefaultValues((Array.Empty<IGradientStop>(), GradientType.Default, GradientStyle.Default, float.MaxValue,
                              BoolState.Indeterminate, new PointF(-1, -1), Rectangle.Empty));
        }

        private void SetDefaultValues((IGradientStop[], GradientType, GradientStyle, float, BoolState, PointF, Rectangle)
            values)
        {
            // Saving the current raw state first lets undo call this method again with the old
            // values.
            RegisterUndo(SetDefaultValues,
                             (stops.ToArray(), type, style, angle, rotatewithshape, centerpoint, filltorect));

            updating = true;
            try
            {
                // The fields are written straight so the setters don't each register undo or fire
                // Change.
                stops.Clear();
                stops.AddRange(values.Item1);
                type = values.Item2;
                style = values.Item3;
                angle = values.Item4;
                rotatewithshape = values.Item5;
                centerpoint = values.Item6;
                filltorect = values.Item7;
            }
            finally
            {
                updating = false;
            }
        }

        public void AddStop(int position, ThemeColor color)
        {
            stops.Add(position, color);
        }

        public void SetStops(params (int position, ThemeColor color)[] newStops)
        {
            // BeginUpdate and EndUpdate group the rebuild so that an empty list is never left
            // behind if adding fails.
            stops.BeginUpdate();

            try
            {
                stops.Clear();
                foreach (var stop in newStops)
                    AddStop(stop.position, stop.color);
                // An empty or single-item newStops still ends with the minimum number of stops the
                // collection requires.
                stops.EnsureMinimumStops();
            }
            finally
            {
                stops.EndUpdate();
            }
        }

        #endregion

        public Gradient(EffectType effectType) :
            this(null, effectType)
        {
        }

        [XmlIgnore]
        public IGradientStops Stops
        {
            get
            {
                // An inheriting gradient copies the default stops into its own collection on each
                // read, so callers always get the same instance. It copies only when the content
                // differs.
                if (type == GradientType.Default)
                {
                    IGradientStops gstops = null;
                    var appearance = GetDefaultAppearance();

                    if (appearance != null)
                    {
                        gstops = EffectType == EffectType.Fill ?
                                 GetParentGradientFill(appearance).Stops :
                                 appearance.GradientLine.Stops;
                    }

                    if (gstops != null)
                    {
                        gstops.EnsureMinimumStops();
                    }

                    if (gstops != null && !gstops.Equals(stops))
                    {
                        stops.CopyFrom(gstops);
                    }
                }
                return stops;
            }
            set
            {
                // Only a GradientStopCollection is stored. Any other IGradientStops implementation
                // becomes null.
                if (!ReferenceEquals(stops, value))
                {
                    RegisterUndo(old => Stops = old, stops);

                    stops = value as GradientStopCollection;

                    // Explicit stops cancel any colour scheme override on the owning appearance.
                    if (Appearance != null)
                        Appearance.ColorSchemeOverride = ThemeColorScheme.Default;
                }
            }
        }

        #region Paint Fills

        private sealed class BlendItem
        {
            public float Position { get; private set; }

            public Color Color { get; private set; }

            public BlendItem(float p, Color c)
            {
                Position = p;
                Color = c;
            }
        }

        /// <summary>
        /// The stop positions in a linear or radial gradient are a fraction of the length along the gradient path
        /// </summary>
        static ColorBlend GetColorBlend(IReadOnlyList<IGradientStop> stops, DrawingTheme drawingTheme, float alphaMultiplier)
        {
            if (stops is null)
            {
                throw new ArgumentNullException(nameof(stops));
            }

            if (drawingTheme.ThemeColors is null)
            {
                throw new ArgumentNullException(nameof(drawingTheme.ThemeColors));
            }

            List<Tuple<float, Color>> _stops = new List<Tuple<float, Color>>();
            float p = -1;

            foreach (var stop in stops)
            {
                // Positions are clamped so they never decrease, because ColorBlend needs ascending
                // positions. For example, stops at 40 then 20 become 0.4, 0.4.
                float position = Math.Max((float)stop.Position / 100, p);

                _stops.Add(new Tuple<float, Color>(position, stop.Color.ToColor(drawingTheme)));

                p = position;
            }
            return GetColorBlend(_stops.ConvertAll(stop => stop.Item1).ToArray(),
                                 _stops.ConvertAll(stop => stop.Item2).ToArray(), alphaMultiplier);
        }

        internal static ColorBlend GetColorBlend(IList<float> positions, IList<Color> colors, float alphaMultiplier = 1)
        {
            if (positions is null)
            {
                throw new ArgumentNullException(nameof(positions));
            }

            if (colors is null)
            {
                throw new ArgumentNullException(nameof(colors));
            }

            List<BlendItem> stops = new List<BlendItem>();

            // GDI+ interpolation colours must begin at 0 and end at 1. Missing ends repeat the
            // first or last colour, so stops at 0.2 and 0.8 become 0, 0.2, 0.8, 1.
            if (positions.Count > 0 && positions[0] > 0)
                stops.Add(new BlendItem(0, colors[0]));

            for (int i = 0; i < positions.Count; i++)
                stops.Add(new BlendItem(positions[i], colors[i]));

            if (positions.Count > 0 && positions[positions.Count - 1] < 1)
                stops.Add(new BlendItem(1, colors[colors.Count - 1]));

            int index = 0;

            ColorBlend blend = new ColorBlend(stops.Count);

            foreach (var item in stops)
            {
                blend.Positions[index] = item.Position;
                // Alpha is scaled, not replaced. With A=200 and a multiplier of 0.5, the result is
                // 100. A multiplier above 1 can go past 255 and makes FromArgb throw.
                blend.Colors[index] = Color.FromArgb((int)(alphaMultiplier * item.Color.A), item.Color);
                index++;
            }

            return blend;
        }

        protected internal ColorBlend GetColorBlend(DrawingTheme drawingTheme, float alphaMultiplier = 1)
        {
            Stops.EnsureMinimumStops();
            return GetColorBlend(Stops.AsReadOnly(), drawingTheme, alphaMultiplier);
        }

        protected internal ColorBlend GetPathColorBlend(DrawingTheme drawingTheme, float alphaMultiplier)
        {
            Stops.EnsureMinimumStops();

            var divider = Stops.AsReadOnly();
            var values = new float[divider.Count];
            var colors = new Color[divider.Count];

            for (int i = 0; i < divider.Count; i++)
            {
                var index = divider.Count - i - 1;
                // Path brushes run their blend from the outline (0) to the center (1), which is
                // the reverse of stop order. Stops are therefore reversed and mirrored, e.g.
                // positions 0,30,100 become 0,0.7,1 with the colours in reverse order.
                values[i] = (100 - divider[index].Position) / 100f;
                colors[i] = divider[index].Color.ToColor(drawingTheme);
            }

            return GetColorBlend(values, colors, alphaMultiplier);
        }


        public override string UndoActionName
        {
            get
            {
                return EffectType == EffectType.Fill ? Resources.FillEffects : Resources.LineStyle;
            }
        }

        IGradientPrivateData IGradient.PrivateData => this;

        /// <summary>
        /// Private access returns the raw collection without pulling inherited stops.
        /// </summary>
        IGradientStops IGradientPrivateData.Stops
        {
            get => stops;
        }


        public Gradient() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Gradient"/> class copying the contents of another instance.
        /// </summary>
        /// <param name="other">The instance to copy.</param>
        /// <param name="copyOptions">A (possibly null) set of copy options combination.</param>
        public Gradient(Gradient other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            bool copyOverride = copyOptions.HasFlag(CopyOptions.OverrideInheritedProperties);

            // With OverrideInheritedProperties the copy stores resolved values, so it no longer
            // depends on the source's theme defaults.
            effecttype = copyOverride ? other.EffectType : other.effecttype;

            centerpoint = copyOverride ? other.CenterPoint : other.centerpoint;
            filltorect = copyOverride ? other.FillToRect : other.filltorect;
            angle = copyOverride ? other.Angle : other.angle;
            type = copyOverride ? other.Type : other.type;
            style = copyOverride ? other.Style : other.style;
            rotatewithshape = copyOverride ? other.RotateWithShape.ToBoolState() : other.rotatewithshape;

            stops = other.stops.CloneMember(copyOptions, null);
            // The cloned stops must point back to this gradient and not to the source.
            if (stops != null)
                stops.Gradient = this;
        }

        /// <summary>
        /// Copies the xml element to the current instance.
        /// </summary>
        /// <param name="xelement">The <see cref="XElement"/> to copy from.</param>
        /// <param name="effectType">The <see cref="EffectType"/> to override.</param>
        public Gradient(XElement xelement, IXContext context, EffectType effectType)
            : base(xelement, context)
        {
            effecttype = effectType;
        }

        public Gradient(IAppearance appearance, EffectType effectType)
            : base(appearance)
        {
            effecttype = effectType;

            // Creating the stop collection may report changes back, and those are suppressed until
            // it exists.
            updating = true;
            try
            {
                stops = new GradientStopCollection(this);
            }
            finally
            {
                updating = false;
            }
        }

        void IGradient.WriteToElement(XElement element, XName name)
        {
            element.Add(CreateXElement(null, name));
        }

        internal void SetFill(bwVectorData v, RectangleF r, AppearanceDrawState state,
            RectangleF itemBounds, float rotation, DrawingTheme drawingTheme, bool shine = false)
        {
            // Vector output supports only linear and radial gradients. Rectangular and path
            // gradients emit no fill here.
            switch (Type)
            {
                case GradientType.Linear:
                    SetLinearFill(v, r, state, itemBounds, rotation, drawingTheme, shine);
                    break;
                case GradientType.Radial:
                    SetRadialFill(v, r, state, itemBounds, rotation, drawingTheme);
                    break;
            }
        }

        internal void GetGradientParams(RectangleF itemBounds, float rotation, DrawingTheme drawingTheme,
            out Rectangle gradRect, out float angle, out int[] colors, out int[] alphas, out int[] stops)
        {
            var colorBlend = GetColorBlend(drawingTheme);

            colors = new int[colorBlend.Colors.Length];
            alphas = new int[colorBlend.Colors.Length];
            stops = new int[colorBlend.Colors.Length];

            for (int i = 0; i < colors.Length; i++)
            {
                var temp = colorBlend.Colors[i];
                colors[i] = temp.ToRgb();
                // The player expects alpha as a percentage (0–100) and stop positions in 0–255.
                // For example, A=128 gives 50 and position 0.5 gives 128.
                alphas[i] = (int)Math.Round((temp.A / 255f) * 100);
                stops[i] = (int)Math.Round((colorBlend.Positions[i] * 255));
            }

            angle = GradientRotationAngleCalculator.CalculateRotatedGradientAngle(Angle, rotation, RotateWithShape);

            // A negative width or height means the shape is flipped, so the angle is mirrored
            // across that axis.
            if (itemBounds.Width < 0)
            {
                angle = 180 - angle;
            }

            if (itemBounds.Height < 0)
            {
                angle = 360 - angle;
            }

            angle = ImagingHelper.NormalizeAngle(angle);

            gradRect = ImagingHelper.NormalizeRectangle(Rectangle.Round(itemBounds));
        }

        protected virtual void SetFillCore(eGradientType fillType, bwVectorData v, RectangleF r, AppearanceDrawState state, RectangleF itemBounds, float rotation,
            DrawingTheme drawingTheme, bool shine = false)
        {
            GetGradientParams(itemBounds, rotation, drawingTheme, out var gradRect, out var angle, out var colors, out var alphas, out var stops);

            v.StartGradientFill(fillType, gradRect.Left, gradRect.Top, gradRect.Width, gradRect.Height, angle, colors, alphas, stops);
        }

        protected virtual void SetLinearFill(bwVectorData v, RectangleF r, AppearanceDrawState state, RectangleF itemBounds, float rotation,
            DrawingTheme drawingTheme, bool shine = false)
        {
            SetFillCore(eGradientType.linear, v, r, state, itemBounds, rotation, drawingTheme, shine);
        }

        internal virtual RectangleF GetRadialFillRectangleF(bwVectorData v, RectangleF r, AppearanceDrawState state, RectangleF itemBounds, float rotation)
        {
            PointF center = CenterPoint;

            // A flipped shape swaps a corner center to the opposite side. The middle (0.5) stays
            // the same.
            if (itemBounds.Width < 0)
            {
                if (center.X == 1f)
                    center.X = 0;
                else if (center.X == 0f)
                    center.X = 1f;
            }

            if (itemBounds.Height < 0)
            {
                if (center.Y == 1f)
                    center.Y = 0f;
                else if (center.Y == 0f)
                    center.Y = 1f;
            }

            var itemNBounds = ImagingHelper.NormalizeRectangle(itemBounds);

            // A corner center gets a circle whose radius is the diagonal, so the gradient reaches
            // the far corner. For example, a 30×40 box has a radius of 50 and a 100×100 circle
            // around that corner.
            if (center.X == 1 && center.Y == 1)
            {
                float distance = ImagingHelper.Distance(itemNBounds.Location,
                    new PointF(itemNBounds.Right, itemNBounds.Bottom));
                itemBounds = new RectangleF(itemNBounds.Right - distance, itemNBounds.Bottom - distance, distance * 2, distance * 2);
            }
            else if (center.X == 1 && center.Y == 0)
            {
                float distance = ImagingHelper.Distance(new PointF(itemNBounds.Right, itemNBounds.Top),
                    new PointF(itemNBounds.Left, itemNBounds.Bottom));
                itemBounds = new RectangleF(itemNBounds.Right - distance, itemNBounds.Top - distance, distance * 2, distance * 2);
            }
            else if (center.X == 0 && center.Y == 0)
            {
                float distance = ImagingHelper.Distance(new PointF(itemNBounds.Left, itemNBounds.Top),
                   new PointF(itemNBounds.Right, itemNBounds.Bottom));
                itemBounds = new RectangleF(itemNBounds.Left - distance, itemNBounds.Top - distance, distance * 2, distance * 2);
            }
            else if (center.X == 0 && center.Y == 1)
            {
                float distance = ImagingHelper.Distance(new PointF(itemNBounds.Left, itemNBounds.Bottom),
                   new PointF(itemNBounds.Right, itemNBounds.Top));
                itemBounds = new RectangleF(itemNBounds.Left - distance, itemNBounds.Bottom - distance, distance * 2, distance * 2);
            }
            else
            {
                // A middle center uses half the diagonal as the radius, so the circle just covers
                // every corner.
                PointF tempCenter = new PointF(itemNBounds.Left + (itemNBounds.Width / 2),
                   itemNBounds.Top + (itemNBounds.Height / 2));
                float distance = ImagingHelper.Distance(itemNBounds.Location, tempCenter);
                itemBounds = new RectangleF(tempCenter.X - distance, tempCenter.Y - distance, distance * 2, distance * 2);
            }

            return itemBounds;
        }

        protected virtual void SetRadialFill(bwVectorData v, RectangleF r, AppearanceDrawState state, RectangleF itemBounds, float rotation, DrawingTheme drawingTheme)
        {
            itemBounds = GetRadialFillRectangleF(v, r, state, itemBounds, rotation);
            SetFillCore(eGradientType.radial, v, r, state, itemBounds, rotation, drawingTheme);
        }

        public void PaintFill(Graphics g, GraphicsPath path,
            RectangleF srcBounds, RectangleF dstBounds, float rotation, bool rotateWithShapeOverride, DrawingTheme drawingTheme, Bitmap fillUnderlay = null, float alphaMultiplier = 1)
        {
            switch (Type)
            {
                case GradientType.Linear:
                    PaintLinearFill(g, path, srcBounds, dstBounds,
                        rotation, rotateWithShapeOverride, drawingTheme, fillUnderlay, alphaMultiplier);
                    break;
                case GradientType.Radial:
                    PaintRadialFill(g, path, srcBounds, dstBounds,
                        rotation, rotateWithShapeOverride, drawingTheme, fillUnderlay, alphaMultiplier);
                    break;
                case GradientType.Rectangular:
                    PaintRectangularFill(g, path, srcBounds, dstBounds,
                        rotation, rotateWithShapeOverride, drawingTheme, fillUnderlay, alphaMultiplier);
                    break;
                case GradientType.Path:
                    PaintPathFill(g, path, srcBounds, dstBounds,
                        rotation, rotateWithShapeOverride, drawingTheme, fillUnderlay, alphaMultiplier);
                    break;
            }
        }

        protected virtual void PaintLinearFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds,
            float rotation, bool rotateWithShapeOverride, DrawingTheme drawingTheme, Bitmap fillUnderlay, float alphaMultiplier)
        {
            // rotation starts top up clockwise
            // gradiant starts top down anti clockwise

            float gradAngle = GradientRotationAngleCalculator
                .CalculateRotatedGradientAngle(Angle, rotation, RotateWithShape, rotateWithShapeOverride);

            // recenter vector angle 
            if (srcBounds.Width < 0)
            {
                gradAngle = 180 - gradAngle;
            }

            if (srcBounds.Height < 0)
            {
                gradAngle = 360 - gradAngle;
            }

            gradAngle = ImagingHelper.NormalizeAngle(gradAngle);

            // a slight angle modification results in a more component capture of the target gradient

            if (gradAngle == 0 || gradAngle == 180)
                gradAngle += .1f;

            RectangleF itemNBounds = ImagingHelper.NormalizeRectangle(dstBounds);

            // A brush cannot be built over a zero-size rectangle, so degenerate shapes paint
            // nothing.
            if (itemNBounds.Width == 0 || itemNBounds.Height == 0)
                return;

            using (var brush = new LinearGradientBrush(itemNBounds, Color.White, Color.White, gradAngle))
            {
                // Tiling with flipping keeps the colour continuous past the brush rectangle,
                // instead of showing hard seams where the path goes beyond it.
                brush.WrapMode = WrapMode.TileFlipXY;

                brush.InterpolationColors = GetColorBlend(drawingTheme, alphaMultiplier);
                using (var m = brush.Transform)
                {
                    // A brush built over extreme bounds can get a NaN transform, which would make
                    // FillPath fail. Resetting it falls back to identity.
                    if (float.IsNaN(m.OffsetX) || float.IsNaN(m.OffsetY))
                    {
                        brush.ResetTransform();
                    }

                    g.FillPath(brush, path);
                }
            }
        }

        protected virtual void PaintRadialFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, float rotation, bool rotateWithShapeOverride, DrawingTheme drawingTheme, Bitmap fillUnderlay, float alphaMultiplier)
        {
            PaintGraphicsPathFill(g, path, srcBounds, dstBounds, rotation, rotateWithShapeOverride, drawingTheme,
                new PaintGraphicsPathFillHandler((shapePath, gradientPath, bounds) =>
                {
                    PointF center = CenterPoint;

                    if (srcBounds.Width < 0)
                    {
                        if (center.X == 1f)
                            center.X = 0;
                        else if (center.X == 0f)
                            center.X = 1f;
                    }

                    if (srcBounds.Height < 0)
                    {
                        if (center.Y == 1f)
                            center.Y = 0f;
                        else if (center.Y == 0f)
                            center.Y = 1f;
                    }

                    bounds = ImagingHelper.NormalizeRectangle(bounds);

                    if (center.X == 1 && center.Y == 1)
                    {
                        float distance = ImagingHelper.Distance(bounds.Location, new PointF(bounds.Right, bounds.Bottom));
                        gradientPath.AddEllipse(bounds.Right - distance, bounds.Bottom - distance, distance * 2, distance * 2);
                    }
                    else if (center.X == 1 && center.Y == 0)
                    {
                        float distance = ImagingHelper.Distance(new PointF(bounds.Right, bounds.Top), new PointF(bounds.Left, bounds.Bottom));
                        gradientPath.AddEllipse(bounds.Right - distance, bounds.Top - distance, distance * 2, distance * 2);
                    }
                    else if (center.X == 0 && center.Y == 0)
                    {
                        float distance = ImagingHelper.Distance(new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Bottom));
                        gradientPath.AddEllipse(bounds.Left - distance, bounds.Top - distance, distance * 2, distance * 2);
                    }
                    else if (center.X == 0 && center.Y == 1)
                    {
                        float distance = ImagingHelper.Distance(new PointF(bounds.Left, bounds.Bottom), new PointF(bounds.Right, bounds.Top));
                        gradientPath.AddEllipse(bounds.Left - distance, bounds.Bottom - distance, distance * 2, distance * 2);
                    }
                    else
                    {
                        PointF tempCenter = new PointF(bounds.Left + (bounds.Width / 2), bounds.Top + (bounds.Height / 2));
                        float distance = ImagingHelper.Distance(bounds.Location, tempCenter);
                        gradientPath.AddEllipse(tempCenter.X - distance, tempCenter.Y - distance, distance * 2, distance * 2);
                    }
                }), alphaMultiplier);
        }


        protected virtual void PaintRectangularFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, float rotation, bool rotateWithShapeOverride, DrawingTheme drawingTheme, Bitmap fillUnderlay, float alphaMultiplier)
        {
            PaintGraphicsPathFill(g, path, srcBounds, dstBounds, rotation, rotateWithShapeOverride, drawingTheme,
                new PaintGraphicsPathFillHandler((shapePath, gradientPath, bounds) =>
                {
                    gradientPath.AddRectangle(bounds);
                }), alphaMultiplier);
        }

        protected virtual void PaintPathFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, float rotation, bool rotateWithShapeOverride, DrawingTheme drawingTheme, Bitmap fillUnderlay, float alphaMultiplier)
        {
            PaintGraphicsPathFill(g, path, srcBounds, dstBounds, rotation, rotateWithShapeOverride, drawingTheme,
                new PaintGraphicsPathFillHandler((shapePath, gradientPath, _) =>
                {
                    gradientPath.AddPath(shapePath, false);
                }), alphaMultiplier);
        }

        protected delegate void PaintGraphicsPathFillHandler(
            GraphicsPath shapePath, GraphicsPath gradientPath, RectangleF bounds);

        protected void PaintGraphicsPathFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, float rotation,
            bool rotateWithShapeOverride, DrawingTheme drawingTheme, PaintGraphicsPathFillHandler handler, float alphaMultiplier)
        {
            using (GraphicsPath gradientPath = new GraphicsPath())
            {
                handler(path, gradientPath, dstBounds);

                // PathGradientBrush needs a non-empty outline, and an empty one ends painting
                // silently.
                if (gradientPath.GetBounds().IsEmpty)
                    return;

                PathGradientBrush brush = new PathGradientBrush(gradientPath);

                try
                {
                    brush.InterpolationColors = GetPathColorBlend(drawingTheme, alphaMultiplier);

                    PointF center = CenterPoint;

                    if (srcBounds.Width < 0)
                    {
                        if (center.X == 1f)
                            center.X = 0;
                        else if (center.X == 0f)
                            center.X = 1f;
                    }

                    if (srcBounds.Height < 0)
                    {
                        if (center.Y == 1f)
                            center.Y = 0f;
                        else if (center.Y == 0f)
                            center.Y = 1f;
                    }

                    dstBounds = ImagingHelper.NormalizeRectangle(dstBounds);

                    var tempRect = FillToRect;

                    if (!tempRect.IsEmpty)
                    {
                        // FillToRect insets are measured in thousandths of a percent from each
                        // edge. For example, Left=50000 starts halfway across, and the brush
                        // center is the middle of the inset rectangle.
                        RectangleF tempRecF = RectangleF.FromLTRB(dstBounds.Left + dstBounds.Width * (tempRect.Left / 100000f),
                                dstBounds.Top + dstBounds.Height * (tempRect.Top / 100000f),
                                dstBounds.Right - dstBounds.Width * (tempRect.Right / 100000f),
                                dstBounds.Bottom - dstBounds.Height * (tempRect.Bottom / 100000f));
                        brush.CenterPoint = new PointF(tempRecF.Left + (tempRecF.Width / 2),
                                               tempRecF.Top + (tempRecF.Height / 2));
                    }
                    else
                    {
                        brush.CenterPoint = new PointF(dstBounds.Left + dstBounds.Width * center.X,
                        dstBounds.Top + dstBounds.Height * center.Y);
                    }

                    if (GradientRotationAngleCalculator.ShouldRotateWithShape(rotation, RotateWithShape, rotateWithShapeOverride))
                    {
                        // The brush turns against the shape's rotation, so the gradient stays
                        // fixed relative to the shape.
                        brush.RotateTransform(-rotation);
                    }

                    g.FillPath(brush, path);
                }
                finally
                {
                    brush?.Dispose();
                }
            }
        }

        #endregion

        #region Read and Create XElement

        public override XElement CreateXElement(IXWriter writer, XName name)
        {
            // Raw fields are written, inherit markers included, so a reload inherits again.
            var element = new XElement(name,
                EnumValue.ToXAttribute("type", type),
                EnumValue.ToXAttribute("style", style),
                EnumValue.ToXAttribute("rot", rotatewithshape),

                new XAttribute("angle", angle),

                centerpoint.CreateXElement("centerPt"),
                filltorect.CreateXElement("fillRect"),
                stops.CreateXElement(writer, "stops"));

            return element;
        }

        internal override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            centerpoint = xelement.Element("centerPt").ToPointF();
            filltorect = xelement.Element("fillRect").ToRectangle();

            angle = (float)xelement.Attribute("angle");
            type = xelement.Attribute<GradientType>("type");
            style = xelement.Attribute<GradientStyle>("style");
            rotatewithshape = xelement.Attribute<BoolState>("rot");
            stops = new GradientStopCollection(xelement.Element("stops"), context);
        }

        #endregion

        #region Serialization

        public Gradient(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // For copy operations the resolved values are written, so a pasted copy keeps the look
            // it had even under a different theme.
            bool write = Appearance != null &&
                  Appearance.IsCopyOperation(context);

            info.AddValue(nameof(effecttype), (write) ? this.EffectType : effecttype);

            info.AddValue(nameof(type), (write) ? Type : type);
            info.AddValue(nameof(style), (write) ? Style : style);
            info.AddValue(nameof(rotatewithshape), (write) ? RotateWithShape.ToBoolState() : rotatewithshape);
            info.AddValue(nameof(angle), (write) ? Angle : angle);
            info.AddValue(nameof(centerpoint), (write) ? CenterPoint : centerpoint);
            info.AddValue(nameof(filltorect), (write) ? FillToRect : filltorect);

            info.AddValue(nameof(stops), stops);
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            if (stops != null)
                stops.Gradient = this;
        }

        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);

            effecttype = info.GetValue(nameof(effecttype), effecttype);

            var tempcenterpoint = info.TryGetValue(nameof(centerpoint), centerpoint);
            var tempfilltorect = info.TryGetValue(nameof(filltorect), filltorect);
            var tempangle = info.TryGetSingle(nameof(angle), angle);
            var temptype = info.GetValue(nameof(type), type);
            var tempstyle = info.TryGetValue(nameof(style), style);
            var temprotatewithshape = info.GetValue(nameof(rotatewithshape), rotatewithshape);

            // Remoting is the undo/redo path used by AssignData, which has already copied the
            // stops in place; replacing the collection here would break the link between the stops
            // and this gradient.
            if (context.State != StreamingContextStates.Remoting)
                stops = (GradientStopCollection)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, nameof(stops), typeof(GradientStopCollection));

            // When a master slide receives data with inheritance markers, each marker keeps the
            // value already held, so inheriting values never wipe out the master's own settings.
            if (context.State == StreamingContextStates.Other &&
                Appearance != null && Appearance.Callback is IMasterSlide)
            {
                if (temptype == GradientType.Default)
                    temptype = type;

                if (tempstyle == GradientStyle.Default)
                    tempstyle = style;

                if (tempcenterpoint.X == -1 && tempcenterpoint.Y == -1)
                    tempcenterpoint = centerpoint;

                if (tempfilltorect.IsEmpty)
                    tempfilltorect = filltorect;

                if (tempangle == float.MaxValue)
                    tempangle = angle;

                if (temprotatewithshape == BoolState.Indeterminate)
                    temprotatewithshape = rotatewithshape;
            }

            angle = tempangle;
            type = temptype;
            style = tempstyle;
            rotatewithshape = temprotatewithshape;
            centerpoint = tempcenterpoint;
            filltorect = tempfilltorect;
        }

        public override void AssignData(IHistoryState state)
        {
            if (state.Data is Gradient g)
            {
                // Copying into the existing collection keeps its Gradient back-reference and any
                // holders of it; assigning g.stops would share one collection between two
                // gradients.
                stops.CopyFrom(g.stops);
            }

            var context = new StreamingContext(StreamingContextStates.Remoting, state);

            SetObjectData(state.Info, context);

            OnDeserialization(state);
        }

        #endregion

#region Disposal

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed;

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (stops != null)
                    {
                        stops.Dispose();
                        stops = null;
                    }
                }
            }
            // The flag is set even when nothing was released, so later calls do nothing.
            disposed = true;
        }

        ~Gradient()
        {
            // The finalizer passes false, so the stop collection is never touched from the
            // finalizer thread.
            Dispose(false);
        }

#endregion

#region Comparator

        protected bool Equals(Gradient other)
        {
            // Equality compares the raw fields, so an inheriting gradient and an explicit one that
            // look the same are not equal.
            return effecttype == other.effecttype && type == other.type && style == other.style && angle.Equals(other.angle) && centerpoint.Equals(other.centerpoint) && filltorect.Equals(other.filltorect) && rotatewithshape == other.rotatewithshape && Equals(stops, other.stops);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Gradient)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)effecttype;
                hashCode = (hashCode * 397) ^ (int)type;
                hashCode = (hashCode * 397) ^ (int)style;
                hashCode = (hashCode * 397) ^ angle.GetHashCode();
                hashCode = (hashCode * 397) ^ centerpoint.GetHashCode();
                hashCode = (hashCode * 397) ^ filltorect.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)rotatewithshape;
                // The hash uses the same raw fields as Equals, so equal gradients hash the same.
                hashCode = (hashCode * 397) ^ (stops != null ? stops.GetHashCode() : 0);
                return hashCode;
            }
        }
#endregion
    }
}
