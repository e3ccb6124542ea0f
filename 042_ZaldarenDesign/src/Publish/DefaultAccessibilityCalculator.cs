/*
 * Fills in default accessibility data for a stage object: it first maps the object's type to an
 * accessibility role, then picks a default action from the object's events. Both steps leave
 * values that are already set untouched, so a second call to AssignAccessibility changes nothing
 * further. The public SetDefaultAction overload can also be used on its own for any object that
 * has events.
 */
using System;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Accessibility;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Assigns default accessibility types and actions
    /// </summary>
    public static class DefaultAccessibilityCalculator
    {
        public static void AssignAccessibility(bwStageObject stageObject)
        {
            SetAccessibilityType(stageObject);
            SetDefaultAction(stageObject);
        }

        private static void SetDefaultAction(bwStageObject stageObject)
        {
            // Objects that do not implement the default-action interface are skipped.
            if (stageObject is bwIDefaultAction accessible)
            {
                SetDefaultAction(accessible);
            }
        }

        public static void SetDefaultAction(bwIDefaultAction accessible)
        {
            // An action that is already set is kept, and an object with a null or empty event list
            // gets no action.
            if (accessible.Events == null || accessible.Events.Count == 0 || !string.IsNullOrEmpty(accessible.DefaultAction))
            {
                return;
            }

            // The order of priority is double-click, then release, then press, then the first
            // event in the list; double-click alone uses a literal name.
            if (accessible.Events.OfType<Zaldaren.Bridgewater.Player.Events.Object.Mouse.bwEvtDoubleClick>().FirstOrDefault() != null) {
                accessible.DefaultAction = "ondoubleclick";
                return;
            }

            var releaseEvent = accessible.Events.OfType<Zaldaren.Bridgewater.Player.Events.Object.Mouse.bwEvtRelease>().FirstOrDefault();
            if (releaseEvent != null)
            {
                // The action name is read by reflection from the event type's XML_NODE_NAME field,
                // so each event type reached here must expose that field or InvokeMember throws.
                accessible.DefaultAction = releaseEvent.GetType().InvokeMember("XML_NODE_NAME",
                    System.Reflection.BindingFlags.GetField, null, releaseEvent, null).ToString();
                return;
            }
            var pressEvent = accessible.Events.OfType<Zaldaren.Bridgewater.Player.Events.Object.Mouse.bwEvtPress>().FirstOrDefault();
            if (pressEvent != null)
            {
                accessible.DefaultAction = pressEvent.GetType().InvokeMember("XML_NODE_NAME",
                    System.Reflection.BindingFlags.GetField, null, pressEvent, null).ToString();
                return;
            }

            // just get the first one
            var firstEvent = accessible.Events[0];
            // Events.Count was checked above to be greater than zero, so index 0 exists.
            accessible.DefaultAction = firstEvent.GetType().InvokeMember("XML_NODE_NAME",
                System.Reflection.BindingFlags.GetField, null, firstEvent, null).ToString();
        }

        private static void SetAccessibilityType(bwStageObject stageObject)
        {
            // Only objects whose AccType is still none are changed, so values already assigned
            // are kept.
            if (stageObject is not bwIAccType { AccType: eAccType.none } accessible)
            {
                return;
            }
            
            // Buttons, check boxes and radios get their matching roles, media and shapes become
            // image, and the listed container and text types are set to none explicitly.
            switch (stageObject.GetObjectType())
            {
                case BridgewaterObjectType.Button:
                    accessible.AccType = eAccType.button;
                    break;
                case BridgewaterObjectType.CheckBox:
                    accessible.AccType = eAccType.checkbox;
                    break;
                case BridgewaterObjectType.Radio:
                    accessible.AccType = eAccType.radio;
                    break;
                case BridgewaterObjectType.Emf:
                case BridgewaterObjectType.Swf:
                case BridgewaterObjectType.Video:
                case BridgewaterObjectType.VectorShape:
                case BridgewaterObjectType.Image:
                    accessible.AccType = eAccType.image;
                    break;
                case BridgewaterObjectType.Annotation:
                case BridgewaterObjectType.DragItem:
                case BridgewaterObjectType.DropArea:
                case BridgewaterObjectType.DropList:
                case BridgewaterObjectType.ExpandingLabel:
                case BridgewaterObjectType.ObjectGroup:
                case BridgewaterObjectType.ScrollArea:
                case BridgewaterObjectType.SequenceControl:
                case BridgewaterObjectType.SlideFrame:
                case BridgewaterObjectType.Text:
                case BridgewaterObjectType.TextInput:
                case BridgewaterObjectType.ShuffleGroup:
                case BridgewaterObjectType.WebObject:
                case BridgewaterObjectType.ImageHotspot:
                case BridgewaterObjectType.StateGroup:
                    accessible.AccType = eAccType.none;
                    break;
                default:
                    // Any object type not listed here throws, so a new object type has to be added
                    // to this switch or AssignAccessibility fails for it.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
