namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the spread types for a reflection.
    /// </summary>
    public enum ReflectionSpreadType
    {
        /// <summary>
        /// Reflection with tight spread.
        /// </summary>
        Tight,

        /// <summary>
        /// Reflection with half spread.
        /// </summary>
        Half,

        /// <summary>
        /// Reflection with full spread.
        /// </summary>
        Full
    }
}
