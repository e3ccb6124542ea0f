/*
 * Layer for list controls that adds nothing to ControlLayer; its constructor only forwards the
 * layer collection and shape.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Translation;
using Zaldaren.Collections;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Shapes.Controls;

public sealed class ListControlLayer : ControlLayer
{
    public ListControlLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
