/*
 * Trigger model under "printResultsTrig" with no data of its own; it supplies an empty
 * constructor, one passing an XElement to TriggerModel, and a typed clone.
 */
using Zaldaren.DataModel.SimpleTypes;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("printResultsTrig")]
    public sealed class PrintQuizResultsTriggerModel : TriggerModel
    {
        public PrintQuizResultsTriggerModel()
        { }

        public PrintQuizResultsTriggerModel(XElement element)
            : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<PrintQuizResultsTriggerModel>(deep);
        }
    }
}
