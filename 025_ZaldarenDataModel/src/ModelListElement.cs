/*
 * Composite element whose CopyFrom merges children from another composite by Id, reusing existing
 * children that match instead of cloning them.
 */
using System.Linq;
using System.Xml.Linq;

namespace Zaldaren.DataModel
{
    public abstract class ModelListElement : ModelCompositeElement
    {
        protected ModelListElement()
        {
        }

        protected ModelListElement(XElement element) : base(element)
        {
        }

        public override void CopyFrom(ModelElement element)
        {
            LoadAttributes(element);

            if (element is ModelCompositeElement composite)
            {
                // The snapshot is taken before clearing, so earlier children can still be matched
                // by Id.
                var existing = this.ChildElements.ToList();

                RemoveAllChildren();

                foreach (var model in composite.ChildElements)
                {
                    // Example: with existing children of Id 1 and 2 and a source with Id 2 and 3,
                    // the result is the old Id 2 child updated through CopyFrom, followed by a
                    // clone of Id 3; the Id 1 child is dropped. Children without an Id are always
                    // cloned.
                    if (model is IIdentifiableModel newIdentifiableModel)
                    {
                        var match = existing.FirstOrDefault(child => child is IIdentifiableModel m && m.Id == newIdentifiableModel.Id);

                        if (match != null)
                        {
                            match.CopyFrom(model);
                            AppendChild(match);
                            continue;
                        }
                    }

                    AppendChild(model.Clone());
                }
            }
        }
    }
}
