namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the unit of measurement for slides viewed.
    /// </summary>
    public enum SlidesViewedUnit
    {
        /// <summary>
        /// Percentage is 0, so it is the unit when none is set.
        /// </summary>
        Percentage,
        Count
    }
}
