/*
 * Trigger model under "elseTrigger" with no fields and only the implicit parameterless
 * constructor.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("elseTrigger")]
    public sealed class ElseTriggerModel : TriggerModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<ElseTriggerModel>(deep);
        }
    }
}
