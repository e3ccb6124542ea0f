/*
 * Lets the user pick a shape state name for a trigger property in a combo control, then writes the
 * choice back between StartTransaction and EndTransaction. ConditionItem decides which shape is
 * used. Without a condition item, Edit uses the shape named by Trigger.Data.SetShapeStateGuid and
 * lists target states. With one, it uses the condition's ShapeGuid and lists source states. If no
 * shape is found, but the trigger has a FrameStateGuid and the slide has a navigation button,
 * player-control states are listed instead. Save turns the selected item into a state name, sets
 * the property and then calls Trigger.CheckConditionShapeStates.
 */
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Characters;
using Zaldaren.Timeline.Interfaces.Model; using Zaldaren.Enums; using Zaldaren.Windows.Forms; using Zaldaren.Windows.Forms.Metro; using Zaldaren.Configuration; using Zaldaren.Collections;
using ICollectionItem = Zaldaren.Collections.ICollectionItem;

namespace Zaldaren.Design.Triggers.UI
{
    /// <summary>
    /// TriggerHyperlink intended for DisplayedOnUserInterface string properties holding a state name.
    /// </summary>
    public sealed class TriggerStateNameHyperlink : TriggerHyperlink
    {
        /// <summary>
        /// True when a condition item is attached. Edit then builds source items, and Save does not
        /// add the chosen state to a shape.
        /// </summary>
        private bool IsTriggerSource {
            get { return ConditionItem != null; }
        }
 
        public TriggerStateNameHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {
        }

        public TriggerStateNameHyperlink(ITriggerBase trigger, ITriggerConditionItem citem, string propertyname, Rectangle rect, string text) 
            : base(trigger, propertyname, rect, text) {
            ConditionItem = citem;
        }

        /// <summary>
        /// Searches CurrentSlideBase first, then CurrentSlide, then each sub-slide of a top-level
        /// slide, and returns the first shape whose Guid matches, or null.
        /// </summary>
        private IShape FindShape(Guid shapetofindguid) {
            if (ProjectProvider.CurrentSlide == null) {
                return null;
            }
            // Because of the ?? operator, CurrentSlide is searched only when CurrentSlideBase has
            // no match.
            var shape = ProjectProvider.CurrentSlideBase.Shapes.Find(candidate => candidate.Guid == shapetofindguid) ?? ProjectProvider.CurrentSlide.Shapes.Find(candidate => candidate.Guid == shapetofindguid);
            if (shape != null) {
                return shape;
            }

            // Sub-slides are walked only when the base is a top-level ISlide; a sub-slide base
            // skips this step and the method returns null.
            if (!(ProjectProvider.CurrentSlideBase is ISubSlide)) {
                var slide = ProjectProvider.CurrentSlideBase as ISlide;
                if (slide != null) {
                    foreach (var subSlide in slide.SubSlides) {
                        shape = subSlide.Shapes.Find(candidate => candidate.Guid == shapetofindguid);
                        if (shape != null) {
                            return shape;
                        }
                    }
                }
            }
            return null;
        }

        public override void Edit(ITriggerControl control) {
            // Clearing first keeps items from an earlier edit out of the list.
            control.Clear();

            if (Trigger != null && Trigger.ITrigger != null) {

                // With no condition item, the shape whose state the trigger sets is searched;
                // otherwise the condition's own shape is searched.
                var sourceorTargetShape = FindShape(ConditionItem == null ? Trigger.Data.SetShapeStateGuid : ConditionItem.ShapeGuid);
                if (sourceorTargetShape != null) {
                    var shapeStateItems = new ShapeStateComboBoxItems(
                        ShapeStateComboBoxItems.CreateExistingStates(control as System.Windows.Forms.ComboBox), sourceorTargetShape.GetAllStateNames(), Enumerable.Empty<string>(),
                        metroComboBoxItem => control.Add(new TriggerComboItem(this, metroComboBoxItem)),
                        (headerDescription, metroComboBoxItem) => control.Add(headerDescription, new TriggerComboItem(this, metroComboBoxItem)), sourceorTargetShape as ICharacterShape,
                        Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory, new CharacterShapeFactory(), new ComboBoxItemFactory());
                    // The same item builder serves both roles, and only this call differs.
                    if (IsTriggerSource) {
                        shapeStateItems.CreateSource();
                    } else {
                        shapeStateItems.CreateTarget();
                    }

                } else if (Trigger.Data.FrameStateGuid != Guid.Empty && ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlide.HasAtLeastOneNavigationButton()) {
                    // This runs only when no shape was found. Each player-control state's key and
                    // value become one item.
                    foreach (var controlstate in TriggerPlayerControls.StatesForPlayerControls) {
                        control.Add(new TriggerComboItem(this, controlstate.Key, controlstate.Value));
                    }
                }
            }
            // Show runs even when Trigger or ITrigger is null, in which case the control opens
            // empty.
            control.Show(this);
        }

        public override bool Save(ITriggerControl control) {
            // The base step runs before the selection is checked, so it happens even when Save
            // returns false.
            base.Save(control);

            if (control.SelectedItem == null) {
                return false;
            }

            var item = control.SelectedItem as TriggerComboItem;
            // A disabled item, or one that is not a TriggerComboItem, gives false with no
            // transaction started.
            if (item != null && item.IsEnabled) {
                var prop = GetPropertyToEdit();
                if (prop != null) {
                    // The text passed to the transaction depends on whether a condition item is
                    // being edited.
                    StartTransaction(ConditionItem == null ? Properties.Resources.ChangeShapeStateName : Properties.Resources.ChangeTriggerConditionStateName);
                    try {
                        // An IShapeState gives its Name directly. Any other object's string form
                        // is treated as a local name and passed through ShapeStateNameTranslator.
                        if (item.Object is IShapeState) {
                            prop.SetValue(DataObject, ((IShapeState)item.Object).Name, null);
                        }
                        else {
                            var shapestatename = ShapeStateNameTranslator.CreateFromLocalName(item.Object.ToString());
                            // For a target state, the shape is asked to add the state if needed
                            // before the property refers to it.
                            if (!IsTriggerSource) {
                                var shape = FindShape(Trigger.Data.SetShapeStateGuid);
                                if (shape != null) {
                                    shape.AddStateIfNeeded(shapestatename.Name);
                                }
                            }
                            prop.SetValue(DataObject, shapestatename.Name, null);
                        }
                        // Runs after either branch and inside the transaction, so it sees the new
                        // name.
                        Trigger.CheckConditionShapeStates();
                    }
                    finally {
                        // The finally block closes the transaction even if SetValue throws. The
                        // exception then propagates and true is not returned.
                        EndTransaction(control.Change);
                    }
                    return true;
                }
            }
            return false;
        }

        public override TriggerHyperlink Clone() {
            // Rebuilds the runtime type through its five-argument constructor, so ConditionItem is
            // carried into the copy.
            return (TriggerHyperlink)Activator.CreateInstance(GetType(), new object[] { Trigger, ConditionItem, PropertyName, Rectangle, Text });
        }
    }
}
