namespace Zaldaren.Design;

/// <summary>
/// A shape whose button appearance comes with adornments of its style: a style is applied to the
/// shape that the style applier picks for it rather than to the outer shape.
/// </summary>
public interface IAdornedShape
{
}
