/*
 * A modeless tool-window dialog that wraps a SlideLayerSidePanel and exposes it through
 * ISlideLayerPropertiesView. Each Request…Change event is forwarded to the panel, so a caller's
 * handlers attach straight to the panel's events. The caller pushes state in with UpdateData and
 * uses Disable and Enable to lock the panel while it works. The single Close button brings the
 * owner window forward and saves the window position. The position was restored from that saved
 * state in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.SlideLayers;
using ElbeLia.Controls;
using Zaldaren.Windows.Forms;
using EventArgs = System.EventArgs;

namespace ElbeLia.Forms
{
    internal sealed class NewSlideLayerPropertiesForm : BaseDialogForm, ISlideLayerPropertiesView, IWindowState
    {

        internal const string WindowStateIdentifier = "NewSlideLayerProperties";
        /// <summary>
        /// Win32 extended style WS_EX_TOOLWINDOW, which gives the window a tool-window frame;
        /// CreateParams ORs it into the base style.
        /// </summary>
        private const int WS_EX_TOOLWINDOW = 0x80;
        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.SlideLayerPropertiesWindow;

        // Events
        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<SeekMode>> RequestSeekModeChange
        {
            // add and remove forward to the panel, so this form keeps no handler list; every event
            // below follows the same pattern.
            add => slideLayerSidePanel.RequestSeekModeChange += value;
            remove => slideLayerSidePanel.RequestSeekModeChange -= value;
        }

        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<ResetMode>> RequestResetModeChange
        {
            add => slideLayerSidePanel.RequestResetModeChange += value;
            remove => slideLayerSidePanel.RequestResetModeChange -= value;
        }
        
        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<SlideLayerPresentAs>> RequestPresentAsChange
        {
            add => slideLayerSidePanel.RequestPresentAsChange += value;
            remove => slideLayerSidePanel.RequestPresentAsChange -= value;
        }

        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<IShape>> RequestLabeledByChange
        {
            add => slideLayerSidePanel.RequestLabeledByChange += value;
            remove => slideLayerSidePanel.RequestLabeledByChange -= value;
        }

        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<IShape>> RequestDescribedByChange
        {
            add => slideLayerSidePanel.RequestDescribedByChange += value;
            remove => slideLayerSidePanel.RequestDescribedByChange -= value;
        }

        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>> RequestHideAtTimeEndChange
        {
            add => slideLayerSidePanel.RequestHideAtTimeEndChange += value;
            remove => slideLayerSidePanel.RequestHideAtTimeEndChange -= value;
        }

        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>> RequestModalChange
        {
            add => slideLayerSidePanel.RequestModalChange += value;
            remove => slideLayerSidePanel.RequestModalChange -= value;
        }

        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>> RequestPauseMainTimelineChange
        {
            add => slideLayerSidePanel.RequestPauseMainTimelineChange += value;
            remove => slideLayerSidePanel.RequestPauseMainTimelineChange -= value;
        }

        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>> RequestStopOtherSubSlidesChange
        {
            add => slideLayerSidePanel.RequestStopOtherSubSlidesChange += value;
            remove => slideLayerSidePanel.RequestStopOtherSubSlidesChange -= value;
        }

        public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>> RequestHideAllDuringExtendedTimeChange
        {
            add => slideLayerSidePanel.RequestHideAllDuringExtendedTimeChange += value;
            remove => slideLayerSidePanel.RequestHideAllDuringExtendedTimeChange -= value;
        }

        // Constructor
        public NewSlideLayerPropertiesForm()
        {
            // Must run first: slideLayerSidePanel, okButton and cancelButton are only usable after
            // this, and every event accessor dereferences slideLayerSidePanel.
            InitializeComponent();

            // Replaces the placeholder caption that the designer code sets.
            Text = Properties.Resources.SlideLayerProperties;
            okButton.Text = Zaldaren.Resources.Properties.Resources.CloseButtonText;
            // The Cancel button is hidden and OK is relabelled Close, so the dialog has one button
            // and no accept/cancel distinction.
            cancelButton.Visible = false;

            // Routing the click through HandleCloseButton makes closing save the window location
            // and reactivate the owner.
            okButton.Click += (sender, args) => HandleCloseButton();
            ShowHelpLink = true;
            // Done after InitializeComponent so the saved bounds override the designer's size and
            // location.
            WindowLocationHelper.RestoreLocation(this);
        }

        // Public method
        public void UpdateData(ResetMode? resetMode, SeekMode? seekMode, bool? hideAtTimeEnd, bool? modal, 
                               bool? pauseMainTimeline, bool? stopOtherSubSlides, bool? hideAllDuringExtendedTime,
                               string title, SlideLayerPresentAs? presentAs, IShape labeledBy, 
                               IShape describedBy, System.Collections.Generic.IEnumerable<IShape> textBoxShapes,
                               int numberOfSelectedSubSlides, SlideLayerType? slideLayerType)
        {
            // The title argument replaces the caption set in the constructor; every other argument
            // goes unchanged to the panel's UpdateData.
            Text = title;
            slideLayerSidePanel.UpdateData(resetMode, seekMode, hideAtTimeEnd, modal, pauseMainTimeline, stopOtherSubSlides, hideAllDuringExtendedTime, 
                                           presentAs, labeledBy, describedBy, textBoxShapes, numberOfSelectedSubSlides, slideLayerType);
        }

        // Other methods
        public void Disable()
        {
            // Refresh repaints at once, so the disabled look appears without waiting for a queued
            // paint; Enable does not repaint explicitly.
            slideLayerSidePanel.Enabled = false;
            Refresh();
        }

        public void Enable()
        {
            slideLayerSidePanel.Enabled = true;
        }

        protected override void HandleCloseButton()
        {
            // Owner may be null when the form was shown without an owner; activating it first
            // hands focus back before this window closes.
            if (Owner != null)
                Owner.Activate();

            // Saved before base.HandleCloseButton so the bounds are read while the form is still
            // open.
            WindowLocationHelper.SaveLocation(this);
            base.HandleCloseButton();
        }

        // Properties
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams prams = base.CreateParams;
                prams.ExStyle |= WS_EX_TOOLWINDOW;
                return prams;
            }
        }
        
        /// <summary>
        /// Key under which WindowLocationHelper stores and restores this window's bounds.
        /// </summary>
        string IWindowState.Identifier => WindowStateIdentifier;


        // Windows forms stuff
        private System.ComponentModel.IContainer components;
        
        private SlideLayerSidePanel slideLayerSidePanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: the panel occupies y 0 to 432 and the bottom panel starts at y 432 with height
        /// 69, giving the 494 by 501 client area (432 + 69 = 501).
        /// </summary>
        private void InitializeComponent()
        {
            this.slideLayerSidePanel = new ElbeLia.Controls.SlideLayerSidePanel();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Location = new System.Drawing.Point(0, 432);
            this.bottomPanel.Size = new System.Drawing.Size(494, 69);
            // 
            // cancelButton
            // 
            this.cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cancelButton.Location = new System.Drawing.Point(401, 18);
            // 
            // okButton
            // 
            this.okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.okButton.Location = new System.Drawing.Point(313, 18);
            // 
            // learnMoreLabel
            // 
            this.learnMoreLabel.Size = new System.Drawing.Size(159, 24);
            // 
            // slideLayerSidePanel
            // 
            this.slideLayerSidePanel.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right);
            this.slideLayerSidePanel.AutoSize = true;
            this.slideLayerSidePanel.Location = new System.Drawing.Point(0, 0);
            this.slideLayerSidePanel.Name = "slideLayerSidePanel";
            this.slideLayerSidePanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.slideLayerSidePanel.Size = new System.Drawing.Size(500, 432);
            this.slideLayerSidePanel.TabIndex = 1;
            // 
            // NewSlideLayerPropertiesForm
            // 
            this.ClientSize = new System.Drawing.Size(494, 501);
            this.Controls.Add(this.slideLayerSidePanel);
            this.Name = "NewSlideLayerPropertiesForm";
            this.Text = "SlideLayerPropertiesForm";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.slideLayerSidePanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Explicit interface members re-expose the Form's own FormClosing and Closed events so the
        /// view interface can subscribe to them.
        /// </summary>
        event FormClosingEventHandler ISlideLayerPropertiesView.FormClosing
        {
            add => FormClosing += value;
            remove => FormClosing -= value;
        }
        event EventHandler ISlideLayerPropertiesView.Closed
        {
            add => Closed += value;
            remove => Closed -= value;
        }

        bool ISlideLayerPropertiesView.Visible => Visible;

        /// <summary>
        /// Shows the form modelessly with the given owner, which becomes the Owner that
        /// HandleCloseButton reactivates.
        /// </summary>
        void ISlideLayerPropertiesView.Show(IWin32Window owner)
        {
            this.Show(owner);
        }

        Rectangle IWindowState.DesktopBounds
        {
            get => DesktopBounds;
            set => DesktopBounds = value;
        }
    }
}
