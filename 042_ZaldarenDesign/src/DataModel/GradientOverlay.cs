/*
 * Models and renders a gradient overlay that tints a shape's solid fill color toward a lighter and
 * a darker shade. The class adds five settings (blend mode, alpha, scale, reverse, vertical
 * adjustment) held in a GradientOverlayModel, where sentinel values mean "unset" and the public
 * getters then fall back to the default appearance's GradientOverlayFill or to fixed constants.
 * Rendering follows two routes built on the same color math: SetLinearOverlayFill writes gradient
 * stops into a bwVectorData, and PaintLinearOverlayFill fills a GDI+ path with a
 * LinearGradientBrush. Both derive two end colors from the blend color, then place them inside a
 * rectangle grown by scale and adjY. ColorDodge instead renders the base gradient offscreen and
 * combines it with the fill underlay.
 */
namespace Zaldaren.Design.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Zaldaren.Bridgewater.Player.Objects.Data;
    using Zaldaren.DataModel.Design.Appearance.Gradient;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Drawing;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Undo;
    using Zaldaren.Utility;

    [Serializable]
    public sealed class GradientOverlay : Gradient<GradientOverlayModel>, IGradientOverlay
    {
        /// <summary>
        /// Used to mirror a linear gradient horizontally (180 minus the angle) and as the fixed
        /// angle of the non-linear style, whose stops run c1, c2, c1.
        /// </summary>
        private const float ReflectedLinearGradientAngle = 180.0f;

        #region Properties

        /// <summary>
        /// Raw value for XML: the getter returns the stored model value, including the Undefined
        /// sentinel, so an unset mode round-trips as unset instead of being replaced by the
        /// resolved default.
        /// </summary>
        [XmlAttribute("blendMode")]
        public BlendMode BlendModeAttribute
        {
            get { return Model.BlendMode; }

            set { Model.BlendMode.Value = value; }
        }

        [XmlIgnore]
        public BlendMode BlendMode
        {
            get
            {
                // Undefined means unset. The default appearance's GradientOverlayFill is consulted
                // only when this effect is a Fill; with no default appearance or another effect
                // type the mode resolves to Screen.
                if (Model.BlendMode == BlendMode.Undefined)
                {
                    var defaultAppearance = GetDefaultAppearance(AppearanceDefault.Fill);
                    if (defaultAppearance == null)
                    {
                        return BlendMode.Screen;
                    }

                    return EffectType == EffectType.Fill
                        ? defaultAppearance.GradientOverlayFill.BlendMode
                        : BlendMode.Screen;
                }

                return Model.BlendMode;
            }

            set
            {
                // Only a real change is recorded. RegisterUndo receives a restore callback that
                // writes the old raw value back and calls Change(false), a getter for the current
                // raw value, the new value and the property name.
                if (Model.BlendMode != value)
                {
                    this.RegisterUndo(
                        oldValue =>
                        {
                            Model.BlendMode = oldValue;
                            Change(false);
                        },
                        () => Model.BlendMode.Value,
                        value,
                        "BlendMode");
                }
            }
        }

        /// <summary>
        /// Raw alpha for XML; -1 is the unset sentinel that Reset writes, and it is serialized as
        /// is.
        /// </summary>
        [XmlAttribute("alpha")]
        public float AlphaAttribute
        {
            get { return Model.Alpha; }

            set { Model.Alpha.Value = value; }
        }

        [XmlIgnore]
        public float Alpha
        {
            get
            {
                // -1 marks an unset alpha and is compared through FloatingPointHelper rather than
                // ==. Unset resolves to the default overlay alpha for Fill effects, otherwise 1,
                // which in MergeColors means the overlay colors fully replace the base color.
                if (FloatingPointHelper.Equal(Model.Alpha, -1.0f))
                {
                    var defaultAppearance = GetDefaultAppearance(AppearanceDefault.Fill);
                    if (defaultAppearance == null)
                    {
                        return 1;
                    }

                    return EffectType == EffectType.Fill
                        ? defaultAppearance.GradientOverlayFill.Alpha
                        : 1;
                }

                return Model.Alpha;
            }

            set
            {
                // Writing -1 stores the sentinel again, so the getter goes back to the default.
                if (FloatingPointHelper.NotEqual(Model.Alpha, value))
                {
                    this.RegisterUndo(
                        oldValue =>
                        {
                            Model.Alpha = oldValue;
                            Change(false);
                        },
                        () => Model.Alpha.Value,
                        value,
                        "Alpha");
                }
            }
        }

        /// <summary>
        /// Raw scale for XML, -1 when unset.
        /// </summary>
        [XmlAttribute("scale")]
        public float ScaleAttribute
        {
            get { return Model.Scale; }

            set { Model.Scale.Value = value; }
        }

        [XmlIgnore]
        public float Scale
        {
            get
            {
                // Unset scale resolves to the default overlay scale or to 1; a scale of 1 makes
                // scaleX and scaleY zero in the fill methods, so the gradient rectangle keeps the
                // destination size.
                if (FloatingPointHelper.Equal(Model.Scale, -1.0f))
                {
                    var defaultAppearance = GetDefaultAppearance(AppearanceDefault.Fill);
                    if (defaultAppearance == null)
                    {
                        return 1;
                    }

                    return EffectType == EffectType.Fill
                        ? defaultAppearance.GradientOverlayFill.Scale
                        : 1;
                }

                return Model.Scale;
            }

            set
            {
                if (FloatingPointHelper.NotEqual(Model.Scale, value))
                {
                    this.RegisterUndo(
                        oldValue =>
                        {
                            Model.Scale = oldValue;
                            Change(false);
                        },
                        () => Model.Scale.Value,
                        value,
                        "Scale");
                }
            }
        }

        /// <summary>
        /// Raw tri-state value for XML, so Undefined survives serialization; the bool Reverse
        /// property cannot express it.
        /// </summary>
        [XmlAttribute("reverse")]
        public BoolState ReverseAttribute
        {
            get { return Model.Reverse; }

            set { Model.Reverse.Value = value; }
        }

        [XmlIgnore]
        public bool Reverse
        {
            get
            {
                // Undefined falls back to the default overlay's Reverse for Fill effects,
                // otherwise false; True and False map directly.
                if (Model.Reverse == BoolState.Undefined)
                {
                    var defaultAppearance = GetDefaultAppearance(AppearanceDefault.Fill);
                    if (defaultAppearance == null)
                    {
                        return false;
                    }

                    return EffectType == EffectType.Fill
                        ? defaultAppearance.GradientOverlayFill.Reverse
                        : false;
                }

                return Model.Reverse == BoolState.True;
            }

            set
            {
                // The bool is always stored as an explicit True or False, so this setter never
                // returns the model to Undefined.
                var state = value ? BoolState.True : BoolState.False;
                if (Model.Reverse != state)
                {
                    this.RegisterUndo(
                        oldValue =>
                        {
                            Model.Reverse = oldValue;
                            Change(false);
                        },
                        () => Model.Reverse.Value,
                        state,
                        "Reverse");
                }
            }
        }

        /// <summary>
        /// Raw vertical adjustment for XML; int.MinValue is the unset sentinel.
        /// </summary>
        [XmlAttribute("adjY")]
        public int AdjustYAttribute
        {
            get { return Model.AdjustY; }

            set { Model.AdjustY.Value = value; }
        }

        [XmlIgnore]
        public int AdjustY
        {
            get
            {
                // int.MinValue means unset and resolves to the default overlay's AdjustY for Fill
                // effects, otherwise 0. The resolved value is added to the gradient rectangle's
                // height in the fill methods.
                if (Model.AdjustY == int.MinValue)
                {
                    var defaultAppearance = GetDefaultAppearance(AppearanceDefault.Fill);
                    if (defaultAppearance == null)
                    {
                        return 0;
                    }

                    return EffectType == EffectType.Fill
                        ? defaultAppearance.GradientOverlayFill.AdjustY
                        : 0;
                }

                return Model.AdjustY;
            }

            set
            {
                // Writing int.MinValue stores the sentinel, so the getter falls back to the
                // default again.
                if (Model.AdjustY != value)
                {
                    this.RegisterUndo(
                        oldValue =>
                        {
                            Model.AdjustY = oldValue;
                            Change(false);
                        },
                        () => Model.AdjustY.Value,
                        value,
                        "AdjustY");
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves model setup to the base class; a public parameterless constructor is also what
        /// XmlSerializer requires.
        /// </summary>
        public GradientOverlay()
        {
        }

        /// <summary>
        /// Registers the overlay as an EffectType.Fill effect, the case in which the property
        /// getters consult the default appearance.
        /// </summary>
        public GradientOverlay(GradientOverlayModel model, IAppearance appearance)
            : base(EffectType.Fill, model, appearance)
        {
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Deserialization constructor; all work is left to the base class.
        /// </summary>
        internal GradientOverlay(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// After the base reset, each overlay setting returns to its unset sentinel, so every
        /// getter falls back to the default appearance or to fixed constants until it is set again.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            Model.BlendMode = BlendMode.Undefined;
            Model.Alpha = -1;
            Model.Scale = -1;
            Model.Reverse = BoolState.Undefined;
            Model.AdjustY = int.MinValue;
        }

        protected override GradientOverlayModel CreateModel()
        {
            return new GradientOverlayModel();
        }

        /// <summary>
        /// Null when there is no default appearance, through the null-conditional operator.
        /// </summary>
        protected override IGradient GetDefaultGradient()
        {
            return GetDefaultAppearance(AppearanceDefault.Fill)?.GradientOverlayFill;
        }

        #endregion

        /// <summary>
        /// Empty override: the undo callbacks above call Change(false), which does nothing further
        /// in this class.
        /// </summary>
        public override void Change(bool restore = false)
        {
        }

        #region Utility

        /// <summary>
        /// Scales each RGB channel by alpha and truncates; the result is opaque because FromArgb(r,
        /// g, b) sets alpha to 255. Alpha must lie in 0..1, otherwise a channel leaves 0..255 and
        /// FromArgb throws. Example: R 200 at alpha 0.5 gives 100.
        /// </summary>
        private static Color PreMultiply(Color c1, float alpha)
        {
            return Color.FromArgb((int)(c1.R * alpha), (int)(c1.G * alpha), (int)(c1.B * alpha));
        }

        /// <summary>
        /// Overlay formula per channel in integer arithmetic: a dark base (below 128) is
        /// multiplied, a light base is screened. Examples: B 100, L 255 gives 2*100*255/255 = 200;
        /// B 200, L 0 gives 255 - 2*55*255/255 = 145. Results stay within 0..255, so the byte cast
        /// does not wrap.
        /// </summary>
        private static byte ChannelBlend_Overlay(byte B, byte L)
        {
            return  (byte)((B < 128.0) ? 
                             ((2 * B * L / 255)) : 
                             ((255 - 2 * (255 - B) * (255 - L) / 255)));
        }

        /// <summary>
        /// Applies the channel overlay to R, G and B only; the alpha of both inputs is ignored and
        /// the result is opaque.
        /// </summary>
        private static Color ChannelBlend_Overlay(Color B, Color L)
        {
            return Color.FromArgb(ChannelBlend_Overlay(B.R, L.R), 
                ChannelBlend_Overlay(B.G, L.G),
                ChannelBlend_Overlay(B.B, L.B));
        }

        /// <summary>
        /// Mixes each color with the base as alpha*c + (1 - alpha)*base per channel, clamped at
        /// 255, and gives both results the base color's alpha byte. Example with alpha 0.5, c1
        /// white and base R 100: c1.R becomes 127 + 50 = 177. With reverse the two results are
        /// swapped after mixing.
        /// </summary>
        private static void MergeColors(Color baseColor, float alpha, ref Color c1, ref Color c2, bool reverse = false)
        {
            // Captured before baseColor is replaced by its premultiplied opaque copy, which would
            // lose the original alpha.
            byte alpha1 = baseColor.A;

            c1 = PreMultiply(c1, alpha);
            c2 = PreMultiply(c2, alpha);

            baseColor = PreMultiply(baseColor, 1 - alpha);

            c1 = Color.FromArgb(alpha1, 
                Math.Min(255, c1.R + baseColor.R),
                Math.Min(255, c1.G + baseColor.G), 
                Math.Min(255, c1.B + baseColor.B));
            c2 = Color.FromArgb(alpha1, 
                Math.Min(255, c2.R + baseColor.R),
                Math.Min(255, c2.G + baseColor.G), 
                Math.Min(255, c2.B + baseColor.B));

            if (reverse)
            {
                var tmp = c1;
                c1 = c2;
                c2 = tmp;
            }
        }

        /// <summary>
        /// Overlaying the base with white and with black gives a lighter c1 and a darker c2. A base
        /// channel of 100 yields c1 200 and c2 0; a base channel of 200 yields c1 255 and c2 145.
        /// Both are then mixed back toward the base by alpha.
        /// </summary>
        public static void GetOverlayColors(Color baseColor, float alpha, out Color c1, out Color c2,
            bool reverse = false)
        {
            c1 = ChannelBlend_Overlay(baseColor, Color.White);
            c2 = ChannelBlend_Overlay(baseColor, Color.Black);

            MergeColors(baseColor, alpha, ref c1, ref c2, reverse);
        }

        /// <summary>
        /// Works like GetOverlayColors except that the two overlay colors come from
        /// overlayBlendColors when it holds exactly two entries; null or any other count falls back
        /// to white and black, giving the same result as GetOverlayColors.
        /// </summary>
        private static void GetScreenColors(Color baseColor, IList<Color> overlayBlendColors, float alpha, out Color c1, out Color c2, bool reverse = false)
	    {
			var overlayC1 = Color.White;
		    var overlayC2 = Color.Black;

		    bool fitsRequiredSpec = overlayBlendColors != null && overlayBlendColors.Count == 2;
		    if (fitsRequiredSpec)
		    {
				overlayC1 = overlayBlendColors[0];
				overlayC2 = overlayBlendColors[1];
		    }

		    c1 = ChannelBlend_Overlay(baseColor, overlayC1);
		    c2 = ChannelBlend_Overlay(baseColor, overlayC2);

		    MergeColors(baseColor, alpha, ref c1, ref c2, reverse);
	    }

        /// <summary>
        /// Skips the overlay step: pure white and pure black are mixed directly with the base color
        /// by alpha.
        /// </summary>
        public static void GetNormalColors(Color baseColor, float alpha, out Color c1, out Color c2, bool reverse = false)
        {
            c1 = Color.White;
            c2 = Color.Black;

            MergeColors(baseColor, alpha, ref c1, ref c2, reverse);
        }

        /// <summary>
        /// Uses bounds as both source and destination, scale 1, no vertical adjustment and an angle
        /// of 90; Lightened mode then uses white and black.
        /// </summary>
        public static void SetLinearOverlayFill(bwVectorData v, RectangleF bounds, Color blendColor, float alpha,
            bool reverse = false, 
            BlendMode blendMode = BlendMode.Screen,
            GradientStyle style = GradientStyle.Linear,
            bool shine = false)
        {
            SetLinearOverlayFill(v, bounds, bounds, blendColor, null, alpha, 1.0f, reverse, 0, 90, blendMode, style, shine);
        }

	    /// <summary>
	    /// Same defaults as the form above, but passes overlayBlendColors through for Lightened
	    /// mode.
	    /// </summary>
	    public static void SetLinearOverlayFill(bwVectorData v, RectangleF bounds, Color blendColor, IList<Color> overlayBlendColors, float alpha,
		    bool reverse = false, 
		    BlendMode blendMode = BlendMode.Screen,
		    GradientStyle style = GradientStyle.Linear,
            bool shine = false)
	    {
		    SetLinearOverlayFill(v, bounds, bounds, blendColor, overlayBlendColors, alpha, 1.0f, reverse, 0, 90, blendMode, style, shine);
	    }

        /// <summary>
        /// Full form without overlay colors; Lightened mode then uses white and black.
        /// </summary>
        public static void SetLinearOverlayFill(bwVectorData v, RectangleF srcBounds, RectangleF dstBounds,
            Color blendColor, float alpha, float scale, bool reverse, int adjY, float gradAngle,
            BlendMode blendMode = BlendMode.Screen,
            GradientStyle style = GradientStyle.Linear,
            bool shine = false)
        {
            SetLinearOverlayFill(v, srcBounds, dstBounds, blendColor, null, alpha, scale, reverse, adjY, gradAngle, blendMode, style, shine);
        }

        /// <summary>
        /// Picks the end colors c1 and c2 by blend mode, grows the destination rectangle by scale
        /// and adjY, and computes where the source's top and bottom (left and right for the other
        /// style) fall as fractions of that rectangle. It then turns these into stops for v, with
        /// positions on a 0..255 scale and opacities as 0..100 percentages. Nothing is written when
        /// the grown rectangle has zero width or height.
        /// </summary>
        public static void SetLinearOverlayFill(bwVectorData v, RectangleF srcBounds, RectangleF dstBounds,
            Color blendColor, IList<Color> overlayBlendColors, float alpha, float scale, bool reverse, int adjY, float gradAngle,
            BlendMode blendMode = BlendMode.Screen,
            GradientStyle style = GradientStyle.Linear,
            bool shine = false)
	    {
		    var gradBounds = dstBounds;
		    var normalizeSrcBounds = srcBounds.NormalizeRectangle();

		    Color c1 = Color.White, c2 = Color.Black;
		    // Blend modes other than Screen, Lightened and Normal keep opaque white and black,
		    // unmixed with the base color.
		    if (blendMode == BlendMode.Screen)
		    {
			    GetOverlayColors(blendColor, alpha, out c1, out c2, reverse);
		    }
		    else if (blendMode == BlendMode.Lightened) // Color Screen
		    {
			    GetScreenColors(blendColor, overlayBlendColors, alpha, out c1, out c2, reverse);
		    }
		    else if (blendMode == BlendMode.Normal)
		    {
			    GetNormalColors(blendColor, alpha, out c1, out c2, reverse);
		    }
            
		    // Half of the extra size per side. Example: width 100 and scale 1.5 give scaleX 25, so
		    // Inflate widens the rectangle to 150; a scale below 1 gives a negative value and
		    // shrinks it.
		    float scaleX = normalizeSrcBounds.Width*((scale - 1)/2);
		    float scaleY = normalizeSrcBounds.Height*((scale - 1)/2);

		    var gradientRect = gradBounds.NormalizeRectangle();
		    gradientRect.Inflate(scaleX, scaleY);
		    // adjY lengthens the rectangle at the bottom only, or shortens it when negative, since
		    // Top is unchanged.
		    gradientRect.Height += adjY;

		    float adjusty1, adjustY2;
		    
		    if (style == GradientStyle.Linear)
		    {
			    // Fractions of the grown rectangle at which the scaled source top and bottom lie.
			    // Example: source and destination (0,0,100,100), scale 1.5, adjY 50: the rectangle
			    // becomes (-25,-25,150,200), adjusty1 = 0/200 = 0 and adjustY2 = 150/200 = 0.75.
			    adjusty1 = (float)(normalizeSrcBounds.Top - scaleY - gradientRect.Top)/gradientRect.Height;
			    adjustY2 = (float)(normalizeSrcBounds.Bottom + scaleY - gradientRect.Top)/gradientRect.Height;
		    }
		    else
		    {
			    adjusty1 = (float)(normalizeSrcBounds.Left - scaleX - gradientRect.Left)/gradientRect.Width;
			    adjustY2 = (float)(normalizeSrcBounds.Right + scaleX - gradientRect.Left)/gradientRect.Width;
		    }

		    // Clamped to 0..1, the range that the 0..255 stop scale below maps from.
		    if (adjusty1 < 0f)
		    {
			    adjusty1 = 0;
		    }
		    else if (adjusty1 > 1)
		    {
			    adjusty1 = 1;
		    }

		    if (adjustY2 < 0)
		    {
			    adjustY2 = 0;
		    }
		    else if (adjustY2 > 1)
		    {
			    adjustY2 = 1;
		    }

		    // With a zero-sized rectangle the divisions above yield infinity or NaN; returning
		    // here leaves v untouched.
		    if (FloatingPointHelper.Equal(gradientRect.Width, 0) || FloatingPointHelper.Equal(gradientRect.Height, 0))
		    {
			    return;
		    }

            // stopPottions receives packed RGB values, opacity the alpha as a percentage, and
            // colors the stop positions on a 0..255 scale; the three arrays share one index per
            // stop.
            int[] stopPottions, opacity, colors;

		    if (style == GradientStyle.Linear)
		    {
				stopPottions = new int[4];
				opacity = new int[4];
				colors = new int[4];

                if (shine)
			    {
				    // For shine, the darker color c2 is overlaid with white and with mid-gray, and
				    // both results are mixed 24% with the blend color. Because reverse is true,
				    // color3 ends up holding the gray-derived color and color4 the white-derived
				    // one.
				    const int gradientColorVariation = 128;
				    var color3 = ChannelBlend_Overlay(c2, Color.White); // 1st Shine Color
				    var color4 = ChannelBlend_Overlay(c2, Color.FromArgb(gradientColorVariation, gradientColorVariation, gradientColorVariation)); // 2nd Shine Color

				    MergeColors(blendColor, 0.24f, ref color3, ref color4, true);

				    int shineColor1 = color3.ToRgb();
				    // Alpha byte to percent, for example 255 gives 100 and 128 gives 50.
				    int shineAlpha1 = (int)Math.Round(color3.A / 255.0f * 100);

				    int shineColor2 = color4.ToRgb();
				    int shineAlpha2 = (int)Math.Round(color4.A / 255.0f * 100);

				    // Channel-wise average of c1 and c2, alpha included.
				    var middleShineColor = Color.FromArgb((c1.A + c2.A) / 2, (c1.R + c2.R) / 2, (c1.G + c2.G) / 2,
					    (c1.B + c2.B) / 2);

				    stopPottions[0] = shineColor1;
				    opacity[0] = shineAlpha1;
				    colors[0] = 0;

				    // Stops 1 and 2 share position 127, so the shine colors end abruptly at the
				    // middle and the lower half runs from the average color to c2. The shine
				    // layout uses fixed positions regardless of scale and adjY.
				    stopPottions[1] = shineColor2;
				    opacity[1] = shineAlpha2;
				    colors[1] = 127;

				    stopPottions[2] = middleShineColor.ToRgb();
				    opacity[2] = (int)Math.Round(middleShineColor.A / 255.0f * 100);
				    colors[2] = 127;

				    stopPottions[3] = c2.ToRgb();
				    opacity[3] = (int)Math.Round(c2.A / 255.0f * 100);
				    colors[3] = 255;
			    }
			    else if (dstBounds.Height > 0)
			    {
				    // Solid c1 down to adjusty1, a blend to c2 between the two fractions, then
				    // solid c2. With the worked example above the positions are 0, 0, 191 and 255.
				    stopPottions[0] = c1.ToRgb();
				    opacity[0] = (int)Math.Round(c1.A / 255.0f * 100);
				    colors[0] = 0;

				    stopPottions[1] = c1.ToRgb();
				    opacity[1] = (int)Math.Round(c1.A / 255.0f * 100);
				    colors[1] = (int)Math.Round(adjusty1 * 255);

				    stopPottions[2] = c2.ToRgb();
				    opacity[2] = (int)Math.Round(c2.A / 255.0f * 100);
				    colors[2] = (int)Math.Round(adjustY2 * 255);

				    stopPottions[3] = c2.ToRgb();
				    opacity[3] = (int)Math.Round(c2.A / 255.0f * 100);
				    colors[3] = 255;
			    }
			    else
			    {
				    // With zero or negative destination height the layout is mirrored: c2 comes
				    // first and c1 last.
				    stopPottions[0] = c2.ToRgb();
				    opacity[0] = (int)Math.Round(c2.A / 255.0f * 100);
				    colors[0] = 0;

				    stopPottions[1] = c2.ToRgb();
				    opacity[1] = (int)Math.Round(c2.A / 255.0f * 100);
				    colors[1] = (int)Math.Round(adjusty1 * 255);

				    stopPottions[2] = c1.ToRgb();
				    opacity[2] = (int)Math.Round(c1.A / 255.0f * 100);
				    colors[2] = (int)Math.Round(adjustY2 * 255);

				    stopPottions[3] = c1.ToRgb();
				    opacity[3] = (int)Math.Round(c1.A / 255.0f * 100);
				    colors[3] = 255;
			    }

			    // A negative width reflects the angle across the vertical axis (180 minus the
			    // angle), and a negative height reflects it across the horizontal axis (360 minus
			    // the angle). Example: 90 with a negative height becomes 270; with both negative
			    // it becomes 360 - (180 - 90) = 270.
			    float tmpGradientAngle = gradAngle;
			    if (dstBounds.Width < 0)
			    {
				    tmpGradientAngle = ReflectedLinearGradientAngle - tmpGradientAngle;
			    }
			    if (dstBounds.Height < 0)
			    {
				    tmpGradientAngle = 360 - tmpGradientAngle;
			    }

			    gradAngle = tmpGradientAngle;
		    }
		    else
		    {
				// The other style builds a symmetric three-stop gradient, with c1 at both edges
				// and c2 at position 128 (127.5 rounded to even), at a fixed angle of 180
				// regardless of gradAngle.
				stopPottions = new int[3];
				opacity = new int[3];
				colors = new int[3];

				stopPottions[0] = c1.ToRgb();
				opacity[0] = (int)Math.Round(c1.A / 255.0f * 100);
				colors[0] = 0;

				stopPottions[1] = c2.ToRgb();
				opacity[1] = (int)Math.Round(c2.A / 255.0f * 100);
				colors[1] = (int)Math.Round((255 / 2.0f));

				stopPottions[2] = c1.ToRgb();
				opacity[2] = (int)Math.Round(c1.A / 255.0f * 100);
				colors[2] = 255;

				gradAngle = ReflectedLinearGradientAngle;
		    }

			gradAngle = gradAngle.NormalizeAngle();
		    // The grown rectangle is rounded to whole coordinates before it is passed to
		    // StartGradientFill.
		    var rect = Rectangle.Round(gradientRect);
		    v.StartGradientFill(eGradientType.linear, rect.Left, rect.Top, rect.Width, rect.Height, gradAngle,
			    stopPottions, opacity, colors);
	    }

        /// <summary>
        /// Only the linear fill type produces output here; other fill types write nothing. The
        /// blend color is the appearance's solid fill resolved against the theme, and the angle
        /// combines the gradient's Angle with the shape rotation.
        /// </summary>
        protected override void SetFillCore(eGradientType fillType, bwVectorData v, RectangleF r,
            AppearanceDrawState state, RectangleF itemBounds, float rotation, DrawingTheme drawingTheme,
            bool shine = false)
        {
            var solidBlendColor = GetSolidBlendColor(drawingTheme);
            float gradAngle = GradientRotationAngleCalculator.CalculateRotatedGradientAngle(Angle, rotation, RotateWithShape);

            if (fillType == eGradientType.linear)
            {
			    List<Color> overlayBlendColors = null;
				// In Lightened mode the gradient's stops become the overlay colors;
				// GetScreenColors uses them only when there are exactly two.
				if (this.BlendMode == BlendMode.Lightened)
			    {
				    overlayBlendColors = this.Stops
					    .Select(stop => stop.Color.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme)).ToList();
			    }

			    SetLinearOverlayFill(v, r, itemBounds, solidBlendColor, overlayBlendColors, 
				    this.Alpha, 
				    this.Scale, 
				    this.Reverse, this.AdjustY,
				    gradAngle, 
				    this.BlendMode, 
				    this.Style,
                    shine);
            }
        }

        /// <summary>
        /// For ColorDodge, the base gradient is rendered onto a bitmap the size of fillUnderlay,
        /// translated so that the path's bounding box starts at the origin. The result of
        /// IntelPrimitives.Imaging.Multiply over the underlay and that bitmap is then drawn into
        /// dstBounds. fillUnderlay must be non-null in this mode. Other modes paint directly
        /// through PaintLinearOverlayFill.
        /// </summary>
        protected override void PaintLinearFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, float rotation, bool rotateWithShapeOverride, DrawingTheme drawingTheme, Bitmap fillUnderlay, float alphaMultiplier)
        {
            if (this.BlendMode == BlendMode.ColorDodge)
            {
                using (var tempCanvas = new Bitmap(fillUnderlay.Width, fillUnderlay.Height))
                {
                    using (var tempGraphics = Graphics.FromImage(tempCanvas))
                    {
                        tempGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                        tempGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        tempGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        //use translate transform instead of offseting all drawing.
                        var offset = Point.Round(path.GetBounds().Location);
                        tempGraphics.TranslateTransform(-offset.X, -offset.Y);
                        base.PaintLinearFill(tempGraphics, path, srcBounds, dstBounds, rotation, rotateWithShapeOverride, drawingTheme, fillUnderlay, alphaMultiplier);
                    }

                    using (var modified = IntelPrimitives.Imaging.Multiply(fillUnderlay, tempCanvas))
                    {
                        g.DrawImageUnmanaged(modified, dstBounds);   
                    }
                }
            }
            else
            {
                // Same Lightened-mode stop colors as in SetFillCore; the rotation calculator
                // carries the rotation, Angle and both rotate-with-shape flags into brush
                // creation.
                var overlayBlendColors = this.BlendMode == BlendMode.Lightened ? this.Stops
                    .Select(stop => stop.Color.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme)).ToList() : null;
                var gradientRotationCalculator = new GradientRotationAngleCalculator(rotation, this.Angle, this.RotateWithShape, rotateWithShapeOverride);
                
				PaintLinearOverlayFill(g, path, 
					srcBounds, dstBounds,
					GetSolidBlendColor(drawingTheme), overlayBlendColors,
					this.Alpha, 
                    this.Scale, 
                    this.Reverse, this.AdjustY,
                    gradientRotationCalculator,
					this.BlendMode, 
                    this.Style,
                    alphaMultiplier);
            }
        }

        /// <summary>
        /// For ColorDodge, the underlay is first drawn over a white bitmap, so its transparent
        /// areas become white. The base radial gradient is rendered to a second bitmap at the path
        /// origin, and the Multiply result of the two is drawn into dstBounds. The early return
        /// skips the normal base painting on g.
        /// </summary>
        protected override void PaintRadialFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, float rotation, bool rotateWithShapeOverride, DrawingTheme drawingTheme, Bitmap fillUnderlay, float alphaMultiplier)
        {
            if (this.BlendMode == BlendMode.ColorDodge)
            {
                using (var newBack = new Bitmap(fillUnderlay.Width, fillUnderlay.Height))
                {
                    using (var g2 = Graphics.FromImage(newBack))
                    {
                        g2.Clear(Color.White);
                        g2.DrawImageUnmanaged(fillUnderlay, new Point(0, 0));
                    }

                    using (var tempCanvas = new Bitmap(fillUnderlay.Width, fillUnderlay.Height))
                    {
                        using (var tempGraphics = Graphics.FromImage(tempCanvas))
                        {
                            //use translate transform instead of offseting all drawing.
                            var offset = Point.Round(path.GetBounds().Location);
                            tempGraphics.TranslateTransform(-offset.X, -offset.Y);
                            base.PaintRadialFill(tempGraphics, path, srcBounds, dstBounds, rotation, rotateWithShapeOverride, drawingTheme, fillUnderlay, alphaMultiplier);
                        }

                        using (var modified = IntelPrimitives.Imaging.Multiply(newBack, tempCanvas))
                        {
                            g.DrawImageUnmanaged(modified, dstBounds);
                        }
                    }
                }

                return;
            }

            base.PaintRadialFill(g, path, srcBounds, dstBounds, rotation, rotateWithShapeOverride, drawingTheme, fillUnderlay, alphaMultiplier);
        }

        /// <summary>
        /// Uses the same GradientOverlayFill slot that GetDefaultGradient reads from the default
        /// appearance.
        /// </summary>
        protected override IGradient GetParentGradientFill(IAppearance a)
        {
            return a.GradientOverlayFill;
        }

        #endregion

		#region Colors

	    /// <summary>
	    /// The color being tinted is the appearance's solid fill color, resolved with the theme's
	    /// colors and color scheme.
	    /// </summary>
	    private Color GetSolidBlendColor(DrawingTheme drawingTheme)
	    {
		    return this.Appearance.SolidFill.Color.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme);
	    }
	    #endregion

		#region Fill Primitives
        /// <summary>
        /// The public overloads route to the private form below. The first two use path.GetBounds()
        /// as the destination, all but the adjY overload pass 0, and none passes a rotation
        /// calculator, which yields a plain vertical brush.
        /// </summary>
        public static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF bounds,
            Color blendColor, float alpha, float scale, bool reverse, BlendMode blendmode = BlendMode.Screen,
            GradientStyle style = GradientStyle.Linear)
        {
            PaintLinearOverlayFill(g, path, bounds, path.GetBounds(), blendColor, null, alpha, scale, reverse,
                0, null, blendmode, style);
        }

		public static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF bounds, Color blendColor,
			IList<Color> overlayBlendColors, float alpha, float scale, bool reverse,
			BlendMode blendmode = BlendMode.Screen, GradientStyle style = GradientStyle.Linear)
		{
			PaintLinearOverlayFill(g, path, bounds, path.GetBounds(), blendColor, overlayBlendColors, alpha, scale,
				reverse, 0, null, blendmode, style);
		}

		public static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF srcBounds,
            RectangleF dstBounds, Color blendColor, float alpha, float scale, bool reverse,
            BlendMode blendmode = BlendMode.Screen, GradientStyle style = GradientStyle.Linear)
        {
            PaintLinearOverlayFill(g, path, srcBounds, dstBounds, blendColor, null, alpha, scale, reverse,
                0, null, blendmode, style);
        }

		public static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, Color blendColor, IList<Color> overlayBlendColors,
			float alpha, float scale, bool reverse,
			BlendMode blendmode = BlendMode.Screen, GradientStyle style = GradientStyle.Linear)
		{
			PaintLinearOverlayFill(g, path, srcBounds, dstBounds, blendColor, overlayBlendColors, alpha, scale,
				reverse, 0, null, blendmode, style);
		}

		public static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, Color blendColor,
			float alpha, float scale, bool reverse, int adjY,
			BlendMode blendmode = BlendMode.Screen, GradientStyle style = GradientStyle.Linear)
		{
			PaintLinearOverlayFill(g, path, srcBounds, dstBounds, blendColor, null, alpha, scale,
				reverse, adjY, null, blendmode, style);
		}

        /// <summary>
        /// GDI+ counterpart of SetLinearOverlayFill, with the same color selection, rectangle
        /// growth and clamped fractions, but it fills path directly and takes its orientation from
        /// the rotation calculator. An alphaMultiplier below 1 is applied to the blend color first.
        /// Because MergeColors copies the base alpha into c1 and c2, that alpha reaches both
        /// gradient colors in the three handled modes.
        /// </summary>
        private static void PaintLinearOverlayFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, Color blendColor,
            IList<Color> overlayBlendColors, float alpha, float scale, bool reverse, int adjY, GradientRotationAngleCalculator gradientRotationCalculator = null, 
			BlendMode blendmode = BlendMode.Screen, GradientStyle style = GradientStyle.Linear, float alphaMultiplier = 1.0f)
        {
            var gradBounds = dstBounds;
            var normalizeSrcBounds = srcBounds.NormalizeRectangle();

            if (alphaMultiplier < 1.0 )
            {
                blendColor = blendColor.ApplyAlpha(alphaMultiplier);
            }

            Color c1 = Color.White, c2 = Color.Black;
            switch (blendmode)
            {
                case BlendMode.Screen:             
                    GetOverlayColors(blendColor, alpha, out c1, out c2, reverse);
                    break;
                case BlendMode.Lightened:
                    GetScreenColors(blendColor, overlayBlendColors, alpha, out c1, out c2, reverse);
                    break;
                case BlendMode.Normal:
                    GetNormalColors(blendColor, alpha, out c1, out c2, reverse);
                    break;
            }


            // Same geometry as in SetLinearOverlayFill; see the worked example there.
            float scaleX = normalizeSrcBounds.Width * ((scale - 1) / 2);
            float scaleY = normalizeSrcBounds.Height * ((scale - 1) / 2);


            var gradientRect = gradBounds.NormalizeRectangle();
            gradientRect.Inflate(scaleX, scaleY);
            gradientRect.Height += adjY;

            float adjusty1, adjustY2;
            if (style == GradientStyle.Linear)
            {
                adjusty1 = (float)(normalizeSrcBounds.Top - scaleY - gradientRect.Top) / gradientRect.Height;
                adjustY2 = (float)(normalizeSrcBounds.Bottom + scaleY - gradientRect.Top) / gradientRect.Height;
            }
            else
            {
                adjusty1 = (float)(normalizeSrcBounds.Left - scaleX - gradientRect.Left) / gradientRect.Width;
                adjustY2 = (float)(normalizeSrcBounds.Right + scaleX - gradientRect.Left) / gradientRect.Width;
            }

            if (adjusty1 < 0.0f)
            {
                adjusty1 = 0;
            }
            else if (adjusty1 > 1)
            {
                adjusty1 = 1;
            }

            if (adjustY2 < 0)
            {
                adjustY2 = 0;
            }
            else if (adjustY2 > 1)
            {
                adjustY2 = 1;
            }

            // Returns before a brush is created, since LinearGradientBrush rejects a rectangle
            // with zero width or height.
            if (FloatingPointHelper.Equal(gradientRect.Width, 0) || FloatingPointHelper.Equal(gradientRect.Height, 0))
            {
                return;
            }

            if (style == GradientStyle.Linear)
            {
                using (var br = CreateLinearGradientBrush(gradientRect, c1, c2, gradientRotationCalculator))
                {
                    // GDI+ requires the first position to be 0 and the last to be 1, which these
                    // stops keep, and the clamping above keeps the middle positions inside that
                    // range. A positive source height puts c1 first; zero or a negative height
                    // puts c2 first.
                    var cblend = new ColorBlend(4);
                    if (srcBounds.Height > 0)
                    {
                        cblend.Positions[0] = 0;
                        cblend.Colors[0] = c1;

                        cblend.Positions[1] = adjusty1;
                        cblend.Colors[1] = c1;

                        cblend.Positions[2] = adjustY2;
                        cblend.Colors[2] = c2;

                        cblend.Positions[3] = 1;
                        cblend.Colors[3] = c2;
                    }
                    else
                    {
                        cblend.Positions[0] = 0;
                        cblend.Colors[0] = c2;

                        cblend.Positions[1] = adjusty1;
                        cblend.Colors[1] = c2;

                        cblend.Positions[2] = adjustY2;
                        cblend.Colors[2] = c1;

                        cblend.Positions[3] = 1;
                        cblend.Colors[3] = c1;
                    }
                    br.InterpolationColors = cblend;
                    g.FillPath(br, path);
                }
            }
            else
            {
                // The other style ignores the rotation calculator and always uses 180 degrees,
                // with c1 at both edges and c2 in the middle.
                using (var br = new LinearGradientBrush(gradientRect, c1, c2, ReflectedLinearGradientAngle, true))
                {
                    var cblend = new ColorBlend(3);

                    cblend.Positions[0] = 0;
                    cblend.Colors[0] = c1;

                    cblend.Positions[1] = 0.5f;
                    cblend.Colors[1] = c2;

                    cblend.Positions[2] = 1;
                    cblend.Colors[2] = c1;

                    br.InterpolationColors = cblend;
                    g.FillPath(br, path);
                }
            }
        }

        /// <summary>
        /// Without a calculator the brush runs top to bottom in LinearGradientMode.Vertical; with
        /// one, the computed angle is used with isAngleScaleable set to true.
        /// </summary>
        private static LinearGradientBrush CreateLinearGradientBrush(RectangleF rect, Color color1, Color color2, GradientRotationAngleCalculator gradientRotationCalculator)
        {
            if (gradientRotationCalculator == null)
            {
                return new LinearGradientBrush(rect, color1, color2, LinearGradientMode.Vertical);
            }

            var angle = gradientRotationCalculator.CalculateRotatedGradientAngle();
            return new LinearGradientBrush(rect, color1, color2, angle, true);
        }

        #endregion

        /// <summary>
        /// The copy stores resolved values from the getters rather than the raw sentinels, so
        /// defaults taken from the default appearance are fixed in it and Reverse becomes an
        /// explicit True or False.
        /// </summary>
        protected internal override GradientOverlayModel CreateModelForCopy()
        {
            var model = base.CreateModelForCopy();
            model.BlendMode = this.BlendMode;
            model.Alpha = this.Alpha;
            model.Scale = this.Scale;
            model.Reverse = this.Reverse ? BoolState.True : BoolState.False;
            model.AdjustY = this.AdjustY;
            return model;
        }

        /// <summary>
        /// Keys of the legacy SerializationInfo format; they differ from the XML attribute names,
        /// for example "adjusty" against "adjY".
        /// </summary>
        private static class SerializationConstants
        {
            public const string BlendMode = "blendmode";
            public const string Alpha = "alpha";       
            public const string Scale = "scale";
            public const string Reverse = "reverse";
            public const string AdjustY = "adjusty";
        }

        /// <summary>
        /// After the base fields, each overlay value is read by its legacy key, with the model's
        /// current value passed as the default argument of the Serialization helper.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);
            Model.BlendMode = Serialization.GetValue(info, SerializationConstants.BlendMode, Model.BlendMode.Value);
            Model.Alpha = Serialization.GetSingle(info, SerializationConstants.Alpha, Model.Alpha.Value);
            Model.Scale = Serialization.GetSingle(info, SerializationConstants.Scale, Model.Scale.Value);
            Model.Reverse = Serialization.TryGetValue(info, SerializationConstants.Reverse, Model.Reverse.Value);
            Model.AdjustY = Serialization.GetInt32(info, SerializationConstants.AdjustY, Model.AdjustY.Value);
        }

        /// <summary>
        /// A null source leaves this overlay unchanged; otherwise the copy goes through the
        /// CopyFrom overload that takes the source's model.
        /// </summary>
        public void CopyFrom(GradientOverlay source)
        {
            if (source == null)
            {
                return;
            }

            CopyFrom(source.Model);
        }
    }
}
