namespace Zaldaren.Design;

/// <summary>
/// A helper shape that stands for a part of another shape (such as a motion path's end point) and
/// is not formatted on its own.
/// </summary>
public interface IDummyShape
{
}
