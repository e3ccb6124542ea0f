/*
 * Line counterpart of the fill tab, offering no line, solid line and gradient line, with the same
 * updating flag guarding the three CheckedChanged handlers. SetAppearances checks and enables the
 * buttons from the appearances' common LineType. A user's choice writes LineType to every
 * appearance in an undo group named by the LineStyle resource, then passes the appearances to
 * LineStyleTab.
 */
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;

namespace Zaldaren.Design.Toolbox.Tools
{
    public sealed class LineColorTab : ToolTab
    {
        #region UI Components (Controls)
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonGradientLine;
        private Zaldaren.Windows.Forms.BufferedPanel panelContainer;
        private Zaldaren.Windows.Forms.BufferedPanel panelNone;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonSolidLine;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonNoLine;
        private GradientBase gradientBase; 
        private Zaldaren.Windows.Forms.BufferedPanel panelSolid;
        private SolidBase solidBase;
        private System.ComponentModel.IContainer components;// Required designer variable.
        #endregion
        /// <summary>
        /// Set by SetAppearances so the handlers only show editors while the selection is loaded,
        /// instead of writing LineType and opening an undo group.
        /// </summary>
        bool updating;

        public LineColorTab()
        {
            // The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();
            // Runs after InitializeComponent, so it replaces the FillEffects name the designer
            // gave solidBase.
            this.solidBase.TransactionName = Zaldaren.Design.Properties.Resources.LineStyle;
            // The rotate option of the shared gradient editor is hidden on this tab.
            this.gradientBase.checkBoxRotate.Visible = false;
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineColorTab));
            radioButtonGradientLine = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            panelContainer = new Zaldaren.Windows.Forms.BufferedPanel();
            gradientBase = new GradientBase();
            panelSolid = new Zaldaren.Windows.Forms.BufferedPanel();
            solidBase = new SolidBase();
            panelNone = new Zaldaren.Windows.Forms.BufferedPanel();
            radioButtonSolidLine = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            radioButtonNoLine = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            panelContainer.SuspendLayout();
            panelSolid.SuspendLayout();
            SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(labelDescription, "labelDescription");
            labelDescription.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
            // 
            // radioButtonGradientLine
            // 
            resources.ApplyResources(radioButtonGradientLine, "radioButtonGradientLine");
            radioButtonGradientLine.Name = "radioButtonGradientLine";
            radioButtonGradientLine.TabStop = true;
            radioButtonGradientLine.CheckedChanged += radioButtonGradientLine_CheckedChanged;
            // 
            // panelContainer
            // 
            resources.ApplyResources(panelContainer, "panelContainer");
            panelContainer.AllowHitTest = true;
            panelContainer.Controls.Add(gradientBase);
            panelContainer.Controls.Add(panelSolid);
            panelContainer.Controls.Add(panelNone);
            panelContainer.Name = "panelContainer";
            // 
            // gradientBase
            // 
            resources.ApplyResources(gradientBase, "gradientBase");
            gradientBase.AllowHitTest = true;
            gradientBase.BackColor = System.Drawing.Color.Transparent;
            gradientBase.ForeColor = System.Drawing.Color.Black;
            gradientBase.Name = "gradientBase";
            // 
            // panelSolid
            // 
            resources.ApplyResources(panelSolid, "panelSolid");
            panelSolid.AllowHitTest = true;
            panelSolid.Controls.Add(solidBase);
            panelSolid.Name = "panelSolid";
            // 
            // solidBase
            // 
            resources.ApplyResources(solidBase, "solidBase");
            solidBase.AllowHitTest = true;
            solidBase.BackColor = System.Drawing.Color.Transparent;
            solidBase.ForeColor = System.Drawing.Color.Black;
            solidBase.Name = "solidBase";
            solidBase.TransactionName = Zaldaren.Design.Properties.Resources.FillEffects;
            // 
            // panelNone
            // 
            resources.ApplyResources(panelNone, "panelNone");
            panelNone.AllowHitTest = true;
            panelNone.Name = "panelNone";
            // 
            // radioButtonSolidLine
            // 
            resources.ApplyResources(radioButtonSolidLine, "radioButtonSolidLine");
            radioButtonSolidLine.Name = "radioButtonSolidLine";
            radioButtonSolidLine.TabStop = true;
            radioButtonSolidLine.CheckedChanged += radioButtonSolidLine_CheckedChanged;
            // 
            // radioButtonNoLine
            // 
            resources.ApplyResources(radioButtonNoLine, "radioButtonNoLine");
            radioButtonNoLine.Name = "radioButtonNoLine";
            radioButtonNoLine.TabStop = true;
            radioButtonNoLine.CheckedChanged += radioButtonNoLine_CheckedChanged;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(radioButtonNoLine);
            Controls.Add(radioButtonSolidLine);
            Controls.Add(panelContainer);
            Controls.Add(radioButtonGradientLine);
            Name = "LineColorTab";
            Controls.SetChildIndex(labelDescription, 0);
            Controls.SetChildIndex(radioButtonGradientLine, 0);
            Controls.SetChildIndex(panelContainer, 0);
            Controls.SetChildIndex(radioButtonSolidLine, 0);
            Controls.SetChildIndex(radioButtonNoLine, 0);
            panelContainer.ResumeLayout(false);
            panelSolid.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        public LineStyleTab LineStyleTab { get; set; }

