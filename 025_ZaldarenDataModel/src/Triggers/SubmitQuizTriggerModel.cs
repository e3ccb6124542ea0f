/*
 * Trigger model under "submitQuizTrig" with no data of its own; it supplies an empty constructor,
 * one passing an XElement to TriggerModel, and a typed clone.
 */
using Zaldaren.DataModel.SimpleTypes;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("submitQuizTrig")]
    public sealed class SubmitQuizTriggerModel : TriggerModel
    {
        public SubmitQuizTriggerModel()
        { }

        public SubmitQuizTriggerModel(XElement element)
            : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<SubmitQuizTriggerModel>(deep);
        }
    }
}
