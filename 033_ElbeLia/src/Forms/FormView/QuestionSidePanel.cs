/*
 * Side panel with a view switch on top and an optional slide thumbnail below it. Clicking the
 * switch sets the main form's View to 22 or 11. NotifyViewUpdated records whether the view is 22,
 * the only view where the thumbnail may show. The switch selection follows the main form's view,
 * and the minimum height adds up the top panel, thumbnail and header.
 */
namespace ElbeLia.Forms.FormView
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Design.UI;
    using Zaldaren.Drawing;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Forms;
    using Zaldaren.Windows.Forms.Metro;
    using Zaldaren.Windows.Forms.Ribbon;

    public sealed partial class QuestionSidePanel : FloatableSidePanel, IQuestionSidePanel
    {
        private const string questionPaneState = "QuestionPaneState";

        /// <summary>
        /// Set by NotifyViewUpdated; true only for view 22, and it decides whether the
        /// ShowThumbnail setter changes the thumbnail's visibility.
        /// </summary>
        private bool currentviewsupportsthumbnail;

        /// <summary>
        /// The requested thumbnail state, kept while the view hides the thumbnail so
        /// NotifyViewUpdated can apply it when view 22 returns.
        /// </summary>
        private bool showthumbnail;

        public static QuestionSidePanel Instance { get; private set; }

        public override int HeaderTitleHeight => 42;

        public override string FloatingStateSetting => questionPaneState;

        public override bool ShowThumbnail
        {
            get
            {
                return this.showthumbnail;
            }

            set
            {
                this.showthumbnail = value;
                if (this.currentviewsupportsthumbnail)
                {
                    this.panelThumb.Visible = value;
                }
            }
        }

        public override bool FixedSize => true;

        public override int MinSize => this.MinSizeForWidth(this.Width);

        /// <summary>
        /// The thumbnail box is at most 400 by 400 and no wider than forWidth less the host's
        /// horizontal padding. With the 16 pixel padding set in the constructor, a width of 300
        /// gives a 268 by 400 box, and the vertical padding is added back afterwards. Without a
        /// current project size, the thumbnail counts as zero.
        /// </summary>
        private int MinSizeForWidth(int forWidth)
        {
            Size thumbnailActualSize = Size.Empty;
            if (((Project)StoryFile.CurrentProject)?.Size is Size projectSize)
            {
                thumbnailActualSize = projectSize.ShrinkToFit(
                    new Size(
                        Math.Min(400, forWidth - this.panelThumbHost.Padding.Horizontal),
                        400));
                thumbnailActualSize.Height = thumbnailActualSize.Height + this.panelThumbHost.Padding.Vertical;
            }

            // The thumbnail height counts only while the thumbnail is visible.
            return this.panelTop.Height +
                   (this.panelThumb.Visible ? thumbnailActualSize.Height : 0) +
                   this.HeaderTitleHeight;
        }

        public override int? MinimumDockHeight(int forWidth) => this.MinSizeForWidth(forWidth);

        public QuestionSidePanel()
        {
            this.InitializeComponent();

            this.toggleButtons.Click += this.toggleButtons_Click;
            this.MinimumSize = new Size(240, this.MinSize);
            this.AutoScroll = false;

            this.panelThumbHost.BackColor = MetroTheme.ColorTable.WindowTitleColor;
            this.panelThumbHost.Padding = new Padding(16);
            Instance = this;
            this.panelTop.BackColor = MetroTheme.ColorTable.WindowColor;
        }

        public override void UpdateControls()
        {
            var q = (ProjectProvider.CurrentSlide as IStorylineSlideBase)?.GetInteraction();
            if (q != null)
            {
                this.UpdateToggleUI(q);
            }
        }

        /// <summary>
        /// Results interactions hide the switch and the thumbnail host. For other interactions, the
        /// host is only ever shown here, so hiding it for view 11 is left to NotifyViewUpdated.
        /// </summary>
        private void UpdateToggleUI(IInteractionBaseShape interaction)
        {
            if (interaction is IResultsInteraction)
            {
                this.panelTop.Visible = false;
                this.panelThumbHost.Visible = false;
                return;
            }

            this.panelTop.Visible = true;
            if (this.currentviewsupportsthumbnail)
            {
                this.panelThumbHost.Visible = true;
            }

            this.UpdateToggleSelection();
        }

        /// <summary>
        /// Index 0 switches the main form to view 22 and selects the ribbon's question tab; any
        /// other index switches to view 11.
        /// </summary>
        private void toggleButtons_Click(object sender, EventArgs e)
        {
            if (this.toggleButtons.SelectedIndex == 0)
            {
                ProgramState.MainForm.View = 22;
                ProgramState.MainForm.Ribbon.SelectTab(Zaldaren.Design.Commands.Command.GetCommand("RibbonTabQuestion"));
            }
            else
            {
                ProgramState.MainForm.View = 11;
            }
        }

        /// <summary>
        /// The main form's view may change while the panel is hidden, so the switch selection is
        /// resynced when it shows.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                this.UpdateToggleSelection();
            }
        }

        private void UpdateToggleSelection()
        {
            this.toggleButtons.SelectedIndex = MainFormBase.Current.View == 22 ? 0 : 1;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.FixThumbHeight();
        }

        private void FixThumbHeight()
        {
            this.panelThumb.Invalidate();
        }

        public override void NotifyViewUpdated(int view)
        {
            this.currentviewsupportsthumbnail = view == 22;
            if (this.currentviewsupportsthumbnail)
            {
                this.panelThumb.Visible = this.ShowThumbnail;
            }
            else
            {
                this.panelThumb.Visible = false;
            }

            // Views other than 11 and 22 leave the thumbnail host's visibility as it was.
            if (view == 11)
            {
                this.panelThumbHost.Visible = false;
            }
            else if (view == 22)
            {
                this.panelThumbHost.Visible = true;
            }

            this.UpdateToggleSelection();
            this.FixThumbHeight();
        }

        public void UpdateThumbnail(ISlide slide)
        {
            this.panelThumb.UpdateSlide(slide);
        }

        public void UpdateThumbnailHighlight(IShape shape)
        {
            this.panelThumb.UpdateHighlight(shape);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            if (disposing)
            {
                // Clears the static Instance so it no longer points at a disposed panel.
                Instance = null;
            }

            base.Dispose(disposing);
        }
    }
}
