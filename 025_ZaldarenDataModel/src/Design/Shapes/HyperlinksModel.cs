/*
 * List element tagged "hLinkLst" that holds HyperlinkItemModel entries, built either empty or from
 * an XElement that goes straight to the base constructor.
 */
using System.Xml.Linq;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(HyperlinkItemModel))]
    [SchemaAttribute("hLinkLst")]
    public sealed class HyperlinksModel : ModelListElement
    {
        public HyperlinksModel()
        {
        }

        public HyperlinksModel(XElement element) : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<HyperlinksModel>(deep);
        }
    }
}
