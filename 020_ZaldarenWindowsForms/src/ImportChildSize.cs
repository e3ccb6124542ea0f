namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Enumeration of import child sizes.
    /// </summary>
    public enum ImportChildSize
    {

        /// <summary>
        /// Small size.
        /// </summary>
        [ImportChildSizeDataAttribute(85, 95)]
        Small,

        /// <summary>
        /// Large size.
        /// </summary>
        [ImportChildSizeData(128, 116)]
        Large,

        /// <summary>
        /// Extra large size.
        /// </summary>
        [ImportChildSizeData(232, 190)]
        ExtraLarge,

        /// <summary>
        /// PowerPoint prompt size.
        /// </summary>
        [ImportChildSizeData(400, 35)]
        PowerPoint
    }
}