        /// <summary>
        /// Called from the LineType setter after each write, so LineStyleTab shows the updated
        /// appearances.
        /// </summary>
        private void UpdateLineStyleTab()
        {
            this.LineStyleTab.SetAppearances(this.appearances);
        }

        /// <summary>
        /// Unlike the fill tab, all three buttons share one enabled flag, and there is no check for
        /// line shapes. The flag needs a non-empty selection whose Outline support is not
        /// BoolState.False. For example, a null list gives enabled false and LineType Default, so
        /// the buttons are disabled and unchecked and the panel is hidden.
        /// </summary>
        public override void SetAppearances(System.Collections.Generic.IReadOnlyList<IAppearance> appearances)
        {
            base.SetAppearances(appearances);
            var enabled = appearances != null && appearances.Count > 0 && Zaldaren.Design.UI.Ribbon.FormatterContext.SupportsEffect(appearances, VisualEffect.Outline) != BoolState.False;
            // Read before updating is set. Default checks no radio button and hides the editor
            // panels.
            var value = this.LineType;
            // Guards the Checked assignments below so the handlers do not write back. The finally
            // block clears it even if an editor throws.
            updating = true;
            try
            {
                this.radioButtonNoLine.Checked = value == LineType.None;
                this.radioButtonSolidLine.Checked = value == LineType.Solid;
                this.radioButtonGradientLine.Checked = value == LineType.Gradient;
                this.radioButtonNoLine.Enabled = this.radioButtonSolidLine.Enabled = this.radioButtonGradientLine.Enabled = enabled;
                this.panelContainer.Visible = value != LineType.Default;
                this.solidBase.SetAppearances(EffectType.Line, appearances);
                this.gradientBase.SetAppearances(EffectType.Line, appearances);
            }
            finally
            {
                updating = false;
            }
        }

        

        LineType LineType
        {
            get
            {
                var appearances = this.appearances;
                if (appearances == null)
                {
                    return LineType.Default;
                }

                // Same rule as the fill tab: only leading Default values are skipped, and a null list
                // gives Default.
                return appearances
                    .Select(appearance => appearance.LineType)
                    .SkipWhile(value => value == LineType.Default)
                    .GetConsistentValue(LineType.Default);
            }
            // Adds each appearance to the undo group before changing it. The group name is fixed,
            // because this tab has no TransactionName property. With a null list nothing is
            // written, but visibility and LineStyleTab are still refreshed.
            set
            {
                if (this.appearances != null)
                {
                    using (var group = UndoManager.BeginUndoGrouping(Properties.Resources.LineStyle))
                    {
                        foreach (var appearance in this.appearances)
                        {
                            group.Add(appearance);
                            appearance.LineType = value;
                        }
                    }
                }

                // The getter is read again after the write. With no appearances it returns Default
                // and the panel is hidden.
                this.panelContainer.Visible = this.LineType != LineType.Default;
                this.UpdateLineStyleTab();
            }
        }

        /// <summary>
        /// Each handler acts only for the button that became checked. It writes LineType only
        /// outside SetAppearances, and it shows its editor either way.
        /// </summary>
        void radioButtonNoLine_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radioButtonNoLine.Checked)
            {
                if (!updating)
                {
                    this.LineType = LineType.None;
                }
                ShowControl(this.panelNone);
            }
        }

        void radioButtonSolidLine_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radioButtonSolidLine.Checked)
            {
                if (!updating)
                {
                    this.LineType = LineType.Solid;
                }
                ShowControl(this.panelSolid);
            }
        }

        void radioButtonGradientLine_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radioButtonGradientLine.Checked)
            {
                if (!updating)
                {
                    this.LineType = LineType.Gradient;
                    // Refreshes the gradient editor with the line appearances after the new line
                    // type is written.
                    this.gradientBase.SetAppearances(EffectType.Line, this.appearances);
                }
                ShowControl(this.gradientBase);
            }
        }
    }
}
