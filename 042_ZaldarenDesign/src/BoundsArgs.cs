using System.Drawing;

namespace Zaldaren.Design;

/// <summary>
/// Arguments for bounds calculations.
/// </summary>
public sealed class BoundsArgs
{
    /// <summary>
    /// Empty bounds args.
    /// </summary>
    public static readonly BoundsArgs Empty = new();

    /// <summary>
    /// Gets or sets whether resizing.
    /// </summary>
    public bool Resizing { get; set; }

    /// <summary>
    /// Gets or sets whether pasting.
    /// </summary>
    public bool Pasting { get; set; }

    /// <summary>
    /// Gets or sets the slide size.
    /// </summary>
    public Size SlideSize { get; set; }

    /// <summary>
    /// Gets whether this is empty.
    /// </summary>
    public bool IsEmpty => SlideSize.IsEmpty;

    /// <summary>
    /// Initializes a new instance of the <see cref="BoundsArgs"/> class.
    /// </summary>
    private BoundsArgs()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BoundsArgs"/> class.
    /// </summary>
    /// <param name="slideSize">The slide size.</param>
    /// <param name="resizing">Whether resizing.</param>
    /// <param name="pasting">Whether pasting.</param>
    public BoundsArgs(Size slideSize, bool resizing, bool pasting = false)
    {
        SlideSize = slideSize;
        Resizing = resizing;
        Pasting = pasting;
    }

    /// <summary>
    /// Returns string representation.
    /// </summary>
    /// <returns>String representation.</returns>
    public override string ToString()
    {
        // Braces are doubled to write literal braces, for example "BoundsArgs {SlideSize =
        // {Width=800, Height=600}, Resizing = True, Pasting = False}".
        return $"BoundsArgs {{SlideSize = {SlideSize}, Resizing = {Resizing}, Pasting = {Pasting}}}";
    }
}
