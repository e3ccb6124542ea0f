namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Xml is first, so it is the default handling.
    /// </summary>
    public enum XmlTagHandling
    {
        Xml,

        /// <summary>
        /// Indicates that XHTML tags, and their attributes, should be handled as such.
        /// </summary>
        Html
    }
}
