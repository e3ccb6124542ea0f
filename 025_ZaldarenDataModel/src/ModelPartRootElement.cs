/*
 * Top element of a part, holding the IPart it belongs to.
 */
using Zaldaren.DataModel.Package;
using System.Xml.Linq;

namespace Zaldaren.DataModel
{

    public abstract class ModelPartRootElement : ModelCompositeElement
    {
        public IPart Part { get; }

        protected ModelPartRootElement()
        {
        }

        protected ModelPartRootElement(IPart part)
        {
            this.Part = part;
        }

        protected ModelPartRootElement(IPart part, XElement element)
        {
            this.Part = part;
            // Part is set before InnerElement because assigning InnerElement parses at once, so
            // ReadXElement can already see Part.
            this.InnerElement = element;
        }
    }
}
