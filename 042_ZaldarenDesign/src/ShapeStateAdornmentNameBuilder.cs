/*
 * Composes a combined state name from an initial name and adornment flags, appending an underscore
 * and a state name for each set flag. The order is fixed here as Hover, Down, Visited, Checked
 * written as Selected, Disabled, DragOver, DropCorrect, DropIncorrect, Review, which differs from
 * the layering order used for appearances.
 */
using System.Text;

namespace Zaldaren.Design;

public static class ShapeStateAdornmentNameBuilder
{
    public static string BuildStateAdornmentString(string initialStateName, ShapeStateAdornment adornment)
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append(initialStateName);
        // Because flags are tested in this fixed sequence, Down|Hover and Hover|Down yield the
        // same name: the initial name, then the hover part, then the down part.
        if ((adornment & ShapeStateAdornment.Hover) > 0)
        {
            stringBuilder.Append('_');
            stringBuilder.Append(Constants.StateHover);
        }
        if ((adornment & ShapeStateAdornment.Down) > 0)
        {
            stringBuilder.Append('_');
            stringBuilder.Append(Constants.StateDown);
        }           
        if ((adornment & ShapeStateAdornment.Visited) > 0)
        {
            stringBuilder.Append('_');
            stringBuilder.Append(Constants.StateVisited);
        }     
        if ((adornment & ShapeStateAdornment.Checked) > 0)
        {
            stringBuilder.Append('_');
            stringBuilder.Append("Selected");
        }
        if ((adornment & ShapeStateAdornment.Disabled) > 0)
        {
            stringBuilder.Append('_');
            stringBuilder.Append(Constants.StateDisabled);
        }
        if ((adornment & ShapeStateAdornment.DragOver) > 0)
        {
            stringBuilder.Append('_');
            stringBuilder.Append(Constants.StateDragOver);
        }
        if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
        {
            stringBuilder.Append('_');
            stringBuilder.Append(Constants.StateDropCorrect);
        }
        if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
        {
            stringBuilder.Append('_');
            stringBuilder.Append(Constants.StateDropIncorrect);
        }
        if ((adornment & ShapeStateAdornment.Review) > 0)
        {
            stringBuilder.Append('_');
            stringBuilder.Append(Constants.StateReview);
        }
        // With None the initial name comes back unchanged.
        return stringBuilder.ToString();
    }
}
