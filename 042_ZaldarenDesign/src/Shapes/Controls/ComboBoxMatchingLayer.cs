/*
 * Adds nothing to ComboBoxLayer; ComboBoxMatching names it as its layer type.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;

namespace Zaldaren.Design.Shapes.Controls;

public sealed class ComboBoxMatchingLayer : ComboBoxLayer
{
    public ComboBoxMatchingLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
}
