namespace Zaldaren.Enums
{
    /// <summary>
    /// Obtained from the Shape class
    /// </summary>
    public enum LineType
    {
        /// <summary>
        /// Defauly
        /// </summary>
        Default = 0,

        /// <summary>
        /// No outline
        /// </summary>
        None = 1,

        /// <summary>
        /// Solid
        /// </summary>
        Solid = 2,

        /// <summary>
        /// Gradient
        /// </summary>
        Gradient = 3
    }
}
