/*
 * Hosts a settings panel of check boxes for on-screen previous, next and submit buttons, previous
 * and next swipe gestures, and an optional revisiting option. The panel exposes each check box's
 * state and change event by forwarding straight to that child control. OnLayout measures the check
 * box texts and chooses one of two arrangements: rows placed to the right of the group labels, or
 * rows stacked under each label. It then resizes the panel's height to fit. Setting
 * SupportsRevisitQuestionNavigationOption forces a new layout that shows or hides the revisiting
 * label and check box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Microsoft.Win32;

namespace ElbeLia.Forms.SidePanels
{
    public class SlideNavigationControlsUserControl : UserControl
    {
        /// <summary>
        /// Backing field for SupportsRevisitQuestionNavigationOption. Change it only through the
        /// property, so that the layout is redone.
        /// </summary>
        private bool supportsRevisitQuestionNavigationOption;
        private IContainer components;
        private MetroCheckBox checkboxPreviousGesture;
        private MetroCheckBox checkboxNextGesture;
        private MetroCheckBox checkBoxSubmit;
        private MetroCheckBox checkBoxPrevious;
        private MetroCheckBox checkBoxNext;
        private MetroLabel labelButtons;
        private MetroLabel labelSwipe;
        private MetroLabel labelRevisiting;
        private MetroCheckBox checkBoxEnablePlayerNavigation;

        /// <summary>
        /// All child controls are created in InitializeComponent. Its closing PerformLayout runs
        /// OnLayout once with the revisiting option hidden, because the flag defaults to false.
        /// </summary>
        public SlideNavigationControlsUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handlers are attached to the child check box itself, so the sender they receive is that
        /// check box, not this panel. The attributes keep these members out of the designer's
        /// property grid and out of serialized designer code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event EventHandler NextButtonCheckChanged
        {
            add { checkBoxNext.CheckedChanged += value; }
            remove { checkBoxNext.CheckedChanged -= value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event EventHandler PreviousButtonCheckChanged
        {
            add { checkBoxPrevious.CheckedChanged += value; }
            remove { checkBoxPrevious.CheckedChanged -= value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event EventHandler SubmitButtonCheckChanged
        {
            add { checkBoxSubmit.CheckedChanged += value; }
            remove { checkBoxSubmit.CheckedChanged -= value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event EventHandler NextGestureCheckChanged
        {
            add { checkboxNextGesture.CheckedChanged += value; }
            remove { checkboxNextGesture.CheckedChanged -= value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event EventHandler PreviousGestureCheckChanged
        {
            add { checkboxPreviousGesture.CheckedChanged += value; }
            remove { checkboxPreviousGesture.CheckedChanged -= value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event EventHandler EnableRevisitNavigationCheckChanged
        {
            add { checkBoxEnablePlayerNavigation.CheckedChanged += value; }
            remove { checkBoxEnablePlayerNavigation.CheckedChanged -= value; }
        }

        /// <summary>
        /// The state lives only in the check box; this property keeps no copy.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckState NextButtonCheckState
        {
            get { return checkBoxNext.CheckState; }
            set { checkBoxNext.CheckState = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckState PreviousButtonCheckState
        {
            get { return checkBoxPrevious.CheckState; }
            set { checkBoxPrevious.CheckState = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckState SubmitButtonCheckState
        {
            get { return checkBoxSubmit.CheckState; }
            set { checkBoxSubmit.CheckState = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckState NextGestureCheckState
        {
            get { return checkboxNextGesture.CheckState; }
            set { checkboxNextGesture.CheckState = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckState PreviousGestureCheckState
        {
            get { return checkboxPreviousGesture.CheckState; }
            set { checkboxPreviousGesture.CheckState = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckState EnableRevisitNavigationCheckState
        {
            get { return checkBoxEnablePlayerNavigation.CheckState; }
            set { checkBoxEnablePlayerNavigation.CheckState = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SupportsRevisitQuestionNavigationOption
        {
            get { return supportsRevisitQuestionNavigationOption; }
            set
            {
                // The guard skips a layout pass when the value has not changed.
                if (supportsRevisitQuestionNavigationOption != value)
                {
                    supportsRevisitQuestionNavigationOption = value;
                    PerformLayout();
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // The revisiting check box is kept out of this set. It is measured and placed on its
            // own.
            var checkboxes = new[] { checkBoxNext, checkBoxPrevious, checkBoxSubmit, checkboxNextGesture, checkboxPreviousGesture };
            var labelWidth = Math.Max(labelButtons.Width, labelSwipe.Width);
            var desiredWidth = checkboxes.Select(GetDesiredWidth).Max();
            var leftMargin = labelWidth + 10;
            var availableWidth = ClientSize.Width - leftMargin;
            var showRevisitQuestionNavigationOption = SupportsRevisitQuestionNavigationOption;
            var desiredRevisitCheckWidth = GetDesiredWidth(checkBoxEnablePlayerNavigation);
            // A horizontal layout needs room for three columns, each 5 px narrower than the widest
            // text. For example, labels 60 px wide give leftMargin 70; a client width of 400
            // leaves 330; a desired width of 120 needs 3*115=345. Since 330 < 345, the panel
            // stacks vertically.
            var showVertically = availableWidth < (3 * (desiredWidth - 5));
            if (showRevisitQuestionNavigationOption && showVertically == false)
            {
                // In a horizontal layout the revisiting box starts in the middle column, at
                // availableWidth/3 + leftMargin. Continuing the example with a revisiting box 200
                // px wide: 110+70+195=375, which is not above 400, so the layout stays horizontal.
                showVertically = ((availableWidth / 3) + leftMargin + desiredRevisitCheckWidth - 5) > ClientSize.Width;
            }
            if (showVertically)
            {
                // When stacked, the rows no longer sit beside the labels, so they use the full
                // width minus a 5 px inset.
                availableWidth = ClientSize.Width - 5;
            }
            var checkboxWidth = availableWidth / 3;
            // Left edges of the three equal columns, offset by either the label margin or the 5 px
            // inset.
            var checkboxLeft = new[] { showVertically ? 5 : leftMargin, checkboxWidth + (showVertically ? 5 : leftMargin), (checkboxWidth * 2) + (showVertically ? 5 : leftMargin) };
            foreach (var checkbox in checkboxes)
            {
                checkbox.Width = checkboxWidth;
                checkbox.Height = 20;
            }
            const int vMargin = 0;
            // The check boxes were just set to 20 px high, so these offsets use that height. When
            // stacked, the button row sits under labelButtons. When horizontal, the swipe row sits
            // one row plus 11 px below the top.
            var yMarginButtons = showVertically ? (labelButtons.Height + 8) : checkBoxNext.Height + 11;
            var yMarginSwipe = yMarginButtons + (showVertically ? (checkBoxNext.Height + 9) : 0);
            var yMarginRevisit = yMarginSwipe + (showVertically ? (labelSwipe.Height + 6) : 0);
            // Index 0 is the top of the button row and index 1 the top of the swipe row.
            var checkboxTop = new[] { showVertically ? yMarginButtons : vMargin, showVertically ? yMarginRevisit : yMarginButtons };
            labelButtons.Location = new Point(0, 1);
            checkBoxPrevious.Location = new Point(checkboxLeft[0], checkboxTop[0]);
            checkBoxNext.Location = new Point(checkboxLeft[1], checkboxTop[0]);
            checkBoxSubmit.Location = new Point(checkboxLeft[2], checkboxTop[0]);
            checkboxPreviousGesture.Location = new Point(checkboxLeft[0], checkboxTop[1]);
            checkboxNextGesture.Location = new Point(checkboxLeft[1], checkboxTop[1]);
            labelSwipe.Location = new Point(0, showVertically ? yMarginSwipe : yMarginButtons + 1);
            labelRevisiting.Visible = showRevisitQuestionNavigationOption;
            checkBoxEnablePlayerNavigation.Visible = showRevisitQuestionNavigationOption;
            if (showRevisitQuestionNavigationOption)
            {
                if (showVertically)
                {
                    // When stacked, the revisiting box sits below the swipe row, separated by the
                    // same gap as the one between the button and swipe rows.
                    checkBoxEnablePlayerNavigation.Location = new Point(checkboxLeft[0], checkboxPreviousGesture.Top + (yMarginRevisit - yMarginButtons));
                    labelRevisiting.Location = new Point(labelSwipe.Left, checkBoxEnablePlayerNavigation.Top - labelRevisiting.Height - 6);
                }
                else
                {
                    // When horizontal, the revisiting box sits in the middle column, one row
                    // spacing below the swipe row.
                    checkBoxEnablePlayerNavigation.Location = new Point(checkboxLeft[1], checkboxPreviousGesture.Top + yMarginButtons);
                    labelRevisiting.Location = new Point(labelSwipe.Left, checkBoxEnablePlayerNavigation.Top + 1);
                }
                // The width is capped so the box never extends past the right edge of the client
                // area.
                checkBoxEnablePlayerNavigation.Size = new Size(
                    Math.Min(desiredRevisitCheckWidth, ClientSize.Width - checkBoxEnablePlayerNavigation.Left),
                    20);
            }
            // BeginInvoke needs a window handle, so before the handle exists the height is left
            // unchanged. The resize is posted to run after this layout pass rather than from
            // inside it. The new height is the bottom of the last visible check box plus 15.
            if (IsHandleCreated)
            {
                BeginInvoke(
                    new MethodInvoker(
                        () => Height = (showRevisitQuestionNavigationOption == false ? checkboxNextGesture : checkBoxEnablePlayerNavigation).Bottom + 15));
            }
        }

        /// <summary>
        /// Returns the measured text width in the check box's font plus a fixed 30 px.
        /// </summary>
        private int GetDesiredWidth(MetroCheckBox checkbox)
        {
            return 30 + TextRenderer.MeasureText(checkbox.Text, checkbox.Font).Width;
        }

        /// <summary>
        /// Releases the designer component container, if one was created, before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the children and applies their localized resources. The check boxes ellipsize
        /// their text and do not wrap it, so a column narrowed by OnLayout truncates the text
        /// instead of growing.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SlideNavigationControlsUserControl));
            checkboxPreviousGesture = new MetroCheckBox();
            checkboxNextGesture = new MetroCheckBox();
            checkBoxSubmit = new MetroCheckBox();
            checkBoxPrevious = new MetroCheckBox();
            checkBoxNext = new MetroCheckBox();
            labelButtons = new MetroLabel();
            labelSwipe = new MetroLabel();
            labelRevisiting = new MetroLabel();
            checkBoxEnablePlayerNavigation = new MetroCheckBox();
            SuspendLayout();
            // 
            // checkboxPreviousGesture
            // 
            checkboxPreviousGesture.AutoEllipsis = true;
            resources.ApplyResources(checkboxPreviousGesture, "checkboxPreviousGesture");
            checkboxPreviousGesture.Name = "checkboxPreviousGesture";
            checkboxPreviousGesture.WordWrap = false;
            // 
            // checkboxNextGesture
            // 
            checkboxNextGesture.AutoEllipsis = true;
            resources.ApplyResources(checkboxNextGesture, "checkboxNextGesture");
            checkboxNextGesture.Name = "checkboxNextGesture";
            checkboxNextGesture.WordWrap = false;
            // 
            // checkBoxSubmit
            // 
            checkBoxSubmit.AutoEllipsis = true;
            resources.ApplyResources(checkBoxSubmit, "checkBoxSubmit");
            checkBoxSubmit.Name = "checkBoxSubmit";
            checkBoxSubmit.WordWrap = false;
            // 
            // checkBoxPrevious
            // 
            checkBoxPrevious.AutoEllipsis = true;
            resources.ApplyResources(checkBoxPrevious, "checkBoxPrevious");
            checkBoxPrevious.Name = "checkBoxPrevious";
            checkBoxPrevious.WordWrap = false;
            // 
            // checkBoxNext
            // 
            checkBoxNext.AutoEllipsis = true;
            resources.ApplyResources(checkBoxNext, "checkBoxNext");
            checkBoxNext.Name = "checkBoxNext";
            checkBoxNext.WordWrap = false;
            // 
            // labelButtons
            // 
            resources.ApplyResources(labelButtons, "labelButtons");
            labelButtons.AutoEllipsis = true;
            labelButtons.Name = "labelButtons";
            // 
            // labelSwipe
            // 
            resources.ApplyResources(labelSwipe, "labelSwipe");
            labelSwipe.Name = "labelSwipe";
            // 
            // labelRevisiting
            // 
            resources.ApplyResources(labelRevisiting, "labelRevisiting");
            labelRevisiting.Name = "labelRevisiting";
            // 
            // checkBoxEnablePlayerNavigation
            // 
            checkBoxEnablePlayerNavigation.AutoEllipsis = true;
            resources.ApplyResources(checkBoxEnablePlayerNavigation, "checkBoxEnablePlayerNavigation");
            checkBoxEnablePlayerNavigation.Name = "checkBoxEnablePlayerNavigation";
            checkBoxEnablePlayerNavigation.WordWrap = false;
            // 
            // SlideNavigationControlsUserControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(checkBoxEnablePlayerNavigation);
            Controls.Add(labelRevisiting);
            Controls.Add(labelButtons);
            Controls.Add(labelSwipe);
            Controls.Add(checkboxPreviousGesture);
            Controls.Add(checkboxNextGesture);
            Controls.Add(checkBoxSubmit);
            Controls.Add(checkBoxPrevious);
            Controls.Add(checkBoxNext);
            Name = "SlideNavigationControlsUserControl";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
