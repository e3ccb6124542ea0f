/*
 * Concrete hyperlink element tagged "hLink" that adds only a schema tag, two constructors and a
 * clone of its own type to HyperLinkBaseModel.
 */
using System.Xml.Linq;

namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("hLink")]
    public sealed class HyperlinkModel : HyperLinkBaseModel
    {
        public HyperlinkModel()
        {
        }

        public HyperlinkModel(XElement element) : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<HyperlinkModel>(deep);
        }
    }
}
