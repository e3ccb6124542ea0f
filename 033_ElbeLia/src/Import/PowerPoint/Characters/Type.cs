namespace ElbeLia.Import.PowerPoint.Characters
{
    /// <summary>
    /// Character type.
    /// </summary>
    internal enum Type
    {
        /// <summary>
        /// Illustrated.
        /// </summary>
        illustrated,

        /// <summary>
        /// Photographic.
        /// </summary>
        photographic
    }
}
