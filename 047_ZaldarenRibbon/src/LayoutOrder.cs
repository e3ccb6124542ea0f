namespace Zaldaren.Ribbon;

/// <summary>
/// The order in which a strip lays out its items.
/// </summary>
public enum LayoutOrder
{
    NearToFar,
    FarToNear,
    MeasureAndLayoutTogether,
}
