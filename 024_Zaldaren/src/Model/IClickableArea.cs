namespace Zaldaren.Model;

/// <summary>
/// Marks the shapes that are clickable areas (hotspots): they may show the hand cursor and do not
/// become dials.
/// </summary>
public interface IClickableArea
{
}
