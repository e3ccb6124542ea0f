namespace Zaldaren.Design;

/// <summary>
/// Direction of a resize drag; Grow and Shrink are marked reserved.
/// </summary>
public enum SizeDirection
{
    /// <summary>
    /// A resize grabber was dragged horizontally, resizing the width dimension
    /// </summary>
    Width, 
    /// <summary>
    /// A resize grabber was dragged vertically, resizing the height dimension
    /// </summary>
    Height,
    /// <summary>
    /// A resize grabber was dragged diagonally, resizing both width and height dimensions
    /// </summary>
    Size,
    /// <summary>
    /// Reserved
    /// </summary>
    Grow,
    /// <summary>
    /// Reserved
    /// </summary>
    Shrink
}
