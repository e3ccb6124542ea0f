namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the shadow anchor point positions.
    /// </summary>
    public enum ShadowAnchor
    {
        /// <summary>
        /// The values follow declaration order, so Left is 0 and is what an unset anchor reads as.
        /// </summary>
        Left,
        Right,
        Top,
        Center,
        TopLeft,
        TopRight,
        Bottom,
        BottomLeft,
        BottomRight
    }
}
