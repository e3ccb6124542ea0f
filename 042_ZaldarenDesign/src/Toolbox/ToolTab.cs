/*
 * Base panel for a tab in the formatting dialogs. It holds the appearance list pushed by the host
 * through SetAppearances, along with a Metro description label. It also gives derived tabs helpers
 * to switch between sibling panels and to reach the current project's undo manager. Activate and
 * SetAppearances are virtual hooks that derived tabs override.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using Zaldaren.Windows.Forms;
using Zaldaren.Configuration;

namespace Zaldaren.Design.Toolbox
{
    public class ToolTab : BaseTab
    {
        /// <summary>
        /// Labels registered through UnderlineLabel; the shown code only adds to it.
        /// </summary>
        List<Label> labellist = new List<Label>();

        public ToolTab()
        {
            InitializeComponent();

            // The description label is registered only at run time, not inside the designer.
            if (!IDE.DesignMode)
            {
                this.UnderlineLabel(labelDescription);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolTab));
            this.labelDescription = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // ToolTab
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelDescription);
            this.Name = "ToolTab";
            this.BackColor = System.Drawing.Color.White;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Adds the label to the list of tracked labels.
        /// </summary>
        protected void UnderlineLabel(Label label)
        {
            labellist.Add(label);
        }

        /// <summary>
        /// Works like a radio switch among panels: the given control becomes visible, enabled and
        /// topmost. Every other child of the same parent is hidden and disabled. The control must
        /// have a parent.
        /// </summary>
        protected static void ShowControl(Control control)
        {
            control.Visible = true;
            control.Enabled = true;
            control.BringToFront();
            foreach (Control panel in control.Parent.Controls)
            {
                if (panel != control)
                {
                    panel.Hide();
                    panel.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Sets the appearance
        /// </summary>
        public virtual void SetAppearances(IReadOnlyList<IAppearance> appearances)
        {
            // Stores the list for derived tabs to read; overrides should call the base so the
            // field stays current.
            this.appearances = appearances;
        }

        /// <summary>
        /// Activates this tab
        /// </summary>
        public virtual void Activate()
        {
           
        }

        /// <summary>
        /// Null when there is no current project file, so callers must check before use.
        /// </summary>
        protected static Zaldaren.Undo.IUndoManager UndoManager => ProjectFile.Current?.UndoManager;

        protected Zaldaren.Windows.Forms.Metro.MetroLabel labelDescription = null;

        protected IReadOnlyList<IAppearance> appearances;

        private readonly System.ComponentModel.IContainer components = null;
    }
}
