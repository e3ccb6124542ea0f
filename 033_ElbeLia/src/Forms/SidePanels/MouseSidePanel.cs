/*
 * Shows three settings of a mouse cursor shape as check boxes and writes each change back to the
 * shape. SetMouse loads the shape's values into the boxes. Each CheckedChanged handler copies its
 * box into the shape and calls MakeDirty(true). The straight-path box shows PathCurved inverted,
 * while the other two boxes show their properties directly. While no shape is set, the boxes are
 * unchecked and the handlers change nothing.
 */
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Windows.Forms;

namespace ElbeLia.Forms.SidePanels
{
    public sealed class MouseSidePanel : BaseSidePanel
    {
        public MouseSidePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The shape being edited. It is null while SetMouse updates the boxes and while no shape
        /// is set, and in both cases the handlers skip their writes.
        /// </summary>
        private IMouseCursorShape mouse;

        public void SetMouse(IMouseCursorShape mouse)
        {
            // The field is cleared before the boxes and set after them, so the CheckedChanged
            // handlers see no shape and write nothing back while the boxes are updated.
            this.mouse = null;

            // A null argument unchecks all three boxes, and the field stays null afterwards.
            if (mouse == null)
            {
                this.checkBoxDoublieMouseSize.Checked = false;
                this.checkBoxStraightPointerPath.Checked = false;
                this.checkBoxReduceSpeed.Checked = false;
            }
            else
            {
                this.checkBoxDoublieMouseSize.Checked = mouse.DrawDoubleSized;
                // Inverted mapping: a curved path leaves the box unchecked.
                this.checkBoxStraightPointerPath.Checked = !mouse.PathCurved;
                this.checkBoxReduceSpeed.Checked = mouse.CursorAccelerated;
            }

            this.mouse = mouse;
        }


        /// <summary>
        /// InitializeComponent attaches this handler to checkBoxDoublieMouseSize, so it drives
        /// DrawDoubleSized.
        /// </summary>
        private void checkBoxAnimateCursor_CheckedChanged(object sender, EventArgs e)
        {
            if (this.mouse != null)
            {
                this.mouse.DrawDoubleSized = this.checkBoxDoublieMouseSize.Checked;
                this.mouse.MakeDirty(true);
            }
        }

        private void checkBoxStraightPointerPath_CheckedChanged(object sender, EventArgs e)
        {
            if (this.mouse != null)
            {
                // Same inversion as in SetMouse: checked means PathCurved is false.
                this.mouse.PathCurved = !this.checkBoxStraightPointerPath.Checked;
                this.mouse.MakeDirty(true);
            }
        }

        private void checkBoxReduceSpeed_CheckedChanged(object sender, EventArgs e)
        {
            if (this.mouse != null)
            {
                // Copied without inversion, so a checked box sets CursorAccelerated to true.
                this.mouse.CursorAccelerated = this.checkBoxReduceSpeed.Checked;
                this.mouse.MakeDirty(true);
            }
        }

        #region Designer
        private System.ComponentModel.IContainer components;
        private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxDoublieMouseSize;
        private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxStraightPointerPath;
        private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxReduceSpeed;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelEx1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The CheckedChanged handlers are attached here, so every later Checked assignment,
        /// including those in SetMouse, raises them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MouseSidePanel));
            this.checkBoxDoublieMouseSize = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxStraightPointerPath = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxReduceSpeed = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.labelEx1 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.SuspendLayout();
            // 
            // checkBoxDoublieMouseSize
            // 
            resources.ApplyResources(this.checkBoxDoublieMouseSize, "checkBoxDoublieMouseSize");
            this.checkBoxDoublieMouseSize.Name = "checkBoxDoublieMouseSize";
            this.checkBoxDoublieMouseSize.WordWrap = false;
            this.checkBoxDoublieMouseSize.CheckedChanged += new System.EventHandler(this.checkBoxAnimateCursor_CheckedChanged);
            // 
            // checkBoxStraightPointerPath
            // 
            resources.ApplyResources(this.checkBoxStraightPointerPath, "checkBoxStraightPointerPath");
            this.checkBoxStraightPointerPath.Name = "checkBoxStraightPointerPath";
            this.checkBoxStraightPointerPath.WordWrap = false;
            this.checkBoxStraightPointerPath.CheckedChanged += new System.EventHandler(this.checkBoxStraightPointerPath_CheckedChanged);
            // 
            // checkBoxReduceSpeed
            // 
            resources.ApplyResources(this.checkBoxReduceSpeed, "checkBoxReduceSpeed");
            this.checkBoxReduceSpeed.Name = "checkBoxReduceSpeed";
            this.checkBoxReduceSpeed.WordWrap = false;
            this.checkBoxReduceSpeed.CheckedChanged += new System.EventHandler(this.checkBoxReduceSpeed_CheckedChanged);
            // 
            // labelEx1
            // 
            resources.ApplyResources(this.labelEx1, "labelEx1");
            this.labelEx1.Name = "labelEx1";
            // 
            // MouseSidePanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelEx1);
            this.Controls.Add(this.checkBoxReduceSpeed);
            this.Controls.Add(this.checkBoxStraightPointerPath);
            this.Controls.Add(this.checkBoxDoublieMouseSize);
            this.Name = "MouseSidePanel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
