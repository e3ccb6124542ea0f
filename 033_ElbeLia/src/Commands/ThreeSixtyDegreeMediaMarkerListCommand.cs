/*
 * Command for the 360-degree markers and hotspots list, updated on slide changes. It does nothing
 * when run and is shown only in ThreeSixtyDegreeMedia view.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;

namespace ElbeLia.Commands
{
    internal sealed class ThreeSixtyDegreeMediaMarkerListCommand : BaseCommand
    {
        private ThreeSixtyDegreeMediaMarkerListCommand()
        {
            Events = ProjectEvent.CurrentSlideChanged;
        }

        public override string Text => Properties.Resources.ThreeSixtyDegreeMarkersAndHotspots;

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Visible = (View == Zaldaren.Design.UI.ViewType.ThreeSixtyDegreeMedia);
            // Enabled stays true even while hidden, so only visibility depends on the view.
            Enabled = true;
        }
    }
}
