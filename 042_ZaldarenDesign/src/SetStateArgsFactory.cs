/*
 * Builds the adornment state arguments for a shape from the names of its states, in a fixed order.
 * The first overload turns an IShapeStates collection into its list of names and hands it to the
 * second overload. The second checks each known name and adds a Shape.SetStateArgs that pairs the
 * name with an adornment value and a suffix string.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design
{
    public static class SetStateArgsFactory
    {
        public static List<Shape.SetStateArgs> GetAdornmentSetStateArgs(IShapeStates states, bool supportsReview)
        {
            return GetAdornmentSetStateArgs(
                states.Select(state => state.Name).ToList(),
                supportsReview);
        }

        /// <summary>
        /// Names must match exactly through Contains, and names it does not know are ignored. The
        /// output order follows the order of these checks, not the order of the input. With an
        /// empty list the result is either empty or holds only the Review entry.
        /// </summary>
        public static List<Shape.SetStateArgs> GetAdornmentSetStateArgs(IList<string> stateNames, bool supportsReview)
        {
            List<Shape.SetStateArgs> args = new List<Shape.SetStateArgs>();

            if (stateNames.Contains("Hover"))
                args.Add(new Shape.SetStateArgs("Hover", ShapeStateAdornment.Hover, "_hover"));

            // The "Selected" state maps to the Checked adornment and the "_checked" suffix, not to
            // a "Selected" one.
            if (stateNames.Contains("Selected"))
                args.Add(new Shape.SetStateArgs("Selected", ShapeStateAdornment.Checked, "_checked"));

            if (stateNames.Contains("Visited"))
                args.Add(new Shape.SetStateArgs("Visited", ShapeStateAdornment.Visited, "_visited"));

            if (stateNames.Contains("Down"))
                args.Add(new Shape.SetStateArgs("Down", ShapeStateAdornment.Down, "_down"));

            // Review depends only on the flag, not on stateNames, so it can appear even when no
            // state names match; it always sits after Down and before Disabled.
            if (supportsReview)
                args.Add(new Shape.SetStateArgs("Review", ShapeStateAdornment.Review, "_review"));

            if (stateNames.Contains("Disabled"))
                args.Add(new Shape.SetStateArgs("Disabled", ShapeStateAdornment.Disabled, "_disabled"));

            if (stateNames.Contains("Drag Over"))
                args.Add(new Shape.SetStateArgs("Drag Over", ShapeStateAdornment.DragOver, "_dragover"));

            if (stateNames.Contains("Drop Correct"))
                args.Add(new Shape.SetStateArgs("Drop Correct", ShapeStateAdornment.DropCorrect, "_dropcorrect"));

            if (stateNames.Contains("Drop Incorrect"))
                args.Add(new Shape.SetStateArgs("Drop Incorrect", ShapeStateAdornment.DropIncorrect, "_dropincorrect"));

            return args;
        }
    }
}
