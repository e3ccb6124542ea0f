/*
 * Fills in an accessibility object from a shape's states, triggers and dial data. A shape whose
 * state shape is set hands the job to that state shape. Otherwise a role and an optional default
 * action are chosen, and the owning slide, which must implement IAccessibleSlide, adds its own
 * settings.
 */
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Design.Shapes.Simple.Buttons;

namespace Zaldaren.Design;

internal sealed class ShapeDefaultAccessibilityAssignment
{
    readonly IAccessibleShape shape;

    public ShapeDefaultAccessibilityAssignment(IAccessibleShape shape) => this.shape = shape;

    public void AssignDefaultAccessibility(bwIAccessibility accObj)
    {
        if (shape.IsStateShape && shape.ShapeStateShape != null)
        {
            shape.ShapeStateShape.AssignAccessibility(accObj);
            return;
        }

        accObj.AssignAccType(GetAccType());
        string defaultAction = GetDefaultAction();
        if (defaultAction != null)
        {
            accObj.AssignDefaultAction(defaultAction);
        }

        ((IAccessibleSlide)shape.Slide).AssignAccessibility(shape, accObj);
    }

    eAccType GetAccType()
    {
        var accType = shape.DefaultAccType;
        // Later checks overwrite earlier ones, so a custom dial ends up as custom even when it
        // also qualifies as a button.
        if (ShapeIsButton())
        {
            accType = eAccType.button;
        }

        if (ShapeIsCustomDial())
        {
            accType = eAccType.custom;
        }

        return accType;
    }

    /// <summary>
    /// Later checks win. For example, a shape with a Selected state and a double-click trigger gets
    /// "ondoubleclick", and if it is also a dial it goes back to "onrelease". A null result means
    /// no default action is assigned.
    /// </summary>
    string GetDefaultAction()
    {
        string defaultAction = null;
        if (ShapeHasSelectedState() || shape.HasButtonEventTrigger)
        {
            defaultAction = "onrelease";
        }

        if (shape.HasDoubleClickEventTrigger)
        {
            defaultAction = "ondoubleclick";
        }

        if (ShapeIsCustomDial())
        {
            defaultAction = "onrelease";
        }

        return defaultAction;
    }

    bool ShapeHasSelectedState() => shape.HasStates && shape.StateNames.Contains("Selected");

    bool ShapeHasVisitedState() => shape.HasStates && shape.StateNames.Contains("Visited");

    bool ShapeIsCustomDial()
    {
        return shape.DialData != null && shape.DialData.DialType == Enums.DialType.Dial;
    }

    bool ShapeIsButton()
    {
        // Checked buttons are never classed as buttons here, whatever states or triggers they
        // have.
        return shape is ICheckedButtonBase ? false : ShapeHasSelectedState() || ShapeHasVisitedState() || shape.HasDoubleClickEventTrigger || shape.HasButtonEventTrigger;
    }
}
