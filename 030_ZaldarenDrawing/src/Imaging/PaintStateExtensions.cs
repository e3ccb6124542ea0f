namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Tests on a PaintState value, as PaintLayerEventArgs.Contains tests its own state.
    /// </summary>
    public static class PaintStateExtensions
    {
        /// <summary>
        /// True when any of the given state bits is set.
        /// </summary>
        public static bool Contains(this PaintState paintState, PaintState state) => (paintState & state) != 0;

        /// <summary>
        /// True when any of the given state bits is set.
        /// </summary>
        public static bool IsSet(this PaintState paintState, PaintState state) => (paintState & state) != 0;
    }
}
