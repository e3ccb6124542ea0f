using Zaldaren.Design.Commands;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    /// <summary>
    /// The stage's zoom menu entry that opens the zoom speeds; enabled while a zoom region is
    /// selected on the stage.
    /// </summary>
    public sealed class ZoomContextMenuCommand : BaseCommand
    {
        internal ZoomContextMenuCommand()
        {
            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.TimeManagerChanged;
        }

        public override string Text => Resources.Zoom;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Enabled = ZoomContextMenuSpeedCommand.SelectedZoomRegion != null;
        }
    }
}
