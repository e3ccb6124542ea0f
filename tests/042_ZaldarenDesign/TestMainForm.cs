using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Controls;
using Zaldaren.Design.UI;
using Zaldaren.Model.Licensing;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// The main window as the design part's commands and dialogs reach it (<see cref="Zaldaren.Design.Commands.Command.MainForm"/>,
    /// <see cref="Zaldaren.Windows.Forms.Forms.MainFormBase.Current"/>): a window that is never shown, whose slide
    /// editor is a bare <see cref="Zaldaren.Design.Stage"/> over the current slide, or the stage of a slide view. What the tests don't reach throws.
    /// </summary>
    internal class TestMainForm : MainForm
    {
        private readonly Stage stage;
        private readonly SlideView slideView;

        /// <param name="slideView">The slide view to edit the slide in (its stage is the window's); none gives a bare stage.</param>
        /// <param name="bareStage">The bare stage (none gives the design part's).</param>
        public TestMainForm(IShapeContainer slide, SlideView slideView = null, Stage bareStage = null)
        {
            this.slideView = slideView;
            stage = slideView?.Stage ?? bareStage ?? new Stage();
            if (slideView != null)
            {
                slideView.Slide = slide;
                panelProject.Controls.Add(slideView);
                _ = slideView.Handle;
            }
            else
            {
                stage.Slide = slide;
                panelProject.Controls.Add(stage);
            }

            _ = Handle;
            _ = stage.Handle;
        }

        public override Stage Stage => stage;

        public override ILicensee Licensee => throw new NotSupportedException();
        public override bool Loading => false;
        public override Zaldaren.Model.ILoadable Loadable => throw new NotSupportedException();
        public override IZoomControl ProjectView { get => null; set { } }
        public override SlideView SlideView => slideView;
        public override IPreviewView PreviewView => null;
        public override CustomTabControl TabControl { get => null; set { } }
        protected override bool CheckLicensing() => false;
        protected override void SaveProject() => throw new NotSupportedException();
        public override bool NewInstance() => throw new NotSupportedException();
        public override bool NewProject() => throw new NotSupportedException();
        public override bool NewProject(Size size) => throw new NotSupportedException();
        public override bool NewProject(string templateFileName) => throw new NotSupportedException();
        public override void OnTemplateOpened() => throw new NotSupportedException();
        public override void GoBack() => throw new NotSupportedException();
        public override void ShowStartPage() => throw new NotSupportedException();
        public override void HideStartPage() => throw new NotSupportedException();
        public override void HidePreview() => throw new NotSupportedException();
        public override void ShowSafe() => throw new NotSupportedException();
        public override void HideSafe() => throw new NotSupportedException();
        public override bool CanCloseTabs(bool selected) => throw new NotSupportedException();
        public override void CloseOtherPages(bool selected) => throw new NotSupportedException();
        public override void LoadTabs(ProjectFile projectFile) => throw new NotSupportedException();
        public override void SaveTabs(ProjectFile projectFile) => throw new NotSupportedException();
        public override void SelectAll() => throw new NotSupportedException();
        public override bool ExecuteSignedOutAction() => throw new NotSupportedException();
        public override IWin32Window GetParentWindow() => this;
        public override void RegisterProduct() => throw new NotSupportedException();
        public override Zaldaren.Windows.Forms.ICommand GetSelectedRibbonTabCommand() => null;
        public override CustomTabPage GetSlidePage(ISlidePage slide) => null;
        public override void ShowSlidePage(ISlidePage slide) => throw new NotSupportedException();
        public override bool SelectSlidePage(ISlidePage slide) => false;
        public override void CloseSlidePage(ISlidePage slide) => throw new NotSupportedException();
        public override void CloseSlidePage(bool selected) => throw new NotSupportedException();
        public override void CloseSlidePages()
        {
        }
        public override void ShowPreview() => throw new NotSupportedException();
        protected override string GetCaption() => string.Empty;
        public override OpenResult OpenProject(string fileName, bool forceUpgrade = false) => throw new NotSupportedException();
        protected internal override void RestoreUndoGroupContext(IUndoGroupContext context)
        {
        }
    }
}
