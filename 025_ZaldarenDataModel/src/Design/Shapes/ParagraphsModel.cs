/*
 * Container tagged "parLst" for ParagraphModel children. Unlike HyperlinksModel, it derives from
 * ModelCompositeElement instead of ModelListElement, and it can also be built from an XElement.
 */
using System.Xml.Linq;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(ParagraphModel))]
    [SchemaAttribute("parLst")]
    public sealed class ParagraphsModel : ModelCompositeElement
    {
        public ParagraphsModel()
        {
        }

        public ParagraphsModel(XElement element) : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ParagraphsModel>(deep);
        }
    }
}
