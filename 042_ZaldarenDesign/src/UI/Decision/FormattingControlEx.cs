/*
 * Extends FormattingControl with hyperlink, left-to-right and right-to-left buttons. It lays them
 * out in a row after the inherited bold, italic and underline buttons, then trims the control's
 * height to that row. OneLineLayout and HideFontSelector move the buttons when set to true, and
 * HideFontSelector only shifts them left if OneLineLayout is already true.
 * UpdateRightToLeftButtons keeps the direction buttons' visibility and checked state in step with
 * the project and the current paragraph. It runs from the constructor, both direction clicks, and
 * UpdateControls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Resources;
using Zaldaren.Drawing;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Wpf.View.AttachedProperties;

namespace Zaldaren.Design.UI.Decision
{
    /// <summary>
    /// Summary description for FormattingControlEx.
    /// </summary>
    public sealed class FormattingControlEx : FormattingControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container components;
        private FormattingToolButton buttonHyperlink;
        /// <summary>
        /// Backing field for OneLineLayout. It records only the last value set and does not reflect
        /// the current button positions.
        /// </summary>
        private bool onelinelayout;
        private FormattingToolButton buttonLtr;
        private FormattingToolButton buttonRtl;
        private bool hidefontselector;

        public FormattingControlEx()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Each added button is placed on buttonBold's row, starting at the Right edge of the
            // button before it.
            buttonFontColor.Top = buttonBold.Top;
            buttonFontColor.Left = buttonItalic.Right+3;

            buttonUnderline.Top = buttonBold.Top;
            buttonUnderline.Left = buttonItalic.Right;
            buttonUnderline.Image = StockResources.GetSharedImage(StockImages.Underline);
            buttonItalic.Group = ToolButtonGroup.Middle;

            buttonHyperlink.Top = buttonUnderline.Top;
            buttonHyperlink.Left = buttonUnderline.Right;
            buttonHyperlink.Image = StockResources.GetSharedImage(StockImages.Hyperlink);
            buttonHyperlink.Group = ToolButtonGroup.None;

            buttonLtr.Image = StockResources.GetSharedImage(StockImages.RtlLeftToRight);
            buttonLtr.Tooltip = Properties.Resources.RibbonParagraphLeftToRightCommandToolTipTitle;
            buttonLtr.Top = buttonHyperlink.Top;
            buttonLtr.Left = buttonHyperlink.Right;
            buttonLtr.Click += buttonLtr_Click;

            buttonRtl.Image = StockResources.GetSharedImage(StockImages.RtlRightToLeft);
            buttonRtl.Tooltip = Properties.Resources.RibbonParagraphRightToLeftCommandToolTipTitle;
            buttonRtl.Top = buttonLtr.Top;
            buttonRtl.Left = buttonLtr.Right;
            buttonRtl.Click += buttonRtl_Click;

            // Sets the initial visibility of the direction buttons before any text control is
            // attached.
            UpdateRightToLeftButtons();

            // Shrinks the designer height of 74 down to the bottom of the bold button's row.
            this.Height = this.buttonBold.Bottom;
        }

        /// <summary>
        /// Applies the direction to the selection's paragraph, then refreshes both buttons so
        /// exactly one appears checked.
        /// </summary>
        private void buttonRtl_Click(object sender, EventArgs e)
        {
            TextControl.Document.Selection.Paragraph.RightToLeft = true;
            UpdateRightToLeftButtons();
        }

        private void buttonLtr_Click(object sender, EventArgs e)
        {
            TextControl.Document.Selection.Paragraph.RightToLeft = false;
            UpdateRightToLeftButtons();
        }


        /// <summary>
        /// Re-syncs the direction buttons each time the base class refreshes its controls.
        /// </summary>
        protected override void UpdateControls()
        {
            base.UpdateControls();
            UpdateRightToLeftButtons();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool OneLineLayout
        {
            get
            {
                return this.onelinelayout;
            }
            // Setting true moves bold, italic, underline, font color and hyperlink onto
            // buttonIncreaseFontSize's row, right of the font name box. The direction buttons are
            // not moved. Setting false stores the flag and leaves the positions unchanged.
            set
            {
                this.onelinelayout = value;

                if (value)
                {
                    buttonBold.Top = buttonIncreaseFontSize.Top;
                    buttonItalic.Top = buttonIncreaseFontSize.Top;
                    buttonUnderline.Top = buttonIncreaseFontSize.Top;
                    buttonFontColor.Top = buttonIncreaseFontSize.Top;
                    buttonHyperlink.Top = buttonIncreaseFontSize.Top;

                    buttonBold.Left = comboBoxFontName.Right+3;
                    buttonItalic.Left = buttonBold.Right;
                    buttonUnderline.Left = buttonItalic.Right;
                    buttonFontColor.Left = buttonItalic.Right + 3;
                    buttonHyperlink.Left = buttonUnderline.Right + 3;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool HideFontSelector
        {
            get
            {
                return this.hidefontselector;
            }
            // Setting true hides the font name box and moves every formatting button up to its
            // row. Set OneLineLayout first if the buttons should also start at the left edge.
            set
            {
                this.hidefontselector = value;

                if (value)
                {
                    comboBoxFontName.Visible = false;
                    buttonBold.Top = comboBoxFontName.Top;
                    buttonItalic.Top = comboBoxFontName.Top;
                    buttonUnderline.Top = comboBoxFontName.Top;
                    buttonFontColor.Top = comboBoxFontName.Top;
                    buttonHyperlink.Top = comboBoxFontName.Top;
                    buttonLtr.Top = comboBoxFontName.Top;
                    buttonRtl.Top = comboBoxFontName.Top;

                    if (OneLineLayout)
                    {
                        buttonBold.Left = 0;
                        buttonItalic.Left = buttonBold.Right;
                        buttonUnderline.Left = buttonItalic.Right;
                        buttonFontColor.Left = buttonItalic.Right + 3;
                        buttonHyperlink.Left = buttonUnderline.Right + 3;
                    }
                }
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool AllowHyperlinks
        {
            // This reads the WinForms Visible property, which is false while any parent is hidden,
            // so it can return false even after being set to true.
            get
            {
                return buttonHyperlink.Visible;
            }
            set
            {
                buttonHyperlink.Visible = value;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so only the base class's Dispose does
            // any work here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonHyperlink = new Zaldaren.Design.UI.Decision.FormattingToolButton();
            this.buttonLtr = new Zaldaren.Design.UI.Decision.FormattingToolButton();
            this.buttonRtl = new Zaldaren.Design.UI.Decision.FormattingToolButton();
            this.SuspendLayout();
            // 
            // buttonPainter
            // 
            this.buttonPainter.AccessibleName = "buttonPainter";
            this.buttonPainter.Visible = false;
            // 
            // comboBoxFontName
            // 
            this.comboBoxFontName.AccessibleName = "comboBoxFontName";
            this.comboBoxFontName.Location = new System.Drawing.Point(0, 2);
            this.comboBoxFontName.Size = new System.Drawing.Size(230, 22);
            // 
            // comboBoxFontSize
            // 
            this.comboBoxFontSize.AccessibleName = "comboBoxFontSize";
            this.comboBoxFontSize.Location = new System.Drawing.Point(232, 2);
            this.comboBoxFontSize.Visible = false;
            // 
            // buttonBold
            // 
            this.buttonBold.AccessibleName = "buttonBold";
            // 
            // buttonItalic
            // 
            this.buttonItalic.AccessibleName = "buttonItalic";
            // 
            // buttonUnderline
            // 
            this.buttonUnderline.AccessibleName = "buttonUnderline";
            this.buttonUnderline.Group = Zaldaren.Drawing.ToolButtonGroup.None;
            this.buttonUnderline.Image = null;
            this.buttonUnderline.Location = new System.Drawing.Point(126, 28);
            this.buttonUnderline.TabIndex = 16;
            // 
            // buttonLeftJustify
            // 
            this.buttonLeftJustify.AccessibleName = "buttonLeftJustify";
            this.buttonLeftJustify.Visible = false;
            // 
            // buttonCenterJustify
            // 
            this.buttonCenterJustify.AccessibleName = "buttonCenterJustify";
            this.buttonCenterJustify.Visible = false;
            // 
            // buttonRightJustify
            // 
            this.buttonRightJustify.AccessibleName = "buttonRightJustify";
            this.buttonRightJustify.Visible = false;
            // 
            // buttonIncreaseFontSize
            // 
            this.buttonIncreaseFontSize.AccessibleName = "buttonIncreaseFontSize";
            this.buttonIncreaseFontSize.Location = new System.Drawing.Point(289, 2);
            this.buttonIncreaseFontSize.Visible = false;
            // 
            // buttonDecreaseFontSize
            // 
            this.buttonDecreaseFontSize.AccessibleName = "buttonDecreaseFontSize";
            this.buttonDecreaseFontSize.Location = new System.Drawing.Point(311, 2);
            this.buttonDecreaseFontSize.Visible = false;
            // 
            // buttonFontColor
            // 
            this.buttonFontColor.AccessibleName = "buttonFontColor";
            this.buttonFontColor.Location = new System.Drawing.Point(336, 2);
            this.buttonFontColor.Visible = false;
            // 
            // buttonHyperlink
            // 
            this.buttonHyperlink.DropDownType = Zaldaren.Drawing.ToolButtonDropDownType.None;
            this.buttonHyperlink.Group = Zaldaren.Drawing.ToolButtonGroup.None;
            this.buttonHyperlink.Location = new System.Drawing.Point(246, 28);
            this.buttonHyperlink.Name = "buttonHyperlink";
            this.buttonHyperlink.Size = new System.Drawing.Size(22, 22);
            this.buttonHyperlink.TabIndex = 17;
            this.buttonHyperlink.Visible = false;
            this.buttonHyperlink.Click += new System.EventHandler(this.buttonHyperlink_Click);
            // 
            // buttonLtr
            // 
            this.buttonLtr.DropDownType = Zaldaren.Drawing.ToolButtonDropDownType.None;
            this.buttonLtr.Group = Zaldaren.Drawing.ToolButtonGroup.None;
            this.buttonLtr.Location = new System.Drawing.Point(289, 30);
            this.buttonLtr.Name = "buttonLtr";
            this.buttonLtr.Size = new System.Drawing.Size(22, 22);
            this.buttonLtr.TabIndex = 18;
            this.buttonLtr.Visible = false;
            // 
            // buttonRtl
            // 
            this.buttonRtl.DropDownType = Zaldaren.Drawing.ToolButtonDropDownType.None;
            this.buttonRtl.Group = Zaldaren.Drawing.ToolButtonGroup.None;
            this.buttonRtl.Location = new System.Drawing.Point(311, 30);
            this.buttonRtl.Name = "buttonRtl";
            this.buttonRtl.Size = new System.Drawing.Size(22, 22);
            this.buttonRtl.TabIndex = 19;
            this.buttonRtl.Visible = false;
            // 
            // FormattingControlEx
            // 
            this.Controls.Add(this.buttonRtl);
            this.Controls.Add(this.buttonLtr);
            this.Controls.Add(this.buttonHyperlink);
            this.Name = "FormattingControlEx";
            this.Size = new System.Drawing.Size(395, 74);
            this.Controls.SetChildIndex(this.buttonUnderline, 0);
            this.Controls.SetChildIndex(this.comboBoxFontName, 0);
            this.Controls.SetChildIndex(this.comboBoxFontSize, 0);
            this.Controls.SetChildIndex(this.buttonBold, 0);
            this.Controls.SetChildIndex(this.buttonItalic, 0);
            this.Controls.SetChildIndex(this.buttonLeftJustify, 0);
            this.Controls.SetChildIndex(this.buttonCenterJustify, 0);
            this.Controls.SetChildIndex(this.buttonRightJustify, 0);
            this.Controls.SetChildIndex(this.buttonIncreaseFontSize, 0);
            this.Controls.SetChildIndex(this.buttonDecreaseFontSize, 0);
            this.Controls.SetChildIndex(this.buttonFontColor, 0);
            this.Controls.SetChildIndex(this.buttonPainter, 0);
            this.Controls.SetChildIndex(this.buttonHyperlink, 0);
            this.Controls.SetChildIndex(this.buttonLtr, 0);
            this.Controls.SetChildIndex(this.buttonRtl, 0);
            this.ResumeLayout(false);

        }
        #endregion

        private void UpdateRightToLeftButtons()
        {
            // When called off the UI thread, the update is queued asynchronously on buttonRtl's
            // thread and this call returns at once.
            if (buttonRtl.InvokeRequired)
            {
                buttonRtl.BeginInvoke(new Action(UpdateRightToLeftButtons));
                return;
            }

            // Because && binds tighter than ||, the buttons show if right-to-left support is
            // installed, or if the project is multi-language and contains both right-to-left and
            // left-to-right languages.
            var IsRightToLeftVisible = (CommonUtils.IsRightToLeftInstalled || ProjectProvider.Current?.IsMultiLanguageProject == true && ProjectProvider.Current?.Languages.ContainsRtlAndLtrLanguages() == true);
            buttonRtl.Visible = IsRightToLeftVisible;
            buttonLtr.Visible = IsRightToLeftVisible;

            // Stops after setting visibility when there is no text control or it is not
            // initialized, because the checked state needs its selection.
            if (TextControl?.IsInitialized != true)
                return;

            // A null RightToLeft becomes false, so the left-to-right button is checked.
            buttonRtl.Checked = TextControl.Document.Selection.Paragraph.RightToLeft.GetValueOrDefault();
            buttonLtr.Checked = !TextControl.Document.Selection.Paragraph.RightToLeft.GetValueOrDefault();
        }
        
        public event EventHandler HyperlinkClicked;

        /// <summary>
        /// With no subscribers the click does nothing, not even returning focus to the editor.
        /// </summary>
        private void buttonHyperlink_Click(object sender, EventArgs e)
        {
            if (HyperlinkClicked != null)
            {
                HyperlinkClicked(this, EventArgs.Empty);

                FocusEditor();
            }
        }

        /// <summary>
        /// Moves focus to the text control's own control after the base handling, if one is
        /// attached.
        /// </summary>
        protected override void OnFocusEditor()
        {
            base.OnFocusEditor();

            if (TextControl != null)
            {
                TextControl.Control.Focus();
            }
        }
    }
}
