namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the placeholder sub types.
    /// </summary>
    public static class PlaceholderSubType
    {
        /// <summary>
        /// Const values are compiled into callers, so changing this requires rebuilding them.
        /// </summary>
        public const string Button = "Button";
    }
}
