/*
 * Adds a next-slide entry to the slide selector for light-box triggers and has its own Save.
 * Choosing that entry sets only ActionSubType, to JumpToNext. Choosing a slide writes its Guid to
 * LightBoxSlideGuid and sets ActionSubType to Specific, both in one undo group. Every other entry
 * is treated as an existing object whose Guid property is read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Triggers.UI
{
    public sealed class TriggerLightBoxSlideGuidHyperlink : TriggerSlideGuidHyperlink
    {
        public TriggerLightBoxSlideGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text) : base(trigger, propertyname, rect, text)
        {
        }

        protected override void AddCustomListItems(ITriggerControl control)
        {
            control.Add(new TriggerComboActionChangeItem(this, Resources.Properties.Resources.NextSlide, ActionSubType.JumpToNext) );
        }

        public override bool Save(ITriggerControl control)
        {
            // These lines repeat the base hide-and-repaint steps instead of calling base.Save, so
            // the editor closes before the selection is checked.
            control.Visible = false;
            control.Invalidate();
            if (control.SelectedItem == null)
            {
                return false;
            }
            var item = control.SelectedItem;
            if (item != null)
            {
                 // The target property is fixed here whatever name the link was built with. The
                 // branches below may then switch it to ActionSubType.
                 PropertyName = "LightBoxSlideGuid";
                if (item is TriggerComboActionChangeItem)
                {
                    var subType = ((TriggerComboActionChangeItem)item).ActionSubType;
                    PropertyName = "ActionSubType";
                    var propertyInfo = GetPropertyToEdit();
                    if (propertyInfo != null)
                    {
                        StartTransaction(string.Format(Properties.Resources.ChangeTriggerX, Trigger.ActionDescription()));
                        try
                        {
                            propertyInfo.SetValue(DataObject, subType, null);
                        }
                        finally
                        {
                            EndTransaction(control.Change);
                        }
                        return true;
                    }
                }
                else
                {
                    var propertyInfo = GetPropertyToEdit();
                    Guid guid = Guid.Empty;
                    if (propertyInfo != null)
                    {
                        // item.Object must not be null, since the reflective lookup calls GetType
                        // on it. An object without a Guid property yields Guid.Empty.
                        guid = GetObjectProperty(item.Object, "Guid");
                        StartTransaction(string.Format(Properties.Resources.ChangeTriggerX, Trigger.ActionDescription()));
                        try
                        {
                            propertyInfo.SetValue(DataObject, (object)guid, null);
                            PropertyName = "ActionSubType";
                            propertyInfo = GetPropertyToEdit();

                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(DataObject, ActionSubType.Specific, null);
                            }
                        }
                        finally
                        {
                            EndTransaction(control.Change);
                        }
                        return true;
                    }
                }
               
            }
            // Reached when nothing is selected or the data type lacks the property being written.
            return false;
        }
    }
}
