/*
 * Adds a zoom region to the current slide when that slide supports zoom and pan. The region is 90%
 * of the slide's static zoom bounds and centred on the slide. The constructor sets the icon,
 * quick-access key and the project events that prompt updates. OnUpdate enables the command only
 * while a slide, not a shape state, is being edited and that slide supports zoom regions.
 */
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Zaldaren.Properties;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes;
using ElbeLia.Shared;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using ElbeLia;

namespace ElbeLia.Commands
{
    public sealed class InsertZoomCommand : BaseCommand
    {
        #region Constructors

        internal InsertZoomCommand()
        {
            Image = SR.GetSharedImage(SharedImages.InsertZoomRegion);
            QuickAccessKey = "SZ";
            Events = ProjectEvent.TimeManagerChanged | ProjectEvent.ViewChanged |
                     ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.TimeManagerChanged;
        }

        #endregion

        #region Properties

        public override string Text
        {
            get { return Resources.ZoomNewLineRegion; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.InsertZoomRegionToolTip; }
        }

        #endregion

        #region Methods

        protected override void OnExecute(params object[] values)
        {
            // The cast gives null for slides without zoom-pan support, so execution does nothing
            // on them.
            var slide = ProgramState.CurrentSlide as ElbeLia.Slides.IStorylineZoomPanSlideBase;
            if (slide != null)
            {
                Stage.Focus();
                using (IUndoGroup undo =
                       slide.UndoManager.BeginUndoGrouping(Resources.InsertZoomRegion,
                           MainForm.Stage.Invalidate))
                {
                    // ZoomPan is recorded before the insert so undo can restore the regions as
                    // they were.
                    undo.Add(slide.ZoomPan);
                    RectangleF rect = slide.StaticZoomPanBounds;
                    // Width and height shrink to 90%, and the rectangle is then centred on the
                    // slide size rather than on the original bounds. For example, bounds of
                    // 1000x500 on a 1000x500 slide give a 900x450 region at X=50, Y=25.
                    rect.Width *= .9f;
                    rect.Height *= .9f;
                    rect.X = (slide.Size.Width - rect.Width)/2.0f;
                    rect.Y = (slide.Size.Height - rect.Height)/2.0f;

                    slide.InsertZoomPan(rect);
                    // Refreshes Enabled right after inserting.
                    OnUpdate();
                }
            }
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Visible stays true in every case; only Enabled changes with the editing state and
            // slide type.
            Enabled = EditingSlide && !EditingShapeState && ProjectProvider.CurrentSlideBase is ElbeLia.Slides.IStorylineZoomPanSlideBase;
        }
        #endregion
    }
}
