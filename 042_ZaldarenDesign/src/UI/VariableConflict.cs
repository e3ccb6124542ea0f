using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI
{
    using Resources = Zaldaren.Resources.Properties.Resources;

    /// <summary>
    /// Walks through each copied variable whose name already exists and records whether to merge,
    /// skip or rename it, then applies those choices.
    /// </summary>
    public sealed class VariableConflict : MetroForm
    {
        public VariableConflict()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        void CheckControls()
        {
            label1.Text = Resources.VariableConflict;
            buttonCopyAndReplace.Description = Resources.VariableConflictCopy;
            buttonSkip.Visible = false;
        }

        void UpdateControls()
        {
            var v = Variable;
            var newname = GetUniqueVariableName(variables, v);
            buttonCopyAndKeep.Description = string.Format(Design.Properties.Resources.VarConflictRenameX, newname);
            buttonCopyAndReplace.VariableName = v.Name;
            buttonCopyAndReplace.VariableType = VariableDataTypeInfo.GetDescription(v.VariableDataType);
            buttonCopyAndReplace.VariableValue = v.Value;
            // Remaining counts the current conflict too, so with 4 conflicts and 1 decided the box
            // reads "the next 2".
            var remaining = conflicts.Count - actions.Count;
            checkBoxConflicts.Visible = (remaining > 1);
            if (remaining > 2)
            {
                // Used as a format string for the count.
                checkBoxConflicts.Text = string.Format(checkBoxConflicts.Text, remaining - 1);
            }
            else
            {
                checkBoxConflicts.Text = Design.Properties.Resources.DoThisForTheNextConflict;
            }
        }

        /// <summary>
        /// Returns the name unchanged if free; otherwise inserts a number before the first dot, so
        /// "score.total" becomes "score1.total", then "score2.total" and so on until unused.
        /// </summary>
        public static string GetUniqueVariableName(IVariables variables, IVariable v)
        {
            if (variables.GetVariableByName(v.Name) == null)
            {
                return v.Name;
            }

            // GetUniqueVariableName
            string rootname = v.Name;
            string suffix = string.Empty;
            int suffixStart = rootname.IndexOf('.', StringComparison.Ordinal);
            // A leading dot (index 0) is not treated as a suffix start.
            if (suffixStart > 0)
            {
                suffix = rootname.Substring(suffixStart);
                rootname = rootname.Remove(suffixStart);
            }
            int s = 1;
            string newname = string.Format("{0}{1}{2}", rootname, s, suffix);
            while (variables.GetVariableByName(newname) != null)
            {
                s++;
                newname = string.Format("{0}{1}{2}", rootname, s, suffix);
            }
            return newname;
        }

        public IVariable Variable
        {
            get { return variable; }
            set
            {
                if (variable != value)
                {
                    variable = value;
                    UpdateControls();
                }
            }
        }

        private enum VariableAction
        {
            None,
            CopyAndReplace,
            DontCopy,
            CopyAndKeep
        }

        readonly Dictionary<IVariable, VariableAction> actions = new Dictionary<IVariable, VariableAction>();

        /// <summary>
        /// Records the action for the current variable and moves to the next conflict; with the box
        /// ticked, every remaining conflict gets the same action and the dialog closes.
        /// </summary>
        void Next(VariableAction action)
        {
            if (this.Variable != null)
            {
                actions[Variable] = action;
                if (checkBoxConflicts.Checked)
                {
                    // Do the same action for all
                    while (cenum.MoveNext())
                    {
                        var v = cenum.Current.Value;
                        actions[v] = action;
                    }
                    DialogResult = DialogResult.OK;
                    return;
                }
            }

            // Also called with None to load the first conflict before showing the dialog.
            if (cenum.MoveNext())
            {
                oldvariable = cenum.Current.Key;
                Variable = cenum.Current.Value;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Merged variables need nothing here; skipped ones are taken out of conflicts, and renamed
        /// ones get a unique name and are added to the project.
        /// </summary>
        void ApplyChanges()
        {
            // Copy only the conflicts that weren't dealt with interactively (if necessary). Based on the action provided
            // during the interactive session.
            foreach (var action in actions)
            {
                IVariable newvariable = action.Key;
                VariableAction vaction = action.Value;
                if (vaction != VariableAction.CopyAndReplace)
                {
                    if (vaction == VariableAction.DontCopy)
                    {
                        // One way to get the old variable is to get it from the conflict key
                        IVariable conflictsourcevariable = GetOldVariable(newvariable.Name);
                        conflicts.Remove(conflictsourcevariable); // don't copy it!
                    }
                    else
                    {
                        // Either based on an interactive session or a single action, the copy should be made using the original condition (to maintain conversions)
                        IVariable newConflictVariable = (IVariable)GetOldVariable(newvariable.Name).DeepClone();
                        string oldname = newConflictVariable.Name;
                        newConflictVariable.Name = GetUniqueVariableName(variables, newConflictVariable);
                        variables.Add(newConflictVariable);
                        conflicts.Remove(newConflictVariable);// don't use this one
                        // Maps the renamed copy to its former name.
                        rename.Add(newConflictVariable, oldname);
                    }
                }
            }
        }

        /// <summary>
        /// Matches names ignoring case and returns the first match, or null when none is found.
        /// </summary>
        IVariable GetOldVariable(string name)
        {
            foreach (var ovar in oldvariables)
            {
                if (string.Compare(ovar.Value, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return ovar.Key;
                }
            }
            return null;
        }

        IVariables variables;
        Dictionary<IVariable, string> oldvariables;
        Dictionary<IVariable, IVariable> conflicts;
        Dictionary<IVariable, string> rename;
        Dictionary<IVariable, IVariable>.Enumerator cenum;
        IVariable oldvariable;
        IVariable variable;

        public static bool Show(IVariables variables,
            Dictionary<IVariable /*newvar*/, string /*oldname*/> oldVariables,
            Dictionary<IVariable /*oldvar*/, IVariable /*newvar*/> conflicts,
            Dictionary<IVariable /*var name*/, string /*old name*/> rename)
        {
            using (var f = new VariableConflict())
            {
                f.variables = variables;
                f.oldvariables = oldVariables;
                f.conflicts = conflicts;
                f.rename = rename;
                f.cenum = conflicts.GetEnumerator();
                f.CheckControls();
                // Without variable editing no prompt is shown, and every conflict is copied under
                // a new name.
                if (variables.Project.Supports(ProjectFeature.VariableEditing))
                {
                    f.Next(VariableAction.None);
                    var mainForm = Commands.Command.MainForm;
                    var ok = false;
                    System.Action call = () =>
                    {
                        ok = (f.ShowDialog(mainForm) == DialogResult.OK);
                    };
                    if (mainForm.InvokeRequired)
                    {
                        // Invoke (not BeginInvoke) blocks here until the modal dialog has closed,
                        // so ok holds the result when it is read.
                        mainForm.Invoke(call);
                    }
                    else
                    {
                        call();
                    }
                    if (ok)
                    {
                        f.ApplyChanges();
                        return true;
                    }
                    return false;
                }

                f.Next(VariableAction.CopyAndKeep);
                f.ApplyChanges();
                return true;
            }
        }

        readonly IContainer components = null;

        MetroButton buttonCancel;
        MetroButton buttonSkip;
        MetroCheckBox checkBoxConflicts;
        MetroLabel label1;
        MetroLabel label2;
        SpecialButton buttonCopyAndReplace;
        SpecialButton buttonCopyAndKeep;

        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VariableConflict));
            this.buttonCancel = new MetroButton();
            this.buttonSkip = new MetroButton();
            this.checkBoxConflicts = new MetroCheckBox();
            this.label1 = new MetroLabel();
            this.label2 = new MetroLabel();
            this.buttonCopyAndKeep = new SpecialButton();
            this.buttonCopyAndReplace = new SpecialButton();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonSkip
            // 
            resources.ApplyResources(this.buttonSkip, "buttonSkip");
            this.buttonSkip.Name = "buttonSkip";
            this.buttonSkip.Click += new System.EventHandler(this.buttonSkip_Click);
            // 
            // checkBoxConflicts
            // 
            resources.ApplyResources(this.checkBoxConflicts, "checkBoxConflicts");
            this.checkBoxConflicts.Name = "checkBoxConflicts";
            this.checkBoxConflicts.WordWrap = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonCopyAndKeep
            // 
            resources.ApplyResources(this.buttonCopyAndKeep, "buttonCopyAndKeep");
            this.buttonCopyAndKeep.Description = "The variable you are copying will be renamed \"{0}\"";
            this.buttonCopyAndKeep.Name = "buttonCopyAndKeep";
            this.buttonCopyAndKeep.Source = "";
            this.buttonCopyAndKeep.Tooltip = "Copy and Rename\r\n";
            this.buttonCopyAndKeep.VariableName = "";
            this.buttonCopyAndKeep.VariableType = "";
            this.buttonCopyAndKeep.VariableValue = "";
            this.buttonCopyAndKeep.Click += new System.EventHandler(this.buttonCopyAndKeep_Click);
            // 
            // buttonCopyAndReplace
            // 
            resources.ApplyResources(this.buttonCopyAndReplace, "buttonCopyAndReplace");
            this.buttonCopyAndReplace.Description = "Use the variable that is already defined in the project:";
            this.buttonCopyAndReplace.Name = "buttonCopyAndReplace";
            this.buttonCopyAndReplace.Source = "";
            this.buttonCopyAndReplace.Tooltip = "Merge\r\n";
            this.buttonCopyAndReplace.VariableName = "";
            this.buttonCopyAndReplace.VariableType = "";
            this.buttonCopyAndReplace.VariableValue = "";
            this.buttonCopyAndReplace.Click += new System.EventHandler(this.buttonCopyAndReplace_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCopyAndKeep);
            this.Controls.Add(this.buttonCopyAndReplace);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxConflicts);
            this.Controls.Add(this.buttonSkip);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "VariableConflict";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            e.Graphics.Clear(MetroTheme.ColorTable.WindowColor);
            Rectangle r2 = new Rectangle(0, ClientRectangle.Bottom - 42, ClientRectangle.Width, 42);
            MetroRenderer.DrawMetroBottomPanel(e.Graphics, r2, false);
        }


        void buttonCopyAndReplace_Click(object sender, EventArgs e)
        {
            Next(VariableAction.CopyAndReplace);
        }

        void buttonCopyAndKeep_Click(object sender, EventArgs e)
        {
            Next(VariableAction.CopyAndKeep);
        }

        void buttonSkip_Click(object sender, EventArgs e)
        {
            Next(VariableAction.DontCopy);
        }
    }
}
