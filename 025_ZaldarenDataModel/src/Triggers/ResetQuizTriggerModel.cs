/*
 * Trigger model under "resetQuizTrig" with no data of its own; it supplies an empty constructor,
 * one passing an XElement to TriggerModel, and a typed clone.
 */
using Zaldaren.DataModel.SimpleTypes;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("resetQuizTrig")]
    public sealed class ResetQuizTriggerModel : TriggerModel
    {
        public ResetQuizTriggerModel()
        { }

        public ResetQuizTriggerModel(XElement element)
            : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<ResetQuizTriggerModel>(deep);
        }
    }
}
