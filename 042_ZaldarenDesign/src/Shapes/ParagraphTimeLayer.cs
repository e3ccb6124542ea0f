/*
 * Defines a time layer that is needed only when the base condition holds and the timed item's
 * parent has children.
 */
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Timeline.View;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.Shapes
{
    public sealed class ParagraphTimeLayer : TimeLayer
    {
        public ParagraphTimeLayer(ITimeLayerContext context) : base(context)
        {
        }

        public override bool LayerNeeded => base.LayerNeeded && Time.TimeParent.HasChildren;

    }

}
