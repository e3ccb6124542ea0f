/*
 * Builds the two end colours and the stops for a gradient laid over a shape's solid fill. The
 * result either goes to bwVectorData.StartGradientFill as integer stop arrays or is painted into a
 * Graphics with a GDI+ LinearGradientBrush. Five settings (blend mode, alpha, scale, reverse and a
 * height adjustment) sit in fields that start at sentinel values; while a field holds its
 * sentinel, its property falls back to the default appearance's GradientOverlayFill for Fill
 * effects, or to a fixed value. Both output paths first derive light and dark colours from the
 * shape's solid colour, then scale and stretch the target rectangle and turn the source
 * rectangle's edges into stop positions between 0 and 1, while Multiply mode renders the base
 * gradient offscreen and multiplies it with the underlay image. The fields are saved through an
 * XML formatter and through SerializationInfo, and copy operations write resolved values instead
 * of sentinels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Drawing.IntelPrimitives;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    /// <summary>
    /// Serializers read and write the raw public fields, while rendering code reads the properties,
    /// so a field can stay at its sentinel while its property reports an inherited or fixed value.
    /// </summary>
    [Serializable]
    public sealed class GradientOverlay : Gradient, IGradientOverlay
    {
        /// <summary>
        /// Base angle for mirroring: a negative raw width turns angle a into 180 - a, so 30 becomes
        /// 150, and the non-linear style always uses this angle.
        /// </summary>
        private const float ReflectedLinearGradientAngle = 180f;

        #region Overridables

        /// <summary>
        /// Null when there is no default Fill appearance; otherwise that appearance's own overlay
        /// gradient.
        /// </summary>
        protected override IGradient GetDefaultGradient() => GetDefaultAppearance(AppearanceDefault.Fill)?.GradientOverlayFill;

        #endregion
        #region Overlay Properties

        /// <summary>
        /// The enum's default value is the "unset" sentinel, so assigning that member explicitly
        /// still makes the getter fall back.
        /// </summary>
        [XmlAttribute("blendMode")]
        public BlendMode blendmode = default;
        [XmlIgnore]
        public BlendMode BlendMode
        {
            get
            {
                if ((this.blendmode == default))
                {
                    var a = GetDefaultAppearance(AppearanceDefault.Fill);
                    // Only Fill effects inherit from the default appearance; any other effect
                    // type, or no default appearance, yields Overlay.
                    return (a != null && this.EffectType == EffectType.Fill) ? a.GradientOverlayFill.BlendMode : BlendMode.Overlay;
                }
                return this.blendmode;
            }
            set
            {
                if ((this.blendmode != value))
                {
                    this.blendmode = value;
                }
            }
        }

        /// <summary>
        /// -1 means unset, and the getter then returns the inherited alpha for Fill effects or 1.
        /// MergeColors uses alpha as the weight of the blended colours against the base colour, so
        /// values from 0 to 1 are expected.
        /// </summary>
        [XmlAttribute("alpha")]
        public float alpha = -1;
        [XmlIgnore]
        public float Alpha
        {
            get
            {
                if ((this.alpha == -1))
                {
                    var a = GetDefaultAppearance(AppearanceDefault.Fill);
                    return (a != null && this.EffectType == EffectType.Fill) ? a.GradientOverlayFill.Alpha : 1;
                }
                return this.alpha;
            }
            set
            {
                if ((this.alpha != value))
                {
                    this.alpha = value;
                }
            }
        }

        /// <summary>
        /// -1 means unset, with a fallback of the inherited scale or 1. Scale 1 leaves the
        /// destination rectangle as it is; each 0.1 above 1 grows it by 5% of the source size on
        /// every side.
        /// </summary>
        [XmlAttribute("scale")]
        public float scale = -1;
        [XmlIgnore]
        public float Scale
        {
            get
            {
                if ((this.scale == -1))
                {
                    var a = GetDefaultAppearance(AppearanceDefault.Fill);
                    return (a != null && this.EffectType == EffectType.Fill) ? a.GradientOverlayFill.Scale : 1;
                }
                return this.scale;
            }
            set
            {
                if ((this.scale != value))
                {
                    this.scale = value;
                }
            }
        }

        /// <summary>
        /// Three states, so an explicit false is different from unset; only Indeterminate triggers
        /// the fallback, which is false outside Fill effects.
        /// </summary>
        [XmlAttribute("reverse")]
        public BoolState reverse = BoolState.Indeterminate;
        [XmlIgnore]
        public bool Reverse
        {
            get
            {
                if ((this.reverse == BoolState.Indeterminate))
                {
                    var a = GetDefaultAppearance(AppearanceDefault.Fill);
                    return (a != null && this.EffectType == EffectType.Fill) && a.GradientOverlayFill.Reverse;
                }
                return (this.reverse == BoolState.True);
            }
            set
            {
                // Because the comparison is in BoolState form, assigning false to an Indeterminate
                // field stores False, which fixes the value instead of inheriting it.
                if ((this.reverse != value.ToBoolState()))
                {
                    this.reverse = value.ToBoolState();
                }
            }
        }

        /// <summary>
        /// int.MinValue means unset because every other int, negatives included, is a usable height
        /// adjustment; the fallback is 0.
        /// </summary>
        [XmlAttribute("adjY")]
        public int adjusty = int.MinValue;
        [XmlIgnore]
        public int AdjustY
        {
            get
            {
                if ((this.adjusty == int.MinValue))
                {
                    var a = GetDefaultAppearance(AppearanceDefault.Fill);
                    return (a != null && this.EffectType == EffectType.Fill) ? a.GradientOverlayFill.AdjustY : 0;
                }
                return this.adjusty;
            }
            set
            {
                if ((this.adjusty != value))
                {
                    this.adjusty = value;
                }
            }
        }

        #endregion
        #region Object Model

        public GradientOverlay()
        {
        }

        public GradientOverlay(EffectType effectType) : base(effectType)
        {
        }

        public GradientOverlay(IAppearance appearance, EffectType effectType) : base(appearance, effectType)
        {
        }

        /// <summary>
        /// With CopyOptions.DefaultToOther the copy takes the other object's resolved property
        /// values, so inherited defaults become explicit; without it the raw fields, sentinels
        /// included, are copied and keep inheriting.
        /// </summary>
        public GradientOverlay(GradientOverlay other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            var DefaultToOther = copyOptions.HasFlag(CopyOptions.DefaultToOther);
            this.blendmode = DefaultToOther ? other.BlendMode : other.blendmode;
            this.alpha = DefaultToOther ? other.Alpha : other.alpha;
            this.scale = DefaultToOther ? other.Scale : other.scale;
            // Reverse is a bool property and is converted back to BoolState, so a resolved copy is
            // never Indeterminate.
            this.reverse = DefaultToOther ? other.Reverse.ToBoolState() : other.reverse;
            this.adjusty = DefaultToOther ? other.AdjustY : other.adjusty;
        }

        public GradientOverlay(XElement xelement, IXContext context, EffectType effectType) : base(xelement, context, effectType)
        {
        }

        /// <summary>
        /// After the base reset, all five overlay fields go back to their sentinels, so every
        /// property falls back to inherited or fixed values again.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.blendmode = default;
            this.alpha = -1;
            this.scale = -1;
            this.reverse = BoolState.Indeterminate;
            this.adjusty = int.MinValue;
        }

        #region Change History

        public override void Change(bool restore = false)
        {
        }
        #endregion

        #endregion
        #region Overlay Color Method (Old)

        /// <summary>
        /// Scales each RGB channel by alpha and truncates it. The three-argument FromArgb makes the
        /// result opaque, and an alpha outside 0..1 pushes channels out of 0..255, which FromArgb
        /// rejects with an ArgumentException. Example: (200, 100, 0) at 0.5 gives (100, 50, 0).
        /// </summary>
        static Color PreMultiply(Color c1, float alpha) => Color.FromArgb((int)(c1.R * alpha), (int)(c1.G * alpha), (int)(c1.B * alpha));

        /// <summary>
        /// Overlay formula per channel in integer arithmetic: a base below 128 is multiplied
        /// (2·B·L/255) and any other base is screened. Example: B=100 with L=255 gives 200, and
        /// B=200 with L=0 gives 255 - 110 = 145.
        /// </summary>
        static byte ChannelBlend_Overlay(byte B, byte L) => (byte)(B < 128 ? ((2 * B * L) / 255) : (255 - (2 * (255 - B) * (255 - L)) / 255));

        /// <summary>
        /// Blends R, G and B independently and returns an opaque colour, so both inputs lose their
        /// alpha here; MergeColors puts the base alpha back later.
        /// </summary>
        static Color ChannelBlend_Overlay(Color B, Color L) => Color.FromArgb(ChannelBlend_Overlay(B.R, L.R), ChannelBlend_Overlay(B.G, L.G), ChannelBlend_Overlay(B.B, L.B));

        /// <summary>
        /// Mixes each end colour with the base as alpha·c + (1 - alpha)·base, truncating each part
        /// and capping at 255, and gives both the base's original alpha. Example: base (A=200,
        /// 100,100,100), alpha 0.5, c1 = (200,200,200) and c2 = black give c1 = (200, 150,150,150)
        /// and c2 = (200, 50,50,50).
        /// </summary>
        static void MergeColors(Color baseColor, float alpha, ref Color c1, ref Color c2, bool reverse = false)
        {
            // Saved first because baseColor is replaced below by an opaque PreMultiply result.
            byte originalBaseColorAlpha = baseColor.A;
            c1 = PreMultiply(c1, alpha);
            c2 = PreMultiply(c2, alpha);
            baseColor = PreMultiply(baseColor, (1 - alpha));
            c1 = Color.FromArgb(originalBaseColorAlpha, Math.Min(255, c1.R + baseColor.R), Math.Min(255, c1.G + baseColor.G), Math.Min(255, c1.B + baseColor.B));
            c2 = Color.FromArgb(originalBaseColorAlpha, Math.Min(255, c2.R + baseColor.R), Math.Min(255, c2.G + baseColor.G), Math.Min(255, c2.B + baseColor.B));
            // The swap comes after both merges, so reverse only decides which end of the gradient
            // each finished colour lands on.
            if (reverse)
            {
                var c = c1;
                c1 = c2;
                c2 = c;
            }
        }

        /// <summary>
        /// The light end c1 is the base overlaid with white and the dark end c2 is the base
        /// overlaid with black; both are then faded toward the base by alpha.
        /// </summary>
        public static void GetOverlayColors(Color baseColor, float alpha, out Color c1, out Color c2, bool reverse = false)
        {
            // maxBlendColor black and white
            c1 = ChannelBlend_Overlay(baseColor, Color.White);
            c2 = ChannelBlend_Overlay(baseColor, Color.Black);
            MergeColors(baseColor, alpha, ref c1, ref c2, reverse);
        }
        #endregion
        #region Overlay Color Method (New)
        /// <summary>
        /// Uses the same overlay channel formula as GetOverlayColors, but takes the light and dark
        /// reference colours from overlayBlendColors when it holds exactly two entries, first then
        /// second. Null or any other count falls back to white and black, which gives the same
        /// output as GetOverlayColors.
        /// </summary>
        static void GetScreenColors(Color baseColor, IList<Color> overlayBlendColors, float alpha, out Color c1, out Color c2, bool reverse = false)
        {
            var maxColor = Color.White;
            var minColor = Color.Black;
            if (overlayBlendColors != null && overlayBlendColors.Count == 2)
            {
                maxColor = overlayBlendColors[0];
                minColor = overlayBlendColors[1];
            }
            c1 = ChannelBlend_Overlay(baseColor, maxColor);
            c2 = ChannelBlend_Overlay(baseColor, minColor);
            MergeColors(baseColor, alpha, ref c1, ref c2, reverse);
        }

        /// <summary>
        /// No channel blending here: pure white and black are faded toward the base by alpha, so
        /// alpha 0 gives the base colour at both ends.
        /// </summary>
        public static void GetNormalColors(Color baseColor, float alpha, out Color c1, out Color c2, bool reverse = false)
        {
            c1 = Color.White;
            c2 = Color.Black;
            MergeColors(baseColor, alpha, ref c1, ref c2, reverse);
        }


        #endregion
        #region Overlay Methods (Old)

        /// <summary>
        /// Shorthand overload: the same rectangle serves as source and destination, with scale 1,
        /// no height adjustment and 90 degrees. The stop locations then run from 0 to 255 with no
        /// hold bands.
        /// </summary>
        public static void SetLinearOverlayFill(
            bwVectorData v,
            RectangleF bounds,
            Color blendColor, float alpha,
            bool reverse = false,
            BlendMode blendMode = BlendMode.Overlay,
            GradientStyle style = GradientStyle.Linear,
            bool shine = false)
        {
            SetLinearOverlayFill(v, bounds, bounds, blendColor, null, alpha, 1, reverse, 0, 90, blendMode, style, shine);
        }

        public static void SetLinearOverlayFill(
            bwVectorData v,
            RectangleF bounds,
            Color blendColor,
            IList<Color> overlayBlendColors,
            float alpha,
            bool reverse = false,
            BlendMode blendMode = BlendMode.Overlay,
            GradientStyle style = GradientStyle.Linear,
            bool shine = false)
        {
            SetLinearOverlayFill(v, bounds, bounds, blendColor, overlayBlendColors, alpha, 1, reverse, 0, 90, blendMode, style, shine);
        }
        /// <summary>
        /// Passes no screen colours, so Screen mode falls back to white and black.
        /// </summary>
        public static void SetLinearOverlayFill(
            bwVectorData v,
            RectangleF srcBounds,
            RectangleF dstBounds,
            Color blendColor,
            float alpha, float scale, bool reverse, int adjY, float gradAngle,
            BlendMode blendMode = BlendMode.Overlay,
            GradientStyle style = GradientStyle.Linear,
            bool shine = false)
        {
            SetLinearOverlayFill(v, srcBounds, dstBounds, blendColor, null, alpha, scale, reverse, adjY, gradAngle, blendMode, style, shine);
        }

        /// <summary>
        /// Writes integer stops for bwVectorData (colours, alpha percentages from 0 to 100,
        /// locations from 0 to 255) and starts a linear gradient over the scaled, height-adjusted
        /// destination. Blend modes other than Overlay, Screen and Normal leave c1 white and c2
        /// black, unmerged and opaque.
        /// </summary>
        public static void SetLinearOverlayFill(
            bwVectorData v,
            RectangleF srcBounds,
            RectangleF dstBounds,
            Color blendColor,
            IList<Color> overlayBlendColors,
            float alpha, float scale, bool reverse, int adjY, float gradAngle,
            BlendMode blendMode = BlendMode.Overlay,
            GradientStyle style = GradientStyle.Linear,
            bool shine = false)
        {
            // dstBounds keeps its raw, possibly negative size, because the stop order and angle
            // below are chosen from it; dstRect is the normalized copy used for geometry.
            var boundsDst = dstBounds;
            var srcRect = srcBounds.NormalizeRectangle();
            Color c1 = Color.White, c2 = Color.Black;
            if (blendMode == BlendMode.Overlay)
                GetOverlayColors(blendColor, alpha, out c1, out c2, reverse);
            else if (blendMode == BlendMode.Screen)
                GetScreenColors(blendColor, overlayBlendColors, alpha, out c1, out c2, reverse);
            else if (blendMode == BlendMode.Normal)
                GetNormalColors(blendColor, alpha, out c1, out c2, reverse);

            // This is the extra size added on each side. Width 100 at scale 1.2 gives offsetX 10,
            // so the Inflate below widens the rectangle to 120.
            var offsetX = (srcRect.Width * ((scale - 1) / 2));
            var offsetY = (srcRect.Height * ((scale - 1) / 2));
            var dstRect = boundsDst.NormalizeRectangle();
            // Inflating before the height adjustment adds adjY to the already scaled height, which
            // moves only the bottom edge.
            dstRect.Inflate(offsetX, offsetY);
            dstRect.Height += adjY; // adjust height for wrap effect (glass test)

            float startUnitPt, endUnitPt;
            if (style == GradientStyle.Linear)
            {
                // Fractions of the destination height where the source's top and bottom edges sit,
                // scale margin included. Example: source and destination both 100 high, scale 1
                // and adjY 50 give 0 and 100/150 ≈ 0.67, so the ramp ends two thirds of the way
                // down and c2 holds below that.
                startUnitPt = (srcRect.Top - offsetY - dstRect.Top) / dstRect.Height;
                endUnitPt = (srcRect.Bottom + offsetY - dstRect.Top) / dstRect.Height;
            }
            else
            {
                // Other styles measure along X, using left, right and the widths.
                startUnitPt = (srcRect.Left - offsetX - dstRect.Left) / dstRect.Width;
                endUnitPt = (srcRect.Right + offsetX - dstRect.Left) / dstRect.Width;
            }
            // Clamped to 0..1 because a source larger than the destination, or offset from it,
            // would put the stops outside the fill.
            if (startUnitPt < 0)
                startUnitPt = 0;
            else if (startUnitPt > 1)
                startUnitPt = 1;
            if (endUnitPt < 0)
                endUnitPt = 0;
            else if (endUnitPt > 1)
                endUnitPt = 1;
            // protect div/0 errors
            if (dstRect.Width == 0 || dstRect.Height == 0)
                return;

            // Parallel arrays with one entry per stop, filled in the same index order.
            int[] colors, pcts, locs;
            float angle;
            if (style == GradientStyle.Linear)
            {
                colors = new int[4];
                pcts = new int[4];
                locs = new int[4];
                if (shine)
                {
                    // The shine stops do not use startUnitPt or endUnitPt. The dark end is
                    // overlaid with white and with mid-grey, both are mixed 24% into the blend
                    // colour, and the swap puts the grey variant at the top and the white variant
                    // at 127.
                    var mergeColor1 = ChannelBlend_Overlay(c2, Color.White);
                    var mergeColor2 = ChannelBlend_Overlay(c2, Color.FromArgb(128, 128, 128));
                    MergeColors(blendColor, 0.24f, ref mergeColor1, ref mergeColor2, true);
                    var color1 = mergeColor1.ToRgb();
                    // Alpha as a percentage: A/255·100 rounded, so A 200 gives 78.
                    var alpha1 = (int)(mergeColor1.A / 255.0f * 100).Round();
                    var color2 = mergeColor2.ToRgb();
                    var alpha2 = (int)(mergeColor2.A / 255.0f * 100).Round();
                    // Averages both ends channel by channel, alpha included, with integer
                    // division: alphas 255 and 200 give 227.
                    var cMid = Color.FromArgb((c1.A + c2.A) / 2, (c1.R + c2.R) / 2, (c1.G + c2.G) / 2, (c1.B + c2.B) / 2);
                    // typical glass (two gradient fills at the top and bottom)
                    colors[0] = color1;
                    pcts[0] = alpha1;
                    locs[0] = 0;
                    colors[1] = color2;
                    pcts[1] = alpha2;
                    // Stops 1 and 2 share location 127, so the color jumps there instead of
                    // fading.
                    locs[1] = 127;
                    colors[2] = cMid.ToRgb();
                    pcts[2] = (int)(cMid.A / 255.0f * 100).Round();
                    locs[2] = 127;
                    colors[3] = c2.ToRgb();
                    pcts[3] = (int)(c2.A / 255.0f * 100).Round();
                    locs[3] = 255;
                }
                else if (dstBounds.Height > 0)
                {
                    // normal gradient
                    colors[0] = c1.ToRgb();
                    pcts[0] = (int)(c1.A / 255.0f * 100).Round();
                    locs[0] = 0;
                    colors[1] = c1.ToRgb();
                    pcts[1] = (int)(c1.A / 255.0f * 100).Round();
                    // Stops 0 and 1 hold c1 down to the source's start and stops 2 and 3 hold c2
                    // from its end, so only the source span ramps; with start 0 and end 1 both
                    // hold bands have zero width.
                    locs[1] = (int)(startUnitPt * 255).Round();
                    colors[2] = c2.ToRgb();
                    pcts[2] = (int)(c2.A / 255.0f * 100).Round();
                    locs[2] = (int)(endUnitPt * 255).Round();
                    colors[3] = c2.ToRgb();
                    pcts[3] = (int)(c2.A / 255.0f * 100).Round();
                    locs[3] = 255;
                }
                else
                {
                    // reflected gradient (normal gradient upside down)
                    colors[0] = c2.ToRgb();
                    // Taken when the raw destination height is zero or negative; the stop
                    // locations are the same, with c1 and c2 exchanged.
                    pcts[0] = (int)(c2.A / 255.0f * 100).Round();
                    locs[0] = 0;
                    colors[1] = c2.ToRgb();
                    pcts[1] = (int)(c2.A / 255.0f * 100).Round();
                    locs[1] = (int)(startUnitPt * 255).Round();
                    colors[2] = c1.ToRgb();
                    pcts[2] = (int)(c1.A / 255.0f * 100).Round();
                    locs[2] = (int)(endUnitPt * 255).Round();
                    colors[3] = c1.ToRgb();
                    pcts[3] = (int)(c1.A / 255.0f * 100).Round();
                    locs[3] = 255;
                }

                // calc angle (inverted when height is -ve)
                angle = gradAngle;
                // Mirrors the angle for a negative raw width (30 becomes 150); a negative height
                // then reflects it again, so 90 becomes 270.
                if ((dstBounds.Width < 0))
                    angle = ReflectedLinearGradientAngle - angle;

                if ((dstBounds.Height < 0))
                    angle = 360 - angle;
            }
            else
            {
                // Non-linear styles get a symmetric three-stop ramp c1, c2, c1 with c2 at the
                // middle location, drawn at a fixed 180 degrees, so neither gradAngle nor the
                // source edges affect it.
                colors = new int[3];
                pcts = new int[3];
                locs = new int[3];
                colors[0] = c1.ToRgb();
                pcts[0] = (int)(c1.A / 255.0f * 100).Round();
                locs[0] = 0;
                colors[1] = c2.ToRgb();
                pcts[1] = (int)(c2.A / 255.0f * 100).Round();
                locs[1] = (int)(255.0 / 2.0).Round();
                colors[2] = c1.ToRgb();
                pcts[2] = (int)(c1.A / 255.0f * 100).Round();
                locs[2] = 255;
                angle = ReflectedLinearGradientAngle;
            }

            angle = ImagingHelper.NormalizeAngle(angle);

            // Rectangle.Round rounds position and size to whole units, so the filled rectangle can
            // differ from dstRect by up to half a unit in each value.
            var rect = Rectangle.Round(dstRect);
            // Always a linear fill type, even for the non-linear style, whose mirrored look comes
            // only from its stops.
            v.StartGradientFill(eGradientType.linear,
                rect.Left, rect.Top, rect.Width, rect.Height, angle,
                colors, pcts, locs
            );
        }

        #endregion
        #region Set Overlay Gradient

        /// <summary>
        /// Handles only linear fill types, so any other fillType leaves v untouched. r is the
        /// source bounds and itemBounds the destination, so the ramp covers r's extent within the
        /// whole item.
        /// </summary>
        protected override void SetFillCore(eGradientType fillType, bwVectorData v, RectangleF r, AppearanceDrawState state, RectangleF itemBounds, float rotation, DrawingTheme drawingTheme, bool shine = false)
        {
            // compute the solid blend color (respects BlendDisabled)
            var b = this.GetSolidBlendColor(drawingTheme);
            // The stored angle, the shape rotation and RotateWithShape are combined into the angle
            // passed on as gradAngle.
            var gradAngle = GradientRotationAngleCalculator.CalculateRotatedGradientAngle(
                this.Angle,
                rotation,
                this.RotateWithShape,
                null
            );

            if (fillType == eGradientType.linear)
            {
                List<Color> overlayBlendColors = null;
                if (this.BlendMode == BlendMode.Screen)
                {
                    // Stop colours are resolved through the theme; GetScreenColors uses them only
                    // when there are exactly two stops.
                    overlayBlendColors = Stops.Select(stop => stop.Color.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme)).ToList();
                }
                SetLinearOverlayFill(v, r, itemBounds, b, overlayBlendColors, this.Alpha, this.Scale, this.Reverse, this.AdjustY, gradAngle, this.BlendMode, this.Style, shine);
            }
        }
        #endregion
        #region Overlay Methods (New)
        /// <summary>
        /// In Multiply mode the base class's plain gradient is drawn into a premultiplied bitmap
        /// the size of the underlay, combined with the underlay through Multiply, and drawn into
        /// dstBounds. Every other mode paints the derived overlay colours directly with a brush.
        /// </summary>
        protected override void PaintLinearFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, float rotation, bool rotateWithShapeOverride, DrawingTheme drawingTheme, Bitmap fillUnderlay, float alphaMultiplier)
        {
            if (this.BlendMode == BlendMode.Multiply)
            {
                using (var overlay = new Bitmap(fillUnderlay.Width, fillUnderlay.Height, PixelFormat.Format32bppPArgb))
                {
                    using (var gr = Graphics.FromImage(overlay))
                    {
                        gr.SmoothingMode = SmoothingMode.AntiAlias;
                        gr.PixelOffsetMode = PixelOffsetMode.Half;
                        gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        // Translating by the rounded top-left of the path bounds draws the path
                        // relative to that corner inside the bitmap.
                        var l = Point.Round(path.GetBounds().Location);
                        gr.TranslateTransform(-l.X, -l.Y);
                        base.PaintLinearFill(gr, path, srcBounds, dstBounds, rotation, rotateWithShapeOverride, drawingTheme, fillUnderlay, alphaMultiplier);
                    }
                    Bitmap multipliedImage = null;
                    try
                    {
                        // The multiplied bitmap is disposed in the finally block even if drawing
                        // throws; overlay is disposed by its using block.
                        multipliedImage = fillUnderlay.Multiply(overlay);
                        g.DrawImageUnmanaged(multipliedImage, dstBounds);
                    }
                    finally
                    {
                        multipliedImage?.Dispose();
                        multipliedImage = null;
                    }
                }
                // exit early
                return;
            }
            List<Color> overlayBlendColors = null;
            if (this.BlendMode == BlendMode.Screen)
            {
                overlayBlendColors = Stops.Select(stop => stop.Color.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme)).ToList();
            }
            // Unlike SetFillCore, the rotation is passed as a calculator object so the brush works
            // out the angle itself, and rotateWithShapeOverride takes part in that.
            var gradientRotation = new GradientRotationAngleCalculator(rotation, this.Angle, this.RotateWithShape, rotateWithShapeOverride);
            // alphaMultiplier is forwarded so the blend colour can be faded before the end colours
            // are derived.
            PaintLinearOverlayFill(g, path, srcBounds, dstBounds, this.GetSolidBlendColor(drawingTheme), overlayBlendColors, this.Alpha, this.Scale, this.Reverse, this.AdjustY, gradientRotation, this.BlendMode, this.Style, alphaMultiplier);
        }

        /// <summary>
        /// Only Multiply mode differs from the base radial fill; radial fills never go through the
        /// overlay colour derivation in this class.
        /// </summary>
        protected override void PaintRadialFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, float rotation, bool rotateWithShapeOverride, DrawingTheme drawingTheme, Bitmap fillUnderlay, float alphaMultiplier)
        {
            if (this.BlendMode == BlendMode.Multiply)
            {
                // create a white background with the underlay image on top of it
                using (var whiteBackground = new Bitmap(fillUnderlay.Width, fillUnderlay.Height, PixelFormat.Format32bppPArgb))
                {
                    // Drawing the underlay over white first makes its transparent areas white
                    // instead of transparent when they are multiplied.
                    using (var graphics = Graphics.FromImage(whiteBackground))
                    {
                        graphics.Clear(Color.White);
                        graphics.DrawImageUnmanaged(fillUnderlay, new Point(0, 0));
                    }

                    using (var overlay = new Bitmap(fillUnderlay.Width, fillUnderlay.Height, PixelFormat.Format32bppPArgb))
                    {
                        using (var gr = Graphics.FromImage(overlay))
                        {
                            // Unlike the linear Multiply path, no smoothing, pixel offset or
                            // interpolation modes are set on this graphics.
                            var l = Point.Round(path.GetBounds().Location);
                            gr.TranslateTransform(-l.X, -l.Y);
                            base.PaintRadialFill(gr, path, srcBounds, dstBounds, rotation, rotateWithShapeOverride, drawingTheme, fillUnderlay, alphaMultiplier);
                        }
                        Bitmap multipliedImage = null;
                        try
                        {
                            multipliedImage = whiteBackground.Multiply(overlay);
                            g.DrawImageUnmanaged(multipliedImage, dstBounds);
                        }
                        finally
                        {
                            multipliedImage?.Dispose();
                            multipliedImage = null;
                        }
                    }
                }
                // exit early
                return;
            }
            base.PaintRadialFill(g, path, srcBounds, dstBounds, rotation, rotateWithShapeOverride, drawingTheme, fillUnderlay, alphaMultiplier);
        }

        /// <summary>
        /// Picks the overlay gradient of an appearance, the same one GetDefaultGradient reads from
        /// the default appearance.
        /// </summary>
        protected override IGradient GetParentGradientFill(IAppearance a) => a.GradientOverlayFill;

        /// <summary>
        /// Resolves the appearance's solid fill colour through the theme's colours and colour
        /// scheme; every overlay end colour is derived from this base.
        /// </summary>
        private Color GetSolidBlendColor(DrawingTheme drawingTheme)
        {
            return (Appearance.SolidFill.Color).ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme);
        }

        #endregion
        #region Paint Overlay Method (Old)

        /// <summary>
        /// Shorthand overloads: the path's own bounds become the destination when none is given,
        /// the height adjustment is 0 unless passed, and no rotation calculator is supplied, so the
        /// brush runs vertically with alphaMultiplier 1.
        /// </summary>
        public static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF bounds, Color blendColor, float alpha, float scale, bool reverse, BlendMode blendmode = BlendMode.Overlay, GradientStyle style = GradientStyle.Linear)
        {
            PaintLinearOverlayFill(g, path, bounds, path.GetBounds(), blendColor, null, alpha, scale, reverse, 0, null, blendmode, style);
        }

        public static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF bounds, Color blendColor, IList<Color> overlayBlendColors, float alpha, float scale, bool reverse, BlendMode blendmode = BlendMode.Overlay, GradientStyle style = GradientStyle.Linear)
        {
            PaintLinearOverlayFill(g, path, bounds, path.GetBounds(), blendColor, overlayBlendColors, alpha, scale, reverse, 0, null, blendmode, style);
        }

        public static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, Color blendColor, float alpha, float scale, bool reverse, BlendMode blendmode = BlendMode.Overlay, GradientStyle style = GradientStyle.Linear)
        {
            PaintLinearOverlayFill(g, path, srcBounds, dstBounds, blendColor, null, alpha, scale, reverse, 0, null, blendmode, style);
        }

        public static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, Color blendColor, IList<Color> overlayBlendColors, float alpha, float scale, bool reverse, BlendMode blendmode = BlendMode.Overlay, GradientStyle style = GradientStyle.Linear)
        {
            PaintLinearOverlayFill(g, path, srcBounds, dstBounds, blendColor, overlayBlendColors, alpha, scale, reverse, 0, null, blendmode, style);
        }

        public static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, Color blendColor, float alpha, float scale, bool reverse, int adjY, BlendMode blendmode = BlendMode.Overlay, GradientStyle style = GradientStyle.Linear)
        {
            PaintLinearOverlayFill(g, path, srcBounds, dstBounds, blendColor, null, alpha, scale, reverse, adjY, null, blendmode, style);
        }

        #endregion
        #region Paint Overlay Method (New)

        /// <summary>
        /// GDI+ counterpart of SetLinearOverlayFill, with the same colour and geometry steps,
        /// painting through a LinearGradientBrush. Here the reversed stop order depends on the raw
        /// source height, and the angle comes from the calculator without any mirroring.
        /// </summary>
        static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, Color blendColor, IList<Color> overlayBlendColors, float alpha, float scale, bool reverse, int adjY, GradientRotationAngleCalculator gradientRotationCalculator = null, BlendMode blendmode = BlendMode.Overlay, GradientStyle style = GradientStyle.Linear, float alphaMultiplier = 1)
        {
            var r = dstBounds;
            var srcRect = srcBounds.NormalizeRectangle();
            // A multiplier of 1 or more leaves the colour unchanged. Below 1, the faded alpha
            // reaches c1 and c2 because MergeColors copies the base colour's alpha onto both.
            if (alphaMultiplier < 1)
                blendColor = blendColor.ApplyAlpha(alphaMultiplier);

            Color c1 = Color.White, c2 = Color.Black;
            if (blendmode == BlendMode.Overlay) // overlay
                GetOverlayColors(blendColor, alpha, out c1, out c2, reverse);
            else if (blendmode == BlendMode.Screen) // screen
                GetScreenColors(blendColor, overlayBlendColors, alpha, out c1, out c2, reverse);
            else if (blendmode == BlendMode.Normal) // normal
                GetNormalColors(blendColor, alpha, out c1, out c2, reverse);

            // apply scale
            var offsetX = (srcRect.Width * ((scale - 1) / 2));
            var offsetY = (srcRect.Height * ((scale - 1) / 2));
            // Normalized for the geometry, while the raw bounds still decide the stop order below.
            var dstRect = r.NormalizeRectangle();

            dstRect.Inflate(offsetX, offsetY);
            // adjust height for wrap effect (glass test)
            dstRect.Height += adjY;

            float startUnitPt, endUnitPt;
            if (style == GradientStyle.Linear)
            {
                startUnitPt = (srcRect.Top - offsetY - dstRect.Top) / dstRect.Height;
                endUnitPt = (srcRect.Bottom + offsetY - dstRect.Top) / dstRect.Height;
            }
            else
            {
                startUnitPt = (srcRect.Left - offsetX - dstRect.Left) / dstRect.Width;
                endUnitPt = (srcRect.Right + offsetX - dstRect.Left) / dstRect.Width;
            }

            if (startUnitPt < 0)
                startUnitPt = 0;
            else if (startUnitPt > 1)
                startUnitPt = 1;
            if (endUnitPt < 0)
                endUnitPt = 0;
            else if (endUnitPt > 1)
                endUnitPt = 1;

            // protect div/0 errors
            if (dstRect.Width == 0 || dstRect.Height == 0)
                return;

            if (style == GradientStyle.Linear)
            {
                // create gradient brush
                using (var b = CreateLinearGradientBrush(dstRect, c1, c2, gradientRotationCalculator))
                {
                    var blend = new ColorBlend(4);
                    // ColorBlend needs its first position at 0 and its last at 1, which stops 0
                    // and 3 provide; stops 1 and 2 coincide with them when the source spans the
                    // whole destination.
                    if (srcBounds.Height > 0)
                    {
                        blend.Positions[0] = 0f;
                        blend.Colors[0] = c1;

                        blend.Positions[1] = startUnitPt;
                        blend.Colors[1] = c1;

                        blend.Positions[2] = endUnitPt;
                        blend.Colors[2] = c2;

                        blend.Positions[3] = 1f;
                        blend.Colors[3] = c2;
                    }
                    else
                    {
                        blend.Positions[0] = 0f;
                        blend.Colors[0] = c2;

                        blend.Positions[1] = startUnitPt;
                        blend.Colors[1] = c2;

                        blend.Positions[2] = endUnitPt;
                        blend.Colors[2] = c1;

                        blend.Positions[3] = 1f;
                        blend.Colors[3] = c1;
                    }
                    // Replaces the brush's two-colour ramp from c1 to c2 with the four-stop blend.
                    b.InterpolationColors = blend;
                    g.FillPath(b, path);
                }
            }
            else // radial
            {
                // The "radial" style is a linear brush at 180 degrees with c1 at both edges and c2
                // in the middle, giving a ramp mirrored across the rectangle.
                using (var b = new LinearGradientBrush(dstRect, c1, c2, ReflectedLinearGradientAngle, true))
                {
                    var blend = new ColorBlend(3)
                    {
                        Positions =
                        {
                            [0] = 0f,
                            [1] = 0.5f,
                            [2] = 1f
                        },
                        Colors =
                        {
                            [0] = c1,
                            [1] = c2,
                            [2] = c1
                        }
                    };
                    b.InterpolationColors = blend;
                    g.FillPath(b, path);
                }
            }
        }

        /// <summary>
        /// With no calculator the ramp runs from top to bottom; otherwise the calculator's angle is
        /// used and passed as scalable.
        /// </summary>
        static LinearGradientBrush CreateLinearGradientBrush(RectangleF rect, Color color1, Color color2, GradientRotationAngleCalculator gradientRotationCalculator)
        {
            if (gradientRotationCalculator == null)
                return new LinearGradientBrush(rect, color1, color2, LinearGradientMode.Vertical);

            var angle = gradientRotationCalculator.CalculateRotatedGradientAngle();
            // create the linear gradient brush with the new angle
            return new LinearGradientBrush(rect, color1, color2, angle, true);
        }

        #endregion
        #region Xml Formatter

        /// <summary>
        /// Writes the raw fields, sentinels included, so an unset value reads back as unset.
        /// ReadXElement must use the same attribute names; adjusty is written here as adjustY,
        /// while its XmlSerializer mapping on the field uses adjY.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer, XName name)
        {
            var xele = base.CreateXElement(writer, name);
            xele.Add(
                EnumValue.ToXAttribute<BlendMode>("blendMode", this.blendmode),
                new XAttribute("alpha", alpha),
                new XAttribute("scale", scale),
                EnumValue.ToXAttribute<BoolState>("reverse", this.reverse),
                new XAttribute("adjustY", this.adjusty)
            );
            return xele;
        }

        /// <summary>
        /// The explicit float and int conversions throw if alpha, scale or adjustY is missing or
        /// not numeric, so the element must carry all three attributes.
        /// </summary>
        internal override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            this.blendmode = xelement.Attribute<BlendMode>("blendMode");
            this.alpha = (float)xelement.Attribute("alpha");
            this.scale = (float)xelement.Attribute("scale");
            this.reverse = xelement.Attribute<BoolState>("reverse");
            this.adjusty = (int)xelement.Attribute("adjustY");
        }
        #endregion
        #region Serialization
        internal GradientOverlay(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        /// <summary>
        /// During a copy operation the resolved property values are written, so inherited values
        /// are stored explicitly; otherwise the raw fields go out with their sentinels. The key
        /// names must match those read in SetObjectData.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            var isCopyOperation = (Appearance != null) && Appearance.IsCopyOperation(context);
            info.AddValue("blendmode", isCopyOperation ? this.BlendMode : this.blendmode);
            info.AddValue("alpha", isCopyOperation ? this.Alpha : this.alpha);
            info.AddValue("scale", isCopyOperation ? this.Scale : this.scale);
            info.AddValue("reverse", isCopyOperation ? this.Reverse.ToBoolState() : this.reverse);
            info.AddValue("adjusty", isCopyOperation ? this.AdjustY : this.adjusty);
        }

        /// <summary>
        /// Reads each lowercase key written by GetObjectData, passing the field's current value as
        /// the second argument.
        /// </summary>
        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
            this.blendmode = info.GetValue("blendmode", this.blendmode);
            this.alpha = info.GetSingle("alpha", this.alpha);
            this.scale = info.GetSingle("scale", this.scale);
            this.reverse = info.TryGetValue("reverse", this.reverse);
            this.adjusty = info.GetInt32("adjusty", this.adjusty);
        }

        #endregion

    }
}
