/*
 * Abstract leaf base that gives subclasses an enabled flag, off by default, and a trigger GUID,
 * empty by default. Its protected constructors either start blank or pass an XElement to the base.
 */
using System.Xml.Linq;

using Zaldaren.DataModel.SimpleTypes;
using System;

namespace Zaldaren.DataModel.Design.Shapes
{
    public abstract class HyperLinkBaseModel : ModelLeafElement
    {
        [Schema("enabled")]
        public BooleanValue IsEnabled { get; set; } = false;

        [Schema("trigG")]
        public GuidValue TriggerGuid { get; set; } = Guid.Empty;

        protected HyperLinkBaseModel()
        {
        }

        protected HyperLinkBaseModel(XElement element) : base(element)
        {
        }
    }
}
