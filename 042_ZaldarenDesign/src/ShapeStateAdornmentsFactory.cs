using System;
using System.Collections.Generic;
using Zaldaren.Model;

namespace Zaldaren.Design;

/// <summary>
/// Lists every valid adornment combination a shape's states can form, without duplicates.
/// </summary>
public static class ShapeStateAdornmentsFactory
{
    public static List<ShapeStateAdornment> GetShapeStateAdornments(IShape shape)
    {
        List<Shape.SetStateArgs> stateArgs = SetStateArgsFactory.GetAdornmentSetStateArgs(shape.StateNames, 
            shape.SupportsReview);
        List<ShapeStateAdornment> list = new List<ShapeStateAdornment>();
        BuildShapeStateAdornmentCollection(stateArgs, list);
        return list;
    }

    /// <summary>
    /// Recurses over every subset of stateArgs by removing one entry at a time, so the cost grows
    /// factorially with the number of states. Each call adds the union of its own entries after
    /// applying the exclusion rules below.
    /// </summary>
    private static void BuildShapeStateAdornmentCollection(List<Shape.SetStateArgs> stateArgs, 
        List<ShapeStateAdornment> list)
    {
        // An empty or null list adds nothing, so None is never added by this method.
        if (stateArgs != null && stateArgs.Count > 0)
        {
            var shapeStateAdornment = ShapeStateAdornment.None;
            foreach (var setStationArg in stateArgs)
            {
                shapeStateAdornment |= setStationArg.Adornment;
                // Each level works on a copy, so the caller's list is never changed while it is
                // enumerated.
                List<Shape.SetStateArgs> collection = new List<Shape.SetStateArgs>(stateArgs);
                collection.Remove(setStationArg);
                BuildShapeStateAdornmentCollection(collection, list);
            }
            // Validation to ensure that the disabled state is not with with all other (except a few)
            if ((shapeStateAdornment & ShapeStateAdornment.Disabled) > 0)
            {
                shapeStateAdornment = shapeStateAdornment &
                    (ShapeStateAdornment.Hover | ShapeStateAdornment.Visited | ShapeStateAdornment.Checked |
                        ShapeStateAdornment.Disabled | ShapeStateAdornment.DropCorrect | 
                            ShapeStateAdornment.DropIncorrect | ShapeStateAdornment.Review);
            }
            // Validation to ensure that the drag over state isn't with anything but hover, down, visited, checked,
            // disabled, and drop states
            if ((shapeStateAdornment & ShapeStateAdornment.DragOver) > 0)
            {
                shapeStateAdornment = shapeStateAdornment &
                    (ShapeStateAdornment.Hover | ShapeStateAdornment.Down | ShapeStateAdornment.Visited | 
                        ShapeStateAdornment.Checked | ShapeStateAdornment.Disabled | ShapeStateAdornment.DragOver | 
                            ShapeStateAdornment.DropCorrect | ShapeStateAdornment.DropIncorrect);
            }
            // Validation to ensure that the drop correct state isn't with anything but visited, checked, hover,
            // down, disabled, and drag-over states
            if ((shapeStateAdornment & ShapeStateAdornment.DropCorrect) > 0)
            {
                shapeStateAdornment = shapeStateAdornment &
                    (ShapeStateAdornment.Hover | ShapeStateAdornment.Down | ShapeStateAdornment.Visited | 
                        ShapeStateAdornment.Checked | ShapeStateAdornment.Disabled | ShapeStateAdornment.DragOver | 
                            ShapeStateAdornment.DropCorrect);
            } 
            // Validation to ensure that the drop incorrect state isn't with anything but visited, checked, hover,
            // down, disabled, and drag-over states
            if ((shapeStateAdornment & ShapeStateAdornment.DropIncorrect) > 0)
            {
                shapeStateAdornment = shapeStateAdornment &
                    (ShapeStateAdornment.Hover | ShapeStateAdornment.Down | ShapeStateAdornment.Visited | 
                        ShapeStateAdornment.Checked | ShapeStateAdornment.Disabled | ShapeStateAdornment.DragOver | 
                            ShapeStateAdornment.DropIncorrect);
            }
            // Validation to ensure that the review state is only with checked, disabled, and review
            if ((shapeStateAdornment & ShapeStateAdornment.Review) > 0)
            {
                shapeStateAdornment = shapeStateAdornment &
                    (ShapeStateAdornment.Checked | ShapeStateAdornment.Disabled | ShapeStateAdornment.Review);
            }
            // Different subsets can trim down to the same value, so duplicates are dropped here.
            if (!list.Contains(shapeStateAdornment))
            {
                list.Add(shapeStateAdornment);
            }
        }
    }
}
