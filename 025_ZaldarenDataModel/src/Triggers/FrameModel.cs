/*
 * Frame trigger data: an action guid and a frame state guid, both marked NotRequired and seeded
 * from TriggerDataModel defaults, plus a restore flag.
 */
using System.Windows.Forms;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("frame")]
    public sealed class FrameModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<FrameModel>(deep);
        }

        [Schema("actionG"), NotRequired]
        public GuidValue FrameActionGuid { get; set; } = TriggerDataModel.Defaults.Frame.FrameActionGuid;

        [Schema("frameStateG"), NotRequired]
        public GuidValue FrameStateGuid { get; set; } = TriggerDataModel.Defaults.Frame.FrameStateGuid;

        /// <summary>
        /// Starts true and, unlike the two guids, has no NotRequired mark.
        /// </summary>
        [Schema("restore")]
        public BooleanValue RestoreOnMouseLeave { get; set; } = true;
    }
}
