namespace Zaldaren.Design;

/// <summary>
/// Where content is placed in its area, or whether it is stretched over it or hidden.
/// </summary>
public enum ContentLayout
{
    Hide,
    TopLeft,
    TopCenter,
    TopRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    BottomLeft,
    BottomCenter,
    BottomRight,
    Stretch
}
