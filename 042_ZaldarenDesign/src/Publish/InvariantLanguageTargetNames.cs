namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// INVARIANT process.output target names that can be passed to production-tools.
    /// In some places, we find the Production Target language for a given output type
    /// and pass it to external processes in order to get a relative file path value.
    /// These constants should *NEVER* be based on language! They should all be in English.
    /// </summary>
    public sealed class InvariantLanguageTargetNames
    {
        /// <summary>
        /// These values are passed to outside processes as target names, so they must not be
        /// translated or renamed.
        /// </summary>
        public const string LmsLrs = "LMS / LRS";

        public const string Video = "Video";

        public const string Preview = "Preview";

        public const string Three60 = "Zaldaren 360";

        public const string Web = "Web";

        public const string Word = "Word";

        public const string ReachThreeSixty = "Reach 360";
    }
}
