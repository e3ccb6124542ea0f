/*
 * Ribbon entry for a marker picture from the web. It supplies its text and tooltip and is enabled
 * only when a slide base is current.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerPictureFromSiteCommand : BaseCommand
    {
        private RibbonMarkerPictureFromSiteCommand()
        {
        }

        public override string Text
        {
            get { return Properties.Resources.PictureFromAndWebDotDotDot; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.InsertMarkerWebPictureToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            // Visible stays true even when Enabled is false, so the entry shows greyed out while
            // no slide base exists.
            Enabled = (ProjectProvider.CurrentSlideBase != null);
            Visible = true;
        }
    }
}
