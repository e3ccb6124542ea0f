/*
 * Decides whether the timeline shows a layer for a text box. Where the base would show one, a text
 * box keeps it only when it has no paragraphs or its children are collapsed.
 */
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View.Layers;

namespace Zaldaren.Design.Shapes
{
    public sealed class TextBoxTimeLayer : TimeLayer
    {
        public TextBoxTimeLayer(ITimeLayerContext context)
          : base(context)
        {

        }

        public override bool LayerNeeded
        {
            get
            {
                var res = base.LayerNeeded;
                if (!res || !(Time is ITextBoxBase txt))
                {
                    return res;
                }
                var p = txt.Paragraphs;
                return (p == null ||
                       p.Count <= 0 ||
                       Time.ChildrenCollapsed);
            }
        }
    }
}
