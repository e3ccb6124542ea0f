namespace Zaldaren.Design.Shapes.Controls.Dials
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Zaldaren.Enums;
    using Zaldaren.Model;

    public class DialConversionRules
    {
        /// <summary>
        /// Disallowed shape types, we take concrete types, which can make this difficult to work, if for instance we have a shape called ButtonShape, we will still need to list IButtonBaseShape, etc, as we check fo IsAssignableFrom.
        /// </summary>
        private static readonly HashSet<Type> disallowedShapeInterfaces = new()
        {
            typeof(ISlider),
            typeof(IButtonBaseShape),
            typeof(Zaldaren.Design.Shapes.Simple.Buttons.ICheckedButtonBase),
            typeof(ITextEntryBase),
            typeof(IClickableArea),
            typeof(IDial),
            typeof(IMouseCursor)
        };

        /// <summary>
        /// Returns false for null or empty input, and false if any single shape fails; every
        /// selected shape must pass.
        /// </summary>
        public bool CanConvertToDial(List<IDialConvertible> selectedShapes)
        {
            if (selectedShapes == null || selectedShapes.Count < 1 || selectedShapes.Any(s => ShapeCanBeConverted(s) == false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shapes whose dial type is still None carry no dial data and may be pasted onto
        /// any slide type.
        /// </summary>
        public static bool CanPasteDialData(IDialConvertible shape, ISlideBase targetSlide)
        {
            // Dial data can only be pasted to Slides and SubSlides, but shapes that are not dials can be pasted to anything
            if (shape.DialData.DialType == DialType.None)
            {
                return true;
            }

            return targetSlide is ISlide || targetSlide is ISubSlide;
        }

        /// <summary>
        /// Once a shape is a dial, drop and hover triggers are refused, matched without regard to
        /// case; any other event is allowed.
        /// </summary>
        public bool CanCreateTriggerForEvent(IDialData dialData, string eventId)
        {
            if (dialData.DialType == DialType.None)
            {
                return true;
            }

            return eventId.Equals("OnDrop", StringComparison.OrdinalIgnoreCase) == false
                   && eventId.Equals("OnHover", StringComparison.OrdinalIgnoreCase) == false;
        }

        /// <summary>
        /// A shape passes only if every rule below passes; all but the parent check also look at
        /// its direct children.
        /// </summary>
        private bool ShapeCanBeConverted(IDialConvertible shapeToCheck)
        {
            return IsAlreadyDial(shapeToCheck) == false
                   && IsDisallowedShapeType(shapeToCheck) == false
                   && IsDragItem(shapeToCheck) == false
                   && IsDropTarget(shapeToCheck) == false
                   && IsStateShape(shapeToCheck) == false
                   && HasParent(shapeToCheck) == false;
        }

        private bool IsAlreadyDial(IDialConvertible shapeToCheck)
        {
            return ShapeOrChildrenFailRule(shapeToCheck, shape => shape.DialData.DialType != DialType.None);
        }

        /// <summary>
        /// The IDialConversionMetaData cast throws for any IDialConvertible that does not also
        /// implement that interface.
        /// </summary>
        private bool IsDisallowedShapeType(IDialConvertible shapeToCheck)
        {
            return ShapeOrChildrenFailRule(shapeToCheck, shape => ((IDialConversionMetaData)shape).CanConvertToDial == false) ||
                   ShapeOrChildrenFailRule(shapeToCheck, shape => disallowedShapeInterfaces.Any(interfaceType => interfaceType.IsAssignableFrom(shape.ShapeType)));
        }

        private bool IsDragItem(IDialConvertible shapeToCheck)
        {
            return ShapeOrChildrenFailRule(shapeToCheck, shape => shape.IsDragItem);
        }

        private bool IsDropTarget(IDialConvertible shapeToCheck)
        {
            return ShapeOrChildrenFailRule(shapeToCheck, shape => shape.IsDropTarget);
        }

        private bool IsStateShape(IDialConvertible shapeToCheck)
        {
            return ShapeOrChildrenFailRule(shapeToCheck, shape => shape.IsStateShape || shape.IsPartOfState);
        }

        /// <summary>
        /// Only the shape and its immediate children are checked; grandchildren are never visited.
        /// Null Children counts as passing.
        /// </summary>
        private bool ShapeOrChildrenFailRule(IDialConvertible shapeToCheck, Func<IDialConvertible, bool> shapeFailsRule)
        {
            if (shapeFailsRule(shapeToCheck))
            {
                return true;
            }

            return shapeToCheck.Children?.Any(shapeFailsRule) ?? false;
        }

        /// <summary>
        /// Any shape with a parent fails, so a shape nested inside a group cannot be converted on
        /// its own.
        /// </summary>
        private bool HasParent(IDialConvertible shapeToCheck)
        {
            return shapeToCheck.Parent != null;
        }
    }
}
