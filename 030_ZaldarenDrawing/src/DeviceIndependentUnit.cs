namespace Zaldaren.Drawing
{
    /// <summary>
    /// Converts lengths between device-independent pixels (96 an inch), points (72 an inch) and
    /// twips (1440 an inch): DeviceIndependentUnit.Convert(240).FromTwips().ToPixels() is 16.
    /// </summary>
    public static class DeviceIndependentUnit
    {
        private const double PixelsPerInch = 96d;
        private const double PointsPerInch = 72d;
        private const double TwipsPerInch = 1440d;

        public static Value Convert(double value) => new Value(value);

        /// <summary>A number not yet given its unit.</summary>
        public readonly struct Value
        {
            private readonly double value;

            internal Value(double value) => this.value = value;

            public Length FromPixels() => new Length(value / PixelsPerInch);

            public Length FromPoints() => new Length(value / PointsPerInch);

            public Length FromTwips() => new Length(value / TwipsPerInch);
        }

        /// <summary>A length, held in inches.</summary>
        public readonly struct Length
        {
            private readonly double inches;

            internal Length(double inches) => this.inches = inches;

            public double ToPixels() => inches * PixelsPerInch;

            public double ToPoints() => inches * PointsPerInch;

            public double ToTwips() => inches * TwipsPerInch;
        }
    }
}
