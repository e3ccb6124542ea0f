/*
 * Base type for a clickable label in a trigger description that edits one property of the
 * trigger's data, or of a condition item when one is set. TriggerControlType names the editor
 * control, Edit fills and shows it, and the control calls Save to write the choice back.
 * Subclasses locate the property by name through GetPropertyToEdit. They wrap their writes between
 * StartTransaction and EndTransaction, which share the undoGroup field.
 */
using System;
using System.Drawing;
using System.Reflection;
using Zaldaren.Undo;

namespace Zaldaren.Design.Triggers.UI
{
    public class TriggerHyperlink
    {
        public TriggerHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
        {
            Trigger = trigger;
            PropertyName = propertyname;
            Rectangle = rect;
            Text = text;
            ConditionItem = null;
            Focused = false;
        }
        public bool Focused { get; set; }

        public string Text { get; set; }
        public ITriggerBase Trigger { get; set; }
        /// <summary>
        /// The target of property writes: the condition item when set, otherwise the trigger's
        /// data.
        /// </summary>
        public object DataObject
        {
            get {
                if (ConditionItem == null)
                {
                    return Trigger.Data;
                }
                return ConditionItem;
            }
        }
        public ITriggerConditionItem ConditionItem { get; set; }
        public Rectangle Rectangle { get; set; }
        public string PropertyName { get; set; }

        public override String ToString()
        {
           return Text;
        }

        public virtual Type TriggerControlType
        {
            get { return typeof (TriggerComboBox); }
        }

        /// <summary>
        /// Property metadata comes from the TriggerData and TriggerConditionItem types themselves,
        /// not from the runtime type of DataObject.
        /// </summary>
        static PropertyInfo[] TriggerDataProperties
        {
            get { return  typeof(TriggerData).GetProperties();}
        }

        static PropertyInfo[] TriggerConditionItemProperties
        {
            get { return typeof(TriggerConditionItem).GetProperties(); }
        }

        public virtual void Edit(ITriggerControl control)
        {

        }

        /// <summary>
        /// The base behaviour only hides and repaints the control; overrides call it first or
        /// repeat these steps.
        /// </summary>
        public virtual bool Save(ITriggerControl control)
        {
            control.Visible = false;
            control.Invalidate();
            return true;
        }

        /// <summary>
        /// Picks TriggerData or TriggerConditionItem properties depending on ConditionItem. Returns
        /// the one whose name equals PropertyName exactly, or null when none does.
        /// </summary>
        public PropertyInfo GetPropertyToEdit()
        {
            var props = ConditionItem == null ? TriggerDataProperties : TriggerConditionItemProperties;
            if (props != null)
            {
                Array.Sort(props, (propertyInfo1, propertyInfo2) => propertyInfo1.Name.CompareTo(propertyInfo2.Name));
                foreach (var info in props)
                {
                    if (info.Name == PropertyName)
                    {
                        return info;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Group opened by StartTransaction and consumed by EndTransaction. Calls must pair, since
        /// a second Start before End replaces the reference.
        /// </summary>
        internal IUndoGroup undoGroup;
       
        protected void StartTransaction(string value)
        {
            // Without an undo manager no group is opened, so the writes that follow are not
            // recorded for undo.
            if (Trigger?.UndoManager == null)
            {
                return;
            }
            undoGroup = Trigger.UndoManager.BeginUndoGrouping(value, null);
            // Trigger.Data is registered with the group even when the edit targets a condition
            // item.
            undoGroup.Add(Trigger.Data);
        }
        /// <summary>
        /// Commits the open group when change is true, otherwise rolls it back. The field is
        /// cleared in every case so the next StartTransaction begins fresh.
        /// </summary>
        protected void EndTransaction(bool change)
        {
            if (undoGroup != null)
            {
                if (change)
                {
                    undoGroup.Commit();
                }
                else
                {
                    undoGroup.Rollback();
                }
            }
            undoGroup = null;
        }

        protected virtual void AddCustomListItems(ITriggerControl control)
        {

        }

        /// <summary>
        /// Recreates the link through the runtime type's (trigger, property name, rectangle, text)
        /// constructor, so a subclass without that constructor must override this. ConditionItem
        /// and Focused are not carried over.
        /// </summary>
        public virtual TriggerHyperlink Clone()
        {
            return (TriggerHyperlink)Activator.CreateInstance(GetType(), new object[] { Trigger, PropertyName, Rectangle, Text });
        }
    }
}
