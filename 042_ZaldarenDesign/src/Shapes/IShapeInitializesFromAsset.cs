/*
 * Declares initialization of a shape from an asset, targeting either a slide or a placeholder.
 */
using Path=System.IO.Path;

namespace Zaldaren.Design.Shapes;

public interface IShapeInitializesFromAsset
{
    void Initialize(ISlideBase slide, IAsset asset);
    void Initialize(IPlaceholder placeHolder, IAsset asset);
}
