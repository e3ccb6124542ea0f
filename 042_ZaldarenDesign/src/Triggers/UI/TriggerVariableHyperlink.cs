/*
 * Lets the user pick a variable for a trigger, or for a trigger condition, and stores the
 * variable's Guid in the edited property. Edit sorts the trigger's variables by name and keeps
 * those the current operator accepts. It groups them with TriggerVariableItemGrouper, adding
 * header items under their names and variables as plain items. Save turns the selected item's
 * object into an IVariable and writes its Guid inside a transaction whose text depends on
 * ConditionItem.
 */
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Characters;
using Zaldaren.Timeline.Interfaces.Model; using Zaldaren.Enums; using Zaldaren.Windows.Forms; using Zaldaren.Windows.Forms.Metro; using Zaldaren.Collections; using Zaldaren.Configuration;
using ICollectionItem = Zaldaren.Collections.ICollectionItem;

namespace Zaldaren.Design.Triggers.UI
{
    /// <summary>
    /// TriggerHyperlink intended for DisplayedOnUserInterface guid properties holding a variable guid value.
    /// </summary>
    public sealed class TriggerVariableHyperlink : TriggerHyperlink
    {

        public TriggerVariableHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {
            // Null here marks a plain trigger variable, which selects the trigger-variable
            // transaction text in Save.
            ConditionItem = null;
        }

        public TriggerVariableHyperlink(ITriggerBase trigger, ITriggerConditionItem item, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {
            ConditionItem = item;
        }

        /// <summary>
        /// Ordinal comparison goes by character code, so "Zeta" sorts before "alpha".
        /// </summary>
        private int CompareVarsByName(IVariable x, IVariable y)
        {
            return string.CompareOrdinal(x.Name, y.Name);
        }

        public override void Edit(ITriggerControl control) {
            control.Clear();

            // Sorts Trigger.Variables in place, so the list keeps this order after Edit returns.
            Trigger.Variables.Sort(CompareVarsByName);
            // Drops BuildIn variables, drops all variables when the operator is conditional, and
            // keeps only data types the operator accepts. Only the non-BuildIn group can reach the
            // grouper, so at most one header appears.
            foreach (var item in TriggerVariableItemGrouper.CreateGroupedVariableItems(
                        Trigger.Variables.Where(variable => variable.VariableType != VariableType.BuildIn && !OperatorDataValues.IsConditional(Trigger.Data.VariableOperator) && OperatorDataValues.ContainsVarDataType(new[] { variable.VariableDataType }, Trigger.Data.VariableOperator)),
                        variable => new TriggerComboItem(this, variable, variable.Name),
                        headerText => new TriggerComboItem(this, null, headerText, true))) {
                // Header items go through the overload that takes a header text.
                if (item.IsGroup) {
                    control.Add(item.Name, item);
                } else {
                    control.Add(item);
                }
            }
            control.Show(this);
        }

        public override bool Save(ITriggerControl control) {
            base.Save(control);

            if (control.SelectedItem == null) {
                return false;
            }

            var item = control.SelectedItem as TriggerComboItem;
            if (item != null) {
                var prop = GetPropertyToEdit();
                if (prop != null) {
                    StartTransaction(ConditionItem == null ? Properties.Resources.ChangeTriggerVariable : Properties.Resources.ChangeTriggerConditionVariable);
                    try {
                        // The stored object is taken as the IVariable whose Guid becomes the
                        // property value.
                        var variable = (IVariable)item.Object;
                        prop.SetValue(DataObject, variable.Guid, null);
                    }
                    finally {
                        EndTransaction(control.Change);
                    }
                    return true;
                }
            }
            return false;
        }

        public override TriggerHyperlink Clone() {
            // Rebuilds the same type through the five-argument constructor, so ConditionItem is
            // preserved.
            return (TriggerHyperlink)Activator.CreateInstance(GetType(), new object[] { Trigger, ConditionItem, PropertyName, Rectangle, Text });
        }
    }
}
