/*
 * Edits a trigger string property as free text. Edit puts the current Text in a simple-style edit
 * control as its only item. Save writes the selected item's value back only when its text differs,
 * inside a transaction whose label comes from UndoText, and then updates Text.
 */
using System;
using System.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Collections;

namespace Zaldaren.Design.Triggers.UI
{
    /// <summary>
    /// TriggerHyperlink intended for String properties edited as free text.
    /// </summary>
    public class TriggerTextHyperlink : TriggerHyperlink
    {
        public TriggerTextHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {
        }

        public TriggerTextHyperlink(ITriggerBase trigger, ITriggerConditionItem item, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {
            ConditionItem = item;
        }

        /// <summary>
        /// Tells the host to use a TriggerEdit control for this hyperlink.
        /// </summary>
        public override Type TriggerControlType {
            get { return typeof(TriggerEdit); }
        }

        public override void Edit(ITriggerControl control) {
            control.Clear();
            control.SetSimpleStyle(true);
            // The current text serves as both the item's object and its display text.
            control.Add(new TriggerComboItem(this, Text, Text));

            control.Show(this);
        }

        public override bool Save(ITriggerControl control) {
            // Hides and repaints the control before checking the selection, so it is hidden even
            // when Save returns false.
            control.Visible = false;
            control.Invalidate();

            if (control.SelectedItem == null) {
                return false;
            }

            var item = control.SelectedItem as TriggerComboItem;
            // Unchanged text returns false without starting a transaction.
            if (item != null && Text != item.Text) {
                var prop = GetPropertyToEdit();
                if (prop != null) {
                    StartTransaction(UndoText);
                    try {
                        prop.SetValue(DataObject, item.Object, null);
                    }
                    finally {
                        EndTransaction(control.Change);
                    }
                    // Text is updated only after SetValue succeeds; an exception skips this line.
                    Text = item.Text;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Subclasses override this to change the text passed to StartTransaction.
        /// </summary>
        protected virtual string UndoText {
            get { return Properties.Resources.ChangeTriggerTextValue; }
        }

        public override TriggerHyperlink Clone() {
            return (TriggerHyperlink)Activator.CreateInstance(GetType(), new object[] { Trigger, ConditionItem, PropertyName, Rectangle, Text });
        }
    }
}
