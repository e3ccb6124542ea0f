/*
 * Applies a quick style to a shape that implements IButtonAppearanceWithStyle<T>, and does nothing
 * to any other shape. A different style is stored and its quick style is pushed out. An unchanged
 * style only has the quick style applied again. Each path splits on whether the shape's Slide is
 * an IShapeState, meaning a single state is being edited. A handled shape is always marked dirty
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design
{
    public static class AdornedShapeButtonAppearanceStyleApplier
    {
        public static void ApplyQuickStyleToAdornedShape<T>(IShape shape, IQuickStyle quickStyle, T style)
        {
            var buttonAppearanceWithStyle = shape as IButtonAppearanceWithStyle<T>;
            if (buttonAppearanceWithStyle == null) return;

            // A non-null value means a state is being edited. The helpers treat null as editing
            // the base shape.
            var shapeStateBeingEdited = shape.Slide as IShapeState;
            // EqualityComparer<T>.Default handles null and value-type styles. Equal styles take
            // the re-apply path, which leaves the stored Style untouched.
            if (!EqualityComparer<T>.Default.Equals(buttonAppearanceWithStyle.Style, style))
            {
                ApplyNewQuickStyleToButtonAppearance(shape, buttonAppearanceWithStyle, quickStyle, style, shapeStateBeingEdited);
            }
            else
            {
                ReApplyExistingStyleToButtonAppearance(shape, buttonAppearanceWithStyle, quickStyle, shapeStateBeingEdited);
            }
            shape.MakeDirty(true);
        }

        /// <summary>
        /// Returns the shape itself unless it has states and the state named by InitialState is an
        /// adornment; in that case the default state's default shape gets the style. The name is
        /// compared case-insensitively, so InitialState "hover" finds a state named "Hover".
        /// </summary>
        static IShape GetDefaultShapeForStyleApplication(IShape shape)
        {
            if (!shape.HasStates) return shape;
            var shapeStateBeingEdited = shape.States.FirstOrDefault(state => state.Name.Equals(shape.InitialState, StringComparison.OrdinalIgnoreCase));
            return shapeStateBeingEdited != null && shapeStateBeingEdited.IsAdornment
                ? shape.States.Default.DefaultShape
                : shape;
        }

        static void ApplyNewQuickStyleToButtonAppearance<T>(IShape shape, IButtonAppearanceWithStyle<T> buttonAppearanceWithStyle,
            IQuickStyle quickStyle, T style, IShapeState shapeStateBeingEdited)
        {
            buttonAppearanceWithStyle.Style = style;
            if (shapeStateBeingEdited != null)
            {
                ApplyNewQuickStyleToShapeStateBeingEdited(buttonAppearanceWithStyle, quickStyle, shapeStateBeingEdited);
            }
            else
            {
                ApplyNewQuickStyleToShape<T>(shape, quickStyle);
            }
        }

        static void ApplyNewQuickStyleToShapeStateBeingEdited<T>(IButtonAppearanceWithStyle<T> buttonAppearanceWithStyle, IQuickStyle quickStyle, IShapeState shapeStateBeingEdited)
        {
            // The quick style goes to the default state's default shape. The edited shape's
            // appearance is reset whenever it is a different object, including when the default
            // shape lacks the interface and this cast yields null.
            var defaultShape = shapeStateBeingEdited.Shape.States.Default.DefaultShape as IButtonAppearanceWithStyle<T>;
            if (defaultShape != null)
            {
                defaultShape.ButtonAppearance.QuickStyle = quickStyle;
            }
            
            if (!ReferenceEquals(defaultShape, buttonAppearanceWithStyle))
            {
                buttonAppearanceWithStyle.ButtonAppearance.Reset();
            }
            buttonAppearanceWithStyle.InvalidateStates();
        }

        static void ApplyNewQuickStyleToShape<T>(IShape shape, IQuickStyle quickStyle)
        {
            var buttonAppearanceWithStyle = GetDefaultShapeForStyleApplication(shape) as IButtonAppearanceWithStyle<T>;
            if (buttonAppearanceWithStyle != null)
            {
                // States are reset before the quick style is set. A default shape without the
                // interface leaves everything unchanged.
                buttonAppearanceWithStyle.ResetStates();
                buttonAppearanceWithStyle.ButtonAppearance.QuickStyle = quickStyle;
            }
        }

        static void ReApplyExistingStyleToButtonAppearance<T>(IShape shape, IButtonAppearanceWithStyle<T> buttonAppearanceWithStyle, IQuickStyle quickStyle, 
            IShapeState shapeStateBeingEdited)
        {
            if (shapeStateBeingEdited != null)
            {
                // While a state is edited, the quick style lands on the edited shape itself rather
                // than on the default state's shape.
                buttonAppearanceWithStyle.ButtonAppearance.QuickStyle = quickStyle;
            }
            else
            {
                var buttonAppearance = shape.GetDefaultState().ShapeOnState as IButtonAppearanceWithStyle<T>;
                if (buttonAppearance != null)
                {
                    buttonAppearanceWithStyle.ResetStates();
                    buttonAppearance.ButtonAppearance.QuickStyle = quickStyle;
                }
            }
            buttonAppearanceWithStyle.InvalidateStates();
        }
    }

}
