/*
 * Volume entry for marker audio. It supplies its text and tooltip, has no image, is always
 * visible, and is enabled only while exFormatterContext.MarkerHasAudio is true.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Ribbon.Popups;
using ResourcesRes = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerSoundVolumeCommand : BaseCommand
    {
        private RibbonMarkerSoundVolumeCommand()
        {
            Image = null;
        }

        public override string Text
        {
            get { return Properties.Resources.AndVolume; }
        }

        public override string ToolTipTitle
        {
            get { return ResourcesRes.SoundVolumeToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Rechecked on each update, so the entry becomes enabled once marker audio has been
            // set.
            Enabled = Design.UI.Ribbon.exFormatterContext.MarkerHasAudio;
        }
    }
}
