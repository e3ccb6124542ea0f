namespace Zaldaren.Enums
{
    /// <summary>
    /// Underlying enum values obtained from the Shape class (MSO Type)
    /// </summary>
    public enum FillType
    {
        /// <summary>
        /// Default
        /// </summary>
        Default = 0,

        /// <summary>
        /// None
        /// </summary>
        None = 1,

        /// <summary>
        /// Solid
        /// </summary>
        Solid = 2,

        /// <summary>
        /// Gradient
        /// </summary>
        Gradient = 3,

        /// <summary>
        /// Picture
        /// </summary>
        Picture = 4,

        /// <summary>
        /// Pattern
        /// </summary>
        Pattern = 5,

        /// <summary>
        /// Slide
        /// </summary>
        Slide = 6,

        /// <summary>
        /// Indeterminate
        /// </summary>
        Indeterminate = 7
    }
}
