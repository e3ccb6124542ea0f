namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// None is 0, the value of an unset field.
    /// </summary>
    public enum HoverState
    {
        None,
        Hover,
        Always,
        /// <summary>
        /// Hover follows the layer (item) under the pointer.
        /// </summary>
        Item = Hover,
        /// <summary>
        /// The hovered layer (item) is highlighted.
        /// </summary>
        Highlight = Hover,
        /// <summary>
        /// The hover follows the pointer from layer to layer as it moves.
        /// </summary>
        Dynamic = Hover
    }
}
