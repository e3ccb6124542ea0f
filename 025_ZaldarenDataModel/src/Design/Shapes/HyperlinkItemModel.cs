/*
 * Composite element tagged "item" whose children may be either a HyperlinkModel or a
 * TextHyperlinkModel, identified by an Id GUID.
 */
using Zaldaren.DataModel.SimpleTypes;
using System;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(HyperlinkModel))]
    [ChildElementInfo(typeof(TextHyperlinkModel))]
    [SchemaAttribute("item")]
    public sealed class HyperlinkItemModel : ModelCompositeElement
    {
        /// <summary>
        /// Stays Guid.Empty until assigned.
        /// </summary>
        [SchemaAttribute("id")]
        public GuidValue Id { get; set; } = Guid.Empty;

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<HyperlinkItemModel>(deep);
        }
    }
}
