using System;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Configuration;

namespace Zaldaren.Drawing
{
    /// <summary>
    /// The small set of DPI values that scaling math needs: the monitor DPI,
    /// the scale factor, and scaling helpers. Pass it around instead of threading a raw DPI through
    /// every call. A struct because it is tiny and everywhere.
    /// </summary>
    public readonly struct DpiContext
    {
        /// <summary>
        /// Every factor is a ratio to this value, so 144 DPI yields 1.5 and 192 DPI yields 2.0.
        /// </summary>
        private const int DesignDpi = 96;

        // 0 means unset; the accessor substitutes the design DPI, so a default-constructed context
        // and Design are the same thing.
        private readonly int dpi;

        /// <summary>The context for a form designed at 100% (96 DPI) and rendered at that same DPI —
        /// the identity context that every scaling method returns unchanged.</summary>
        public static DpiContext Design => new DpiContext(DesignDpi);

        /// <summary>The monitor DPI. When DPI awareness is disabled it is always 96 DPI,
        /// even for a manually constructed context.</summary>
        public int Dpi => dpi != 0 ? dpi : DesignDpi;

        /// <summary>How much larger the window renders than the design: 1.0 at 100%, 1.5 at 150%.</summary>
        public float ScaleFactor => Dpi / (float)DesignDpi;

        /// <summary>Creates a context for a rendering DPI.</summary>
        public DpiContext(int dpi) : this(dpi, DpiAwareness.IsEnabled)
        {
        }

        /// <summary>
        /// Takes the awareness flag as a parameter so a context can be built for either mode
        /// without reading the global setting.
        /// </summary>
        internal DpiContext(int dpi, bool isEnabled)
        {
            // With awareness off the stored value is forced to 96, so every scaling method returns
            // its input unchanged.
            this.dpi = isEnabled ? dpi : DesignDpi;
        }

        /// <summary>The DPI context matching where <paramref name="control"/> currently renders.
        /// The control's own <see cref="Control.DeviceDpi"/> is the value to scale by.</summary>
        public static DpiContext From(Control control)
        {
            // Checked before reading DeviceDpi so a disabled process always scales as if at 100%.
            if (!DpiAwareness.IsEnabled)
            {
                return Design;
            }

            // A null control falls back to the design DPI instead of throwing.
            return new DpiContext(control?.DeviceDpi ?? DesignDpi, true);
        }

        /// <summary>The DPI context matching the render target of <paramref name="graphics"/>. GDI+
        /// graphics surfaces are square, so the horizontal DPI is the context's DPI.</summary>
        public static DpiContext From(Graphics graphics)
        {
            if (!DpiAwareness.IsEnabled)
            {
                return Design;
            }

            // DpiX is fractional; rounding keeps 143.9 at 144 where a truncating cast would give
            // 143.
            return new DpiContext((int)Math.Round(graphics?.DpiX ?? DesignDpi), true);
        }

        // Each overload rounds independently, matching how the framework scales a form: every
        // dimension is rounded on its own.

        /// <summary>Scales a device-independent length to device units: 150 at 150% DPI.</summary>
        public int Scale(int value) => Scale(value, ScaleFactor);

        /// <summary>Scales a device-independent length to device units without rounding; for the
        /// fractional places — line heights, text origins, curve coordinates.</summary>
        public float Scale(float value) => value * ScaleFactor;

        /// <summary>Scales a device-independent size to device units.</summary>
        public Size Scale(Size value) => Scale(value, ScaleFactor);

        /// <summary>Scales a device-independent point to device units.</summary>
        public Point Scale(Point value)
        {
            float factor = ScaleFactor;

            return new Point(Scale(value.X, factor), Scale(value.Y, factor));
        }

        /// <summary>Scales a device-independent rectangle to device units.</summary>
        public Rectangle Scale(Rectangle value)
        {
            float factor = ScaleFactor;

            return new Rectangle(
                Scale(value.X, factor), Scale(value.Y, factor),
                Scale(value.Width, factor), Scale(value.Height, factor));
        }

        /// <summary>Scales a device-independent padding to device units.</summary>
        public Padding Scale(Padding value) => Scale(value, ScaleFactor);

        // Static helpers for callers that scale by a factor or a raw DPI rather than a context.

        internal static float FactorFor(int dpi)
            => dpi / (float)DesignDpi;

        /// <summary>
        /// Rounds half to even, as Math.Round does by default: 5 at 1.5 is 7.5, which becomes 8,
        /// while 3 at 1.5 is 4.5, which becomes 4.
        /// </summary>
        internal static int Scale(int value, float factor)
            => (int)Math.Round(value * factor);

        /// <summary>
        /// Inverse of Scale for a raw DPI: 150 at 144 DPI gives 100; a dpi of zero gives infinity,
        /// which the cast cannot represent.
        /// </summary>
        internal static int Unscale(int value, int dpi)
            => (int)Math.Round(value * (float)DesignDpi / dpi);

        internal static Size Scale(Size value, float factor)
            => new Size(Scale(value.Width, factor), Scale(value.Height, factor));

        internal static Padding Scale(Padding value, float factor)
            => new Padding(
                Scale(value.Left, factor), Scale(value.Top, factor),
                Scale(value.Right, factor), Scale(value.Bottom, factor));
    }
}
