/*
 * Abstract base for media trigger data with four optional guids for play, stop, pause and resume,
 * each seeded from TriggerDataModel.Defaults.Media; subclasses such as AudioModel add the schema
 * name and the clone.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Triggers
{
    public abstract class MediaModel : ModelLeafElement
    {
        protected MediaModel()
        { }

        [Schema("playG"), NotRequired]
        public GuidValue PlayGuid { get; set; } = TriggerDataModel.Defaults.Media.PlayGuid;

        [Schema("stopG"), NotRequired]
        public GuidValue StopGuid { get; set; } = TriggerDataModel.Defaults.Media.StopGuid;

        [Schema("pauseG"), NotRequired]
        public GuidValue PauseGuid { get; set; } = TriggerDataModel.Defaults.Media.PauseGuid;

        [Schema("resumeG"), NotRequired]
        public GuidValue ResumeGuid { get; set; } = TriggerDataModel.Defaults.Media.ResumeGuid;
    }
}
