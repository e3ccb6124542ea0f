/*
 * Ribbon command that changes slide layouts through a layout popup. OnUpdate enables it only when
 * there is a project, a current slide and a stage, the view is not the results view, and neither
 * shape editing nor slide drawing is active. When the popup reports a layout, the handler collects
 * the target slides and opens one undo group that records them and the layout's text styles. It
 * then applies the layout inside a batch operation, repaints the stage and refreshes the three
 * theme commands. The popup is created once, cached and disposed with the command.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Serilog;
using System.Collections.Generic;
using PProperties = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    using Zaldaren.Design.UI;
    public class RibbonChangeLayoutCommand : BaseCommand, IRibbonPopupCommand
    {
        #region Constructor

        protected RibbonChangeLayoutCommand()
            : base()
        {
            this.Image = StockResources.GetSharedImage(StockImages.ThemeGeneric);
            this.Events = ProjectEvent.ViewChanged |  ProjectEvent.CurrentSlideChanged;
            // Starts disabled until the first OnUpdate.
            this.Enabled = false;
            this.QuickAccessKey = "L";

        }

        #endregion

        #region Properties

        public override string Text
        {
            get { return Resources.RibbonChangeLayoutCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return PProperties.SlideLayoutChangeToolTip; }
        }

        #endregion

        /// <summary>
        /// Executing does nothing itself; layout changes come only through the popup's
        /// LayoutSelected event.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {

        }

        protected override void OnUpdate()
        {
            Enabled = HasProject && ProjectProvider.CurrentSlideBase != null && Stage != null && View != ViewType.Results && !EditingShapeState && !EditingSlideDraw;
            Visible = true;
        }

        /// <summary>
        /// Target slides, which derived classes may override. The current slide comes first. In the
        /// panels view, every slide the slide view reports is added except the current slide's
        /// root. Example: current slide A with root R, where the slide commands return R, B and C,
        /// gives A, B, C.
        /// </summary>
        protected virtual IReadOnlyList<ISlideBase> Slides
        {
            get
            {
                var list = new List<ISlideBase>();
                if (ProjectProvider.CurrentSlideBase != null)
                    list.Add(ProjectProvider.CurrentSlideBase);

                // Outside the panels view only the current slide is affected.
                if (View == ViewType.Panels)
                {
                    if (SlideView is ISlideCommandsProvider provider)
                    {
                        // A provider without slide commands yields null here and adds no extra
                        // slides.
                        var slides = provider.SlideCommands?.GetSlides();
                        if (slides != null)
                        {
                            foreach(var slide in slides)
                            {
                                if(slide != ProjectProvider.CurrentSlideBase.RootSlide)
                                {
                                    list.Add(slide);
                                }
                            }
                        }
                    }
                }

                return list;
            }
        }

        #region popup management

        private Zaldaren.Design.UI.Ribbon.Popups.LayoutRibbonPopup popup;
        private void popup_LayoutSelected(object sender, LayoutEventArgs e)
        {
            using (new WaitCursor())
            {
                var slides = this.Slides;
                // With no target slides, no undo group is opened and nothing changes.
                if (slides == null || slides.Count == 0)
                    return;

                // Every slide and the chosen layout's text styles join the group before anything
                // is modified, so a single undo step covers them all.
                using (var grp = UndoManager.BeginUndoGrouping(PProperties.SlideLayout))
                {
                    foreach (var slide in slides)
                        grp.Add(slide);

                    grp.Add(e.Layout.TextStyles);

                    // All slide changes run inside one batch operation on the project.
                    using (var op = new BatchOperation("Change Layout", Project, true, nameof(popup_LayoutSelected)))
                    {
                        foreach (var slide in slides)
                        {
                            // A slide that already has the chosen layout gets it re-applied with
                            // ApplyLayout. Other slides get it by assigning Layout.
                            if(slide.Layout == e.Layout)
                            {
                                slide.ApplyLayout();
                            }
                            else
                            {
                                slide.Layout = e.Layout;
                            }
                        }
                    }

                    // Runs after the batch has closed but still inside the undo group.
                    Stage.Invalidate(); //background pictures

                    // The theme color, font and effect commands are looked up by name and updated
                    // so their state reflects the new layout.
                    Command.GetCommand("RibbonThemeColors").Update();
                    Command.GetCommand("RibbonThemeFonts").Update();
                    Command.GetCommand("RibbonThemeEffects").Update();
                }
            }
        }

        /// <summary>
        /// Each call builds a new popup wired to the layout handler. Popup keeps only the first
        /// one, and only that one is disposed by this command.
        /// </summary>
        public LayoutRibbonPopup GetPopup()
        {
            var popup = new LayoutRibbonPopup();
            popup.LayoutSelected += popup_LayoutSelected;
            return popup;
        }

        public IRibbonPopup Popup
        {
            get
            {
                // Built on first access, then reused until Dispose clears it.
                if (popup == null)
                    popup = GetPopup();

                return popup;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The cached popup is released only on explicit disposal, after the base has disposed.
            if (disposing && popup != null)
            {
                popup.Dispose();
                popup = null;
            }
        }

        #endregion
    }
}
