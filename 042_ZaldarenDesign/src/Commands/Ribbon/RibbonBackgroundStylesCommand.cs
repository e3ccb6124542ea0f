/*
 * Ribbon command whose popup lists background styles for slides. When the popup reports a choice,
 * the handler commits the slide view and opens an undo group. It then applies the style to the
 * current slide or to all slides, and refreshes the master slide, project dirty flag, stage and
 * command state. The handler is attached when the popup is first created. The command is enabled
 * only when a current slide exists and no shape-state or slide-draw editing is in progress.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;

using Zaldaren.Resources;

using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonBackgroundStylesCommand : BaseCommand, IRibbonPopupCommand
    {
        private BackgroundStylesRibbonPopup popup;

        internal RibbonBackgroundStylesCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.SlideBackgrounds16);
            Visible = true;
            Enabled = false;
            // Project and slide changes re-run OnUpdate, which depends on whether a current slide
            // exists.
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
            QuickAccessKey = "B";
        }

        public override string Text
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.BackgroundStyles;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.BackgroundStylesToolTip;
            }
        }

        protected override void OnExecute(params object[] values)
        {

        }

        /// <summary>
        /// Commit runs before the undo group opens, so pending slide-view edits are settled before
        /// the background change is recorded.
        /// </summary>
        private void popup_BackgroundStyleSelected(object sender, BackgroundStyleEventArgs e)
        {
            using (new WaitCursor())
            {
                SlideView.Commit();
                // The lambda given to the undo grouping repeats the refresh steps below but first
                // checks that a current slide still exists.
                using (CommandBase.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.Background, () =>
                {
                    if (ProjectProvider.CurrentSlide != null)
                    {
                        ProjectProvider.CurrentSlide.MasterSlide.PerformBackgroundStyleChanged();
                        BaseCommand.Project.MakeDirty();
                        BaseCommand.Stage.Invalidate();
                        Update();
                    }
                }))
                {
                    // e.ApplyToAll chooses whether the style goes to the current slide only or to
                    // all slides.
                    FormatterContext.SetSlideBackgroundStyle(e.BackgroundStyle, e.ApplyToAll);

                    //now any changes that might compute the hosted shapes
                    ProjectProvider.CurrentSlide.MasterSlide.PerformBackgroundStyleChanged();
                    BaseCommand.Project.MakeDirty();
                    BaseCommand.Stage.Invalidate();
                    // Update re-runs OnUpdate so the enabled state reflects the new slide state.
                    Update();
                }
            }
        }

        protected override void OnUpdate()
        {
            // Disabled with no current slide or while a shape state or slide drawing is being
            // edited.
            Enabled = ProjectProvider.CurrentSlide != null && !EditingShapeState && !EditingSlideDraw;
            Visible = true;
        }

        public IRibbonPopup Popup
        {
            get
            {
                // The handler is subscribed once, when the popup is first created, so it never
                // gets attached twice.
                if (popup == null)
                {
                    popup = new BackgroundStylesRibbonPopup(BackgroundStyleContext.Slide);
                    popup.BackgroundStyleSelected += popup_BackgroundStyleSelected;
                }
                return popup;
            }
        }

        /// <summary>
        /// The popup is disposed if it exists, and the field is cleared in every disposing case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (popup != null)
                {
                         popup.Dispose();
                }
                popup = null;
            }
        }


    }
}
