/*
 * Hosts one question editor control for the current slide's interaction inside a padded,
 * auto-scrolling user control. LoadData reads the current storyline slide's interaction. If the
 * existing editor already holds that same interaction, it is resynced and refreshed. Otherwise the
 * old editor is disposed, and ApplicationRules' factory builds a new one, which is sized, added
 * hidden and then shown. CheckSize recomputes docking and padding when this control or the
 * editor's minimum size changes, centring the editor or letting it scroll when it does not fit.
 * Most other public methods forward to the editor when one exists.
 */
using static Zaldaren.Design.Rules;

namespace ElbeLia.Forms.FormView
{
    using System;
    using System.Drawing;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Windows.Forms;

    using Zaldaren.Design;
    using Zaldaren.Design.Questions;
    using Zaldaren.Diagnostics.Instrumentation;
    using Zaldaren.Drawing.Imaging;
    using ElbeLia.Forms.FormView.QuestionControls;
    using ElbeLia.Slides;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Metro;


    public sealed partial class FormView : BaseUserControl, IFormViewControl
    {
        /// <summary>
        /// Margin in pixels kept around the editor while it fits; CheckSize shrinks it when the
        /// editor's minimum size needs more room.
        /// </summary>
        private const int padding = 30;

        /// <summary>
        /// Overwritten by every constructor call, so it points at the most recently built FormView;
        /// Dispose does not clear it.
        /// </summary>
        private static FormView instance;

        /// <summary>
        /// Read by the load activity's completion check; it becomes true only after a new editor
        /// has been added and shown, so a load that throws or gets no editor ends with it false.
        /// </summary>
        private bool questionControlWasLoaded;

        private IQuestionControl questioncontrol;

        private IActivityStopDeferral loadActivity;

        private IDisposable displayLanguageChangedSubscription;

        public static FormView Instance => instance;

        public QuestionControlBase QuestionControl => (QuestionControlBase)this.questioncontrol;

        public FormView()
        {
            this.InitializeComponent();
            instance = this;
            this.BackColor = MetroTheme.ColorTable.FormViewBackgroundColor;
            this.Padding = new Padding(padding);
        }

        public void LoadData()
        {
            var slide = ProjectProvider.CurrentSlide as IStorylineSlideBase;

            var createNew = false;
            this.questionControlWasLoaded = false;
            if (slide != null)
            {
                var q = slide.GetInteraction();

                // Reference comparison: the same interaction object reuses the editor and only
                // pulls its values again instead of rebuilding it.
                if (this.questioncontrol != null && this.questioncontrol.Interaction == q)
                {
                    this.questioncontrol.SyncInteraction();
                    this.questioncontrol.UpdateControls(true);
                }
                else
                {
                    this.DisposeQuestionControl();
                    createNew = true;
                    // The factory returns null for interaction types it does not handle; then no
                    // editor is shown and no load activity is started.
                    this.questioncontrol = ApplicationRules.QuestionControlFactory.CreateQuestionControl(q);

                    if (this.questioncontrol != null)
                    {
                        using (var loadActivity = Zaldaren.Instances.EventSources.QuestionControl.Activities.Load(q?.InteractionName ?? string.Empty, this, formView => formView.questionControlWasLoaded))
                        {
                            // DeferStop keeps the activity open past the using block; Stop is
                            // called in the finally below once the editor is shown or loading
                            // failed.
                            this.loadActivity = loadActivity.DeferStop();
                        }
                    }
                }
            }

            try
            {
                if (this.questioncontrol != null && createNew)
                {
                    this.questioncontrol.Visible = false;
                    this.questioncontrol.Dock = DockStyle.Fill;
                    // Fills the area inside the padding; an 800 by 600 view with the default 30
                    // pixel padding gives 740 by 540.
                    this.questioncontrol.Size = new Size(
                        this.Width - this.Padding.Right - this.Padding.Left,
                        this.Height - this.Padding.Top - this.Padding.Bottom);
                    this.questioncontrol.Location = new Point(
                        this.Padding.Right,
                        this.Padding.Top);

                    this.questioncontrol.MinimumSizeChanged += this.questioncontrol_MinimumSizeChanged;

                    this.CheckSize();

                    this.Controls.Add(this.QuestionControl);
                    // WinForms docks from the back of the z-order, so pushing the one-pixel,
                    // right-docked panelRight back reserves its strip before the editor fills the
                    // rest.
                    this.panelRight.SendToBack();

                    this.questioncontrol.Show();
                    this.questioncontrol.DoInitialFocusTitle();

                    this.questionControlWasLoaded = true;
                }
            }
            finally
            {
                // Ends the deferred activity even when adding the editor throws; with no activity
                // started the field is null and nothing happens.
                this.loadActivity?.Stop();
                this.loadActivity = null;
            }
        }

