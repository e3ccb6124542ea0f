namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A hotspot question made from a recorded click.
/// </summary>
public interface ICaptureHotspotInteractionShape : IFreeFormHotspotInteractionShape
{
}
