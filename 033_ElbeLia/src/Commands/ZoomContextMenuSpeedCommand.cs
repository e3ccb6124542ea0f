using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Slides;
using ElbeLia.Timeline.Model;

namespace ElbeLia.Commands
{
    /// <summary>
    /// An entry of the stage's zoom menu: gives the zoom region selected on the stage its zoom speed,
    /// and shows checked while the region has that speed. Enabled while a zoom region is selected.
    /// </summary>
    public abstract class ZoomContextMenuSpeedCommand : BaseCommand
    {
        private readonly ZoomPanZoomSpeed speed;
        private readonly string text;

        protected ZoomContextMenuSpeedCommand(ZoomPanZoomSpeed speed, string text)
        {
            this.speed = speed;
            this.text = text;
            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.TimeManagerChanged;
        }

        public override string Text => text;

        /// <summary>The zoom region selected on the stage; null when none is.</summary>
        internal static IZoomPanTimeLayerContext SelectedZoomRegion =>
            (ProjectProvider.CurrentSlideBase as IStorylineZoomPanSlideBase)?.ZoomPan?.SelectedTimeLayerContexts?.FirstOrDefault();

        protected override void OnExecute(params object[] values)
        {
            var region = SelectedZoomRegion;
            if (region == null)
            {
                return;
            }

            // The region records the change of its speed for undo itself.
            region.ZoomSpeed = speed;
            Stage?.Invalidate();
            OnUpdate();
        }

        protected override void OnUpdate()
        {
            var region = SelectedZoomRegion;
            Enabled = region != null;
            Checked = region != null && region.ZoomSpeed == speed;
        }
    }
}
