namespace Zaldaren.Design.UI.SlideLayers;

/// <summary>
/// The slide whose layers the layers panel shows; the program registers one for all.
/// </summary>
public interface ISlideSelectionService : ISelection<ISlide>
{
}
