/*
 * Hyperlink model serialized as "txtHlink", adding a GUID attribute "g" that starts as Guid.Empty
 * rather than a freshly generated value.
 */
using System;

namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("txtHlink")]
    public sealed class TextHyperlinkModel : HyperLinkBaseModel
    {
        [SchemaAttribute("g")]
        public SimpleTypes.GuidValue Id { get; set; } = Guid.Empty;
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<TextHyperlinkModel>(deep);
        }
    }
}
