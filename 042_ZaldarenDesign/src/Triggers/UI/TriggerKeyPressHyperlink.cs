/*
 * Edits the trigger's key-press binding through a hotkey capture control instead of a drop-down.
 * Edit seeds the control with the current Keys value. Save writes the captured Keys back to
 * OnKeyPressData inside an undo group, which is kept only if the value differs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Triggers.UI
{
    public sealed class TriggerKeyPressHyperlink : TriggerHyperlink
    {
        public TriggerKeyPressHyperlink(ITriggerBase trigger, Rectangle rect, string text) : base(trigger, "OnKeyPressData", rect, text)
        {
        }

        public override Type TriggerControlType
        {
            get { return typeof(TriggerOnKeyPressTextBox); }
        }

        public override void Edit(ITriggerControl control)
        {
            control.Clear();
            control.Add(new TriggerComboItem(this, Trigger.Data.OnKeyPressData, Trigger.Data.OnKeyPressData.ToString()));
            control.Show(this);
        }

        public override bool Save(ITriggerControl control)
        {
            base.Save(control);
            if (control.SelectedItem == null)
            {
                return false;
            }
            var item = control.SelectedItem;
            if (item == null)
            {
                return false;
            }
            bool change = true;
            StartTransaction(Properties.Resources.ChangeTriggerOnKeyPress);
            try
            {
                // The comparison runs before the assignment, so a capture equal to the stored key
                // makes EndTransaction roll the group back.
                change = item.TriggerHyperlink.Trigger.Data.OnKeyPressData != (Keys)item.Object;
                item.TriggerHyperlink.Trigger.Data.OnKeyPressData = (Keys)item.Object;
            }
            finally
            {
                EndTransaction(change);
            }  
            return true;
        }

        /// <summary>
        /// Overridden because this constructor takes no property name, so the base Clone's
        /// Activator call would find no matching constructor.
        /// </summary>
        public override TriggerHyperlink Clone()
        {
            return new TriggerKeyPressHyperlink(Trigger, Rectangle, Text) { PropertyName = PropertyName };
        }
    }
}