        /// <summary>
        /// Returning the current display location keeps the scroll position unchanged when a child
        /// gets focus, instead of the base behaviour of scrolling that child into view.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            return this.DisplayRectangle.Location;
        }

        private void questioncontrol_MinimumSizeChanged(object sender, EventArgs e)
        {
            this.CheckSize();
        }

        public void DoInitialFocus()
        {
            if (this.questioncontrol != null)
            {
                this.questioncontrol.DoInitialFocusTitle();
            }
        }

        public void UnBind()
        {
            if (this.questioncontrol != null)
            {
                this.questioncontrol.UnBind();
            }
        }

        public void Commit()
        {
            if (this.questioncontrol != null)
            {
                this.questioncontrol.CommitControls();
            }
        }

        /// <summary>
        /// Runs each time a window handle is created, so the scroll bar wrapper is rebuilt for the
        /// new handle and the language subscription is renewed; OnHandleDestroyed disposes that
        /// subscription.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            this.scrollBars?.Dispose();
            this.scrollBars = new MetroScrollBarWrapper(this.Handle);

            // ObserveOn(this) delivers each display language message on this control's UI thread,
            // where the editor resyncs its interaction under a wait cursor.
            this.displayLanguageChangedSubscription = Zaldaren.ApplicationDispatcher.Messages.Observe(typeof(Zaldaren.Globalization.Translation.Messages.DisplayLanguageUpdated))
                .ObserveOn(this)
                .Subscribe(
                    message =>
                        {
                            if (this.questioncontrol != null)
                            {
                                using (new WaitCursor())
                                {
                                    this.questioncontrol.SyncInteraction();
                                }
                            }
                        });
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);

            this.displayLanguageChangedSubscription?.Dispose();
            this.displayLanguageChangedSubscription = null;
        }

        /// <summary>
        /// Editor bounds of (30, 30, 740, 540) inflate to (29, 29, 742, 542) and then trim to 741
        /// by 541; the shadow and a top border from X+1 to Right-1 are drawn around that area.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.QuestionControl != null)
            {
                Rectangle shadowArea = this.QuestionControl.Bounds;
                shadowArea.Inflate(new Size(1, 1));
                shadowArea.Width--;
                shadowArea.Height--;
                Zaldaren.Ribbon.DrawingMethods.DrawDropShadow(
                    e.Graphics,
                    shadowArea,
                    15,
                    MetroTheme.ColorTable.FormViewBackgroundShadowColor);
                using (Pen topborder = new Pen(MetroTheme.ColorTable.FormViewTopBorderColor))
                {
                    e.Graphics.DrawLine(topborder, shadowArea.X + 1, shadowArea.Y, shadowArea.Right - 1, shadowArea.Y);
                }
            }
        }

        public void CommitControls()
        {
            if (this.questioncontrol != null)
            {
                this.questioncontrol.CommitControls();
            }
        }

        public void UpdateControls(bool historyChange)
        {
            if (this.questioncontrol != null)
            {
                this.questioncontrol.UpdateControls(historyChange);
            }
        }

        public void SyncInteraction()
        {
            if (this.questioncontrol != null)
            {
                this.questioncontrol.SyncInteraction();
            }
        }

        public void NotifyBeforeUndoRedo(bool redo)
        {
            if (this.questioncontrol != null)
            {
                this.questioncontrol.NotifyBeforeUndoRedo(redo);
            }
        }

        /// <summary>
        /// When undo or redo changed which interaction the current slide holds, including to or
        /// from none, the editor is rebuilt through LoadData; otherwise the editor handles the undo
        /// or redo itself.
        /// </summary>
        public void NotifyUndoRedo(bool redo)
        {
            var q = (ProjectProvider.CurrentSlide as IStorylineSlideBase)?.GetInteraction();
            if (this.questioncontrol?.Interaction != q)
            {
                this.LoadData();
            }
            else
            {
                this.questioncontrol?.NotifyUndoRedo(redo);
            }
        }

        /// <summary>
        /// The editor is taken out of Controls and its handler detached before it is disposed, and
        /// the field is nulled so later forwarding calls see no editor.
        /// </summary>
        private void DisposeQuestionControl()
        {
            if (this.questioncontrol != null)
            {
                this.Controls.Remove(this.QuestionControl);
                this.questioncontrol.MinimumSizeChanged -= this.questioncontrol_MinimumSizeChanged;
                this.questioncontrol.Dispose();
                this.questioncontrol = null;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.CheckSize();
        }

        /// <summary>
        /// Padding is set only when it differs, which avoids needless layout passes; the invalidate
        /// repaints the shadow, which follows the editor's bounds.
        /// </summary>
        private void ApplyPadding(Padding padding)
        {
            if (!this.Padding.Equals(padding))
            {
                this.Padding = padding;
                this.Invalidate();
            }
        }

        /// <summary>
        /// With Height 600 and no horizontal bar, a minimum height up to 540 keeps top padding 30
        /// and Fill. A minimum height of 560 gives top (600-560)/2 = 20. A minimum height of 700
        /// gives -50, so the editor docks Top and the vertical bar width is reserved. With Width
        /// 800, a minimum width of 780 gives left 10, and left of 1 or less places the editor by
        /// hand.
        /// </summary>
        private void CheckSize()
        {
            if (this.questioncontrol != null)
            {
                this.SuspendLayout();
                this.questioncontrol.SuspendLayout();
                try
                {
                    int scrollheight = this.HScroll ? MetroScrollBarRenderer.HorizontalScrollBarHeight : 0;
                    int top = FormView.padding, left = FormView.padding, scrollwidth = 0;

                    if (this.questioncontrol.MinimumSize.Height > this.Height - (FormView.padding * 2) - scrollheight)
                    {
                        top = (this.Height - this.questioncontrol.MinimumSize.Height - scrollheight) / 2;
                        if (top < 0)
                        {
                            this.questioncontrol.Dock = DockStyle.Top;
                            top = 0;
                            scrollwidth = MetroScrollBarRenderer.VerticalScrollBarWidth;
                        }
                        else
                        {
                            this.questioncontrol.Dock = DockStyle.Fill;
                        }
                    }
                    else
                    {
                        this.questioncontrol.Dock = DockStyle.Fill;
                    }

                    if (this.questioncontrol.MinimumSize.Width > this.Width - (FormView.padding * 2))
                    {
                        left = (this.Width - this.questioncontrol.MinimumSize.Width - scrollwidth) / 2;
                        if (left <= 1)
                        {
                            left = NoPaddingLeftRight;

                            this.questioncontrol.Dock = DockStyle.None;
                            // AutoScrollPosition is zero or negative while scrolled, so adding it
                            // places the editor in scrolled client coordinates.
                            this.questioncontrol.Left = left + this.AutoScrollPosition.X;
                            this.questioncontrol.Top = top + this.AutoScrollPosition.Y;
                            this.questioncontrol.Height = this.Height - (2 * top) - scrollheight;
                            this.questioncontrol.Width = this.Width - (2 * left);
                        }
                    }

                    // Under Fill or Top docking these paddings position the editor; equal left and
                    // right values keep it centred horizontally.
                    this.ApplyPadding(new Padding(left, top, left, top));
                }
                finally
                {
                    this.ResumeLayout();
                    this.questioncontrol.ResumeLayout();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            if (disposing)
            {
                this.DisposeQuestionControl();
                if (this.scrollBars != null)
                {
                    this.scrollBars.Dispose();
                    this.scrollBars = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
