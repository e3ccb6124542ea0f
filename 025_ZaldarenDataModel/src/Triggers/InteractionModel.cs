/*
 * Interaction leaf under "interaction" holding one optional submit interaction guid, seeded from
 * TriggerDataModel defaults, plus a clone of its own type.
 */
using System.Windows.Forms;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("interaction")]
    public sealed class InteractionModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<InteractionModel>(deep);
        }

        [Schema("submitG"), NotRequired]
        public GuidValue SubmitInteractionGuid { get; set; } = TriggerDataModel.Defaults.Interaction.SubmitInteractionGuid;
    }
}
