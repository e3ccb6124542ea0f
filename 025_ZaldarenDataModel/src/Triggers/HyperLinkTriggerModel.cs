/*
 * Trigger model under "hlinkTrig" with no data of its own; it supplies an empty constructor, one
 * passing an XElement to TriggerModel, and a typed clone.
 */
using System.Xml.Linq;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("hlinkTrig")]
    public sealed class HyperLinkTriggerModel : TriggerModel
    {
        public HyperLinkTriggerModel()
        { }

        public HyperLinkTriggerModel(XElement element)
            : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<HyperLinkTriggerModel>(deep);
        }
    }
}
