/*
 * Border command for markers. It reuses the shape outline command and, after the base prepares its
 * popup, selects the marker through exFormatterContext.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerOutlineCommand : RibbonShapeOutlineCommand
    {
        private RibbonMarkerOutlineCommand()
        {
        }

        public override string Text
        {
            get { return Properties.Resources.MarkerBorder; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.MarkerBorderToolTip; }
        }

        protected override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);

            // Runs after base.OnBeforePopup, so the marker is reselected every time the popup is
            // about to open.
            Design.UI.Ribbon.exFormatterContext.SelectMarker();
        }
    }
}
