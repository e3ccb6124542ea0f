/*
 * Trigger model under "gotoFirstInQuizTrig" that adds no data to TriggerModel: only its schema
 * name, an empty constructor, one taking an XElement, and a typed clone.
 */
using Zaldaren.DataModel.SimpleTypes;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("gotoFirstInQuizTrig")]
    public sealed class GotoFirstSlideInQuizTriggerModel : TriggerModel
    {
        public GotoFirstSlideInQuizTriggerModel()
        { }

        public GotoFirstSlideInQuizTriggerModel(XElement element)
            : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<GotoFirstSlideInQuizTriggerModel>(deep);
        }
    }
}
