/*
 * Vector graphic shape built from an asset, initialized either into a placeholder from an image
 * file path or onto a slide from a file.
 */
using Zaldaren.Drawing;
using Zaldaren.Model;

namespace Zaldaren.Design.Shapes;

public interface IVectorGraphicShape : IShape, IShapeInitializesFromAsset
{
    void Initialize(IPlaceholder placeHolder,
                    string imageFilePath);

    void Initialize(ISlideBase slide,
                    string file);
}
