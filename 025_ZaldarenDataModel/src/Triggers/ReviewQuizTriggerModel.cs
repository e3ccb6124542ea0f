/*
 * Trigger model under "reviewQuizTrig" with no data of its own; it supplies an empty constructor,
 * one passing an XElement to TriggerModel, and a typed clone.
 */
using Zaldaren.DataModel.SimpleTypes;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("reviewQuizTrig")]
    public sealed class ReviewQuizTriggerModel : TriggerModel
    {
        public ReviewQuizTriggerModel()
        { }

        public ReviewQuizTriggerModel(XElement element)
            : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<ReviewQuizTriggerModel>(deep);
        }
    }
}
