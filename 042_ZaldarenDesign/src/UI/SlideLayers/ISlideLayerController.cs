namespace Zaldaren.Design.UI.SlideLayers;

/// <summary>
/// The layer manager of the slide selected; it follows the slide selection.
/// </summary>
public interface ISlideLayerController : ISelection<ISlideLayerManager>
{
}
