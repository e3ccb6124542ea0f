/*
 * Base for marker sound recording. Recorded audio is stored as exFormatterContext.MarkerAudioAsset
 * instead of becoming a sound shape, so AddSound returns null. The constructor is protected, and
 * RibbonMarkerSoundCommand derives from this class.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using ResourcesRes = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands
{
    public class RibbonMarkerSoundRecordCommand : RibbonSoundRecordCommand
    {
        protected RibbonMarkerSoundRecordCommand()
        {
        }

        public override string ToolTipTitle
        {
            get { return ResourcesRes.RecordMarkerSoundToolTip; }
        }

        protected override ISound AddSound(IAudioAsset asset)
        {
            Design.UI.Ribbon.exFormatterContext.MarkerAudioAsset = asset;
            return null;
        }
    }
}
