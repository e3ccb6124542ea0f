/*
 * Lists the state names of several shapes, the ones whose guids are in
 * Trigger.Data.StatesObjectsGuids, as source items in one combo control. The picked name is
 * written to the edited property. Shapes are searched only on the current slide, and a guid with
 * no matching shape adds nothing. Save runs a single transaction and sets the property. It does
 * not add states to any shape or recheck condition states.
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
    /// TriggerHyperlink intended for DisplayedOnUserInterface string properties holding a state name.
    /// </summary>
    public sealed class TriggerStateObjectsNameHyperlink : TriggerHyperlink
    {
        public TriggerStateObjectsNameHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {
        }

        /// <summary>
        /// Looks only in CurrentSlide.Shapes. It returns null when there is no current slide or no
        /// shape matches.
        /// </summary>
        private IShape FindShape(Guid shapetofindguid)
        {
            if (ProjectProvider.CurrentSlide == null) {
                return null;
            }

            return ProjectProvider.CurrentSlide.Shapes.Find(shape => shape.Guid == shapetofindguid);
        }

        public override void Edit(ITriggerControl control) {
            control.Clear();

            if (Trigger != null && Trigger.ITrigger != null) {

                // Items for each found shape are appended to the same control, in guid order.
                foreach (var guidshape in Trigger.Data.StatesObjectsGuids) {

                    var shape = FindShape(guidshape);
                    if (shape != null) {

                        // Each shape gets a new builder that starts from the states already in the
                        // control, and each builder is asked for source items.
                        new ShapeStateComboBoxItems
                            (ShapeStateComboBoxItems.CreateExistingStates(control as System.Windows.Forms.ComboBox), shape.GetAllStateNames(), Enumerable.Empty<string>(),
                            metroComboBoxItem => control.Add(new TriggerComboItem(this, metroComboBoxItem)),
                            (headerDescription, metroComboBoxItem) => control.Add(headerDescription, new TriggerComboItem(this, metroComboBoxItem)), shape as ICharacterShape,
                            Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory, new CharacterShapeFactory(), new ComboBoxItemFactory()).CreateSource();

                    }
                }
            }
            control.Show(this);
        }

        public override bool Save(ITriggerControl control) {
            base.Save(control);

            // Returns false with nothing changed when no item is selected.
            if (control.SelectedItem == null) {
                return false;
            }

            var item = control.SelectedItem as TriggerComboItem;
            // Items that are not TriggerComboItem, or are disabled, are ignored. So is the case
            // where the property cannot be resolved.
            if (item != null && item.IsEnabled) {
                var prop = GetPropertyToEdit();
                if (prop != null) {
                    StartTransaction(Properties.Resources.ChangeShapeStateName);
                    try {
                        if (item.Object is IShapeState) {
                            prop.SetValue(DataObject, ((IShapeState)item.Object).Name, null);
                        }
                        else {
                            // A non-IShapeState item's display text is taken as a local name, and
                            // the translated Name is stored.
                            var shapestatename = ShapeStateNameTranslator.CreateFromLocalName(item.Object.ToString());
                            prop.SetValue(DataObject, shapestatename.Name, null); 
                        }
                    }
                    finally {
                        // Closes the transaction even when SetValue throws.
                        EndTransaction(control.Change);
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
