/*
 * Ribbon combo box command that shows and sets the update action shared by a group of controls.
 * Subclasses supply the controls, the undo transaction name and the description lookup for each
 * action. The combo box is built lazily. It shows a value only when all controls agree on one
 * action. Picking a value writes it to every control in one undo group, and only when at least one
 * control differs. OnUpdate resynchronises the combo box after selection or project changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using ElbeLia.Properties;
using ElbeLia.Ribbon.Widgets;
using Zaldaren.Windows.Forms.Commands;

namespace ElbeLia.Commands
{
    public abstract class RibbonDraggableControlUpdateActionCommand : BaseCommand, IRibbonWidgetCommand
    {
        private DraggableControlUpdateActionComboBox combobox;

        internal RibbonDraggableControlUpdateActionCommand()
        {
            Image = null;
            // The command refreshes on shape selection and current project changes.
            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentProjectChanged;
            Enabled = false;
            Visible = true;
        }

        public override string Text => Properties.Resources.UpdateColon;
        public override string ToolTipTitle => string.Empty;

        /// <summary>
        /// Label for the undo group that wraps a change of update action.
        /// </summary>
        protected abstract string TransactionName { get; }

        /// <summary>
        /// A null sequence disables the command in OnUpdate.
        /// </summary>
        protected abstract IEnumerable<IUpdateActionControl> UpdateActionControls { get; }

        protected abstract Func<DraggableControlUpdateAction, string> UpdateActionDescriptionLookup { get; }

        /// <summary>
        /// Nothing happens on execute; changes are applied from the combo box's selection event in
        /// CreateComboBox.
        /// </summary>
        protected override void OnExecute(params object[] values) {}

        protected override void OnUpdate()
        {
            // Needs an open project and a non-null control sequence.
            Enabled = HasProject && UpdateActionControls is object;
            if (combobox is object)
            {
                // BeginUpdate is paired with EndUpdate in the finally block, so the early return
                // below still ends the update.
                combobox.BeginUpdate();
                try
                {
                    if (!Enabled)
                    {
                        // A disabled command shows an empty selection instead of a stale value.
                        combobox.SelectedItem = null;
                        return;
                    }

                    combobox.UpdateSelection();
                }
                finally
                {
                    combobox.EndUpdate();
                }
            }
        }

        public DraggableControlUpdateActionComboBox ComboBox => combobox ?? (combobox = this.CreateComboBox());

        private DraggableControlUpdateActionComboBox CreateComboBox()
        {
            // The selection getter returns the common action when exactly one distinct action
            // exists, and null otherwise. For example, actions A, A, B give two distinct values
            // and null; an empty sequence gives zero distinct values and also null.
            var comboBox = new DraggableControlUpdateActionComboBox(() => UpdateActionControls.Select(control => control.UpdateAction).Distinct().Count() == 1
                                                                              ? UpdateActionControls.First().UpdateAction
                                                                              : default(DraggableControlUpdateAction?),
                                                                    UpdateActionDescriptionLookup){Command = this};
            comboBox.ControlUpdateActionSelected += (s, e) => {

                // Reselecting the value every control already has records no undo step.
                if (UpdateActionControls.Any(control => control.UpdateAction != e.UpdateAction))
                {
                    using (var group = UndoManager.BeginUndoGrouping(TransactionName))
                    {
                        foreach (var control in UpdateActionControls)
                        {
                            // Each control joins the undo group before its action changes, so one
                            // undo restores the previous values.
                            group.Add(control);
                            control.UpdateAction = e.UpdateAction;
                        }
                    }
                }
            };

            return comboBox;
        }

        public WidgetBase Widget => ComboBox;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && combobox is object)
            {
                combobox.Dispose();
                combobox = null;
            }
        }
    }
}
