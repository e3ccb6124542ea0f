/*
 * Turns a dial's design-time data into the drag-rotation settings for the player object.
 * BuildProperties binds the setting to the dial variable by name. It converts the value range into
 * a start and end rotation so that the initial value sits at zero degrees. It places the pivot at
 * the shape's center plus the configured offsets.
 */
using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls.Dials
{
    internal class DialShapeDragRotationPropertiesBuilder
    {
        private readonly IDialData dialData;

        public DialShapeDragRotationPropertiesBuilder(IDialData dialData)
        {
            this.dialData = dialData;
        }

        /// <summary>
        /// Builds the player's drag settings; returns null for None dials.
        /// </summary>
        public bwDragRotationProperties BuildProperties()
        {
            // The early return comes before Variable is read for the binding name and the initial
            // value.
            if (dialData.DialType == DialType.None)
            {
                return null;
            }

            var relativeCenter = GetShapeRelativeCenter();
            var rotationRange = CalculateRotationRange();

            // Snap is always on. LiveUpdating is true only for Drag, so Release gives false.
            return new bwDragRotationProperties
            {
                BindToVar = GetFormattedVariableNameForBinding(),
                StartRotation = rotationRange.Item1,
                EndRotation = rotationRange.Item2,
                StartValue = dialData.StartValue,
                EndValue = dialData.EndValue,
                InitialValue = dialData.Variable.ParseToFloat(),
                Increment = dialData.Increment,
                Snap = true,
                LiveUpdating = dialData.UpdateAction == DraggableControlUpdateAction.Drag,
                RotateXPos = relativeCenter.X + dialData.RotateXPosOffset,
                RotateYPos = relativeCenter.Y + dialData.RotateYPosOffset
            };
        }

        /// <summary>
        /// Shifts the range from zero to Rotation so the initial value lands at zero degrees. For
        /// example, start 0, end 12, increment 1, rotation 180 and initial 6 give 12 steps of 15
        /// degrees, an offset of 90, and a range of -90 to 90.
        /// </summary>
        private Tuple<float, float> CalculateRotationRange()
        {
            var initialValue = dialData.InitialValue;
            float zeroRotationInDegrees = 0;
            var rotationInDegrees = dialData.Rotation;

            // An initial value at the start needs no shift.
            if (ValuesAreEqual(initialValue, dialData.StartValue))
            {
                return new Tuple<float, float>(zeroRotationInDegrees, rotationInDegrees);
            }

            var numberOfValues = (dialData.EndValue - dialData.StartValue) / dialData.Increment;
            var rotationValue = rotationInDegrees / numberOfValues;
            var intervalOffset = ((dialData.InitialValue - dialData.StartValue) / dialData.Increment) * rotationValue;

            return new Tuple<float, float>(zeroRotationInDegrees - intervalOffset, rotationInDegrees - intervalOffset);
        }

        /// <summary>
        /// Uses an absolute tolerance of 0.0001, whatever the size of the values.
        /// </summary>
        private bool ValuesAreEqual(float valueA, float valueB)
        {
            var epsilonEquals = 0.0001f;
            return Math.Abs(valueA - valueB) < epsilonEquals;
        }

        private string GetFormattedVariableNameForBinding()
        {
            return string.Format("_player.{0}", dialData.Variable.Name);
        }

        /// <summary>
        /// Half the normalized width and height gives the center relative to the shape's own
        /// origin. BuildProperties then adds the pivot offsets to it.
        /// </summary>
        private PointF GetShapeRelativeCenter()
        {
            var location = dialData.Location.NormalizeRectangle();
            return new PointF(location.Width / 2, location.Height / 2);
        }
    }
}
