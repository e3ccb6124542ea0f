/*
 * Four layouts a trigger condition UI can take; LayoutVariableValue is the zero default.
 */
namespace Zaldaren.Design.Triggers.UI;

public enum TriggerConditionUILayout
{
    LayoutVariableValue,
    LayoutVariableVariable,
    LayoutShapes,
    LayoutWindow
}
