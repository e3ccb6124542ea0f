
namespace Zaldaren.Design;

/// <summary>
/// Represents the directions to align a shape.
/// </summary>
public enum AlignDirection
{
        /// <summary>
        /// Left-align
        /// </summary>
        Left,
        /// <summary>
        /// Center-align horizontally
        /// </summary>
        Center,
        /// <summary>
        /// Right-align
        /// </summary>
        Right,
        /// <summary>
        /// Top-align
        /// </summary>
        Top,
        /// <summary>
        /// Middle-align
        /// </summary>
        Middle,
        /// <summary>
        /// Bottom-align
        /// </summary>
        Bottom,
        /// <summary>
        /// Horizontally distribute with equal space between objects
        /// </summary>
        Horizontal,
        /// <summary>
        /// Vertically distribute with equal space between objects
        /// </summary>
        Vertical
}

/// <summary>
/// Represents the possible modes for aligning.
/// </summary>
public enum AlignMode
{
        /// <summary>
        /// Align based on current slide
        /// </summary>
        Slide,
        /// <summary>
        /// Align based on current selection
        /// </summary>
        Selected
}
