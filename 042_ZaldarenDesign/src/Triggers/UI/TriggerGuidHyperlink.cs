/*
 * Gives a trigger hyperlink a drop-down of target objects, and writes the chosen target's GUID
 * into a property of the trigger data. Edit fills the control with an unassigned entry, any custom
 * entries and the branch list, then shows it. Save reads the chosen entry and resolves its GUID,
 * first adding a new shape for a create-new entry. It writes the GUID by reflection inside one
 * undo group, together with an ActionSubType update. Subclasses supply their own entries by
 * overriding LoadBranchList and AddCustomListItems. The action-change path of Save and
 * UpdateActionSubType both set the inherited PropertyName to ActionSubType, so later lookups on
 * the same link resolve that property instead of the GUID one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI
{
    public class TriggerGuidHyperlink : TriggerHyperlink
    {

        public TriggerGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text) : base(trigger, propertyname, rect,text)
        {
        }

        /// <summary>
        /// Hook for subclasses to append target entries. Here it adds nothing, so Edit on this
        /// class lists only the unassigned and custom entries. Edit always passes false for
        /// justparents.
        /// </summary>
        protected virtual void LoadBranchList(IBranchList branchList, ITriggerControl control, bool justparents)
        {
           
        }

        public override void Edit(ITriggerControl control)
        {
            control.Clear();
            // The unassigned entry carries Guid.Empty and comes first, ahead of custom entries and
            // the branch list, unless an override of LoadBranchList clears the control.
            control.Add(new TriggerComboItem(this, Guid.Empty, Properties.Resources.Unassigned, false, true));
            AddCustomListItems(control);
            LoadBranchList(Trigger.BranchList, control, false);
            control.Show(this);
        }
        /// <summary>
        /// Looks up a public property by exact, case-sensitive name on the runtime type of obj and
        /// unboxes its value as a Guid. Returns Guid.Empty when no property has that name. obj must
        /// not be null, and a property value that is not a boxed Guid makes the unboxing throw.
        /// </summary>
        protected Guid GetObjectProperty(object obj, string propertyname)
        {
            var props = obj.GetType().GetProperties();
            Array.Sort(props, (propertyInfo1, propertyInfo2) => string.Compare(propertyInfo1.Name, propertyInfo2.Name, StringComparison.Ordinal));
            foreach (var info in props)
            {
                if (info.Name == propertyname)
                {
                    return (Guid)info.GetValue(obj, null);
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Sets ActionSubType on the data object after a GUID has been written. A create-new entry
        /// passes on its own subtype. Existing media subtypes are kept when the action is play,
        /// pause or stop media. Every other case becomes Specific. Does nothing if the data type
        /// has no ActionSubType property.
        /// </summary>
        protected virtual void UpdateActionSubType(TriggerComboItem item)
        {
            PropertyName = "ActionSubType";
            var propertyToEdit = GetPropertyToEdit();
            if (propertyToEdit == null)
            {
                return;
            }
            var addItem = item as TriggerComboNewItem;
            if (addItem != null)
            {
                propertyToEdit.SetValue(DataObject, addItem.ActionSubType, null);
                return;
            }
            var data = DataObject as ITriggerData;
            if (data != null)
            {
                // Example: data with subtype MediaSound and action pauseMedia returns here
                // unchanged. The same subtype with any other action falls through and is
                // overwritten with Specific.
                if ((data.ActionSubType == ActionSubType.MediaSound || data.ActionSubType == ActionSubType.MediaVideo))
                {
                    if (data.Action == Triggers.Action.playMedia || data.Action == Triggers.Action.pauseMedia || data.Action == Triggers.Action.stopMedia)
                    {
                        return;
                    }
                }
            }
            propertyToEdit.SetValue(DataObject, ActionSubType.Specific, null);
        }

        /// <summary>
        /// Returns true when the selection was handled, including a create-new entry that produced
        /// no shapes. Returns false when nothing is selected, the entry has no object, the first
        /// new shape is null, or the target property is missing.
        /// </summary>
        public override bool Save(ITriggerControl control)
        {
            // The base call hides and invalidates the control before any value is examined, so the
            // editor closes even when Save returns false.
            base.Save(control);
            if (control.SelectedItem == null)
            {
                return false;
            }
            var item = control.SelectedItem;
            if (item != null)
            {
                var propertyInfo = GetPropertyToEdit();
                if (propertyInfo != null)
                {
                    Guid guid;
                    // An action-change entry writes only ActionSubType. If the data type lacks
                    // that property, control falls through to the GUID path below with
                    // PropertyName already switched to ActionSubType.
                    if (item is TriggerComboActionChangeItem)
                    {
                        var subType = ((TriggerComboActionChangeItem)item).ActionSubType;
                        PropertyName = "ActionSubType";
                        propertyInfo = GetPropertyToEdit();
                        if(propertyInfo!=null)
                        {
                            StartTransaction(string.Format(Properties.Resources.ChangeTriggerX, Trigger.ActionDescription()));
                            try
                            {
                                propertyInfo.SetValue(DataObject, subType, null);
                            }
                            finally
                            {
                                // The group is committed only if the control reports a change;
                                // otherwise it is rolled back.
                                EndTransaction(control.Change);
                            }
                            return true;
                        }
                    }
                    // Existing entries need an object to read a Guid from. Create-new entries are
                    // exempt because their object is made below.
                    if (!(item is TriggerComboNewItem) && item.Object == null)
                    {
                        return false;
                    }
                    if (item is TriggerComboNewItem)
                    {
                        // Add runs the entry's shape-add command, and only the first returned
                        // shape supplies the GUID. A null or empty result counts as handled
                        // without writing anything, while a null first shape fails the save.
                        var shapes = (item as TriggerComboNewItem).Add();

                        if (shapes != null && shapes.Count > 0)
                        { 
                            if (shapes[0] != null)
                            {
                                guid = shapes[0].Guid;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // An entry object without a Guid property yields Guid.Empty.
                        guid = GetObjectProperty(item.Object, "Guid");
                    }
                    // The GUID and the matching ActionSubType are written inside the same undo
                    // group.
                    StartTransaction(string.Format(Properties.Resources.ChangeTriggerX, Trigger.ActionDescription()));
                    try
                    {
                        if (propertyInfo != null)
                        {
                            propertyInfo.SetValue(DataObject, (object)guid, null); 
                        }
                        UpdateActionSubType(item);
                    }
                    finally
                    {
                        EndTransaction(control.Change);
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
