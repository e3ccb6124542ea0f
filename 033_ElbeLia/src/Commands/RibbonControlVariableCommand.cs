using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Ribbon.Widgets;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.Triggers;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using Zaldaren.Undo;

namespace ElbeLia.Commands
{
    /// <summary>
    /// Ribbon combo box that binds a slider or dial to a numeric variable; every change goes
    /// through undo.
    /// </summary>
    public abstract class RibbonControlVariableCommand : Zaldaren.Design.Commands.BaseCommand, IRibbonWidgetCommand
    {
        ControlVariableComboBox combobox;

        protected abstract string TransactionName { get; }
        protected abstract IVariableControl Control { get; }
        protected abstract bool IsSingleControlInstanceSelected { get; }        
        protected abstract IControlVariable CurrentControlVariable { get; }

        #region Constructor

        internal RibbonControlVariableCommand()
        {
            Image = null;

            Events = ProjectEvent.CurrentProjectChanged |
                        ProjectEvent.CurrentProjectChanged |
                        ProjectEvent.CurrentProjectChanged |
                        ProjectEvent.ShapeSelectionChanged |
                        ProjectEvent.CurrentSceneChanged |
                        ProjectEvent.TimeManagerChanged |
                        ProjectEvent.CurrentSlideChanged |
                        ProjectEvent.HistoryChanged;

            Enabled = false;
            Visible = true;
        }

        #endregion

        #region Methods

        public override string Text => Resources.VariableColon;
        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            // Enabled only when exactly one control instance is selected in an open project.
            Enabled = HasProject && IsSingleControlInstanceSelected;

            if (combobox != null)
            {
                // The update is bracketed by Begin and End so setting Value does not cause
                // selection events; finally ends it even on the early return.
                combobox.BeginUpdate();
                try
                {
                    if (!Enabled)
                    {
                        combobox.Value = string.Empty;
                        return;
                    }

                    var variable = CurrentControlVariable;

                    combobox.Value = (variable == null) ? string.Empty : variable.Name;
                }
                finally
                {
                    combobox.EndUpdate();
                }
            }
        }

        #endregion

        #region IRibbonWidgetCommand Members

        public ControlVariableComboBox ComboBox
        {
            get
            {
                // The combo box is created lazily on first access and reused after that.
                return combobox ?? (combobox = CreateComboBox());
            }
        }

        private ControlVariableComboBox CreateComboBox()
        {
            var combobox = new ControlVariableComboBox(() => { return exFormatterContext.SliderVariable; }) { Command = this };

            // event for when the selection actually changes
            combobox.ControlVariableSelected += (s, e) =>
            {
                // Picking an existing variable is one undo step; the control is added before the
                // change so it can be restored.
                using (var ug = UndoManager.BeginUndoGrouping(TransactionName, null))
                {
                    ug.Add(Control);
                    Control.Variable = e.Variable as IControlVariable;
                }
            };

            combobox.TextBox.Validated += (s, e) =>
            {
                var textbox = s as System.Windows.Forms.TextBox;
                var control = Control;

                if (control != null)
                {
                    // Blank text is ignored; the combo box is still resynced at the end.
                    var value = textbox.Text.Trim();

                    if (string.IsNullOrWhiteSpace(value) == false)
                    {
                        if (control.Variable.Name != value)
                        {
                            var variable = Project.Variables.GetVariableByName(value);

                            // If the name is unused, the current variable is renamed or a new one
                            // is created.
                            if (variable == null)
                            {
                                var current = control.Variable;

                                using (var ug = UndoManager.BeginUndoGrouping(TransactionName, combobox.UpdateSelection))
                                {
                                    ug.Add(control);

                                    // The current variable is renamed in place only when the
                                    // control allows it or this is its only use; otherwise other
                                    // users keep the old name.
                                    if (control.CanRenameVariable || Project.Variables.UseListForVariable(current).Count == 1)
                                    {
                                        ug.Add(current);
                                        current.UpdateName(value);
                                    }
                                    else
                                    {
                                        // The variable list is enlisted so the Add can be undone;
                                        // the new variable copies the default value of the old
                                        // one.
                                        ug.Add(ProjectProvider.Current.Variables);
                                        var defaultValue = current.DefaultValue;
                                        var newVariable = new Zaldaren.Design.Triggers.Variable(value, Zaldaren.Enums.VariableDataType.Number, defaultValue, Guid.Empty, Zaldaren.Enums.VariableType.User);
                                        ProjectProvider.Current.Variables.Add(newVariable);
                                        control.Variable = newVariable;
                                    }
                                }
                            }
                            else
                            {
                                // An existing name may be taken only if it is a Number Application
                                // variable; otherwise a warning is shown and the binding does not
                                // change.
                                if (variable.VariableDataType != Zaldaren.Enums.VariableDataType.Number ||
                                    variable.VariableType != Zaldaren.Enums.VariableType.User)
                                {
                                    // already has variable with that name
                                    MessageBoxEx.ShowWarning(Resources.AlreadyNonNumericVariableWithName);
                                }
                                else
                                {
                                    using (var ug = UndoManager.BeginUndoGrouping(TransactionName, combobox.UpdateSelection))
                                    {
                                        ug.Add(control);
                                        control.Variable = variable as IControlVariable;
                                    }
                                }
                            }
                        }
                    }

                    // Resyncs the combo box with the control's variable after any path, including
                    // rejected input.
                    combobox.UpdateSelection();
                }

            };

            return combobox;
        }

        public Zaldaren.Ribbon.Items.WidgetBase Widget
        {
            get { return ComboBox; }
        }
        #endregion

        #region IDisposable Implementation

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The widget is disposed only on explicit disposal and the field is cleared, so a
            // later access would create a new one.
            if (disposing && combobox != null)
            {
                combobox.Dispose();
                combobox = null;
            }
        }
        #endregion
    }
}
