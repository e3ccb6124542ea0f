/*
 * Turns a DrawLine into a line node with two end points. When the lookup function returns a
 * gradient line style, a horizontal or vertical line gets its end moved by 0.1 across the line.
 * This keeps the bounds from having zero height or width, so (0,10)-(100,10) becomes
 * (0,10)-(100,10.1). A line whose two points are equal takes the horizontal branch.
 */
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Newtonsoft.Json;
using System;
using System.Drawing;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    [JsonNodeType(NodeType = NodeType.Line)]
    internal sealed class DrawLineJsonCommand : IJsonCreateShapeCommand
    {
        public DrawLineJsonCommand(DrawLine drawLine, Func<Type, object> additionalPropRetrievalFunc)
        {
            Id = JsonSerializationIdHelper.GenerateIdFromObjectNodeType(this);
            X1 = drawLine.X1;
            Y1 = drawLine.Y1;

            // The gradient style counts as present whenever the lookup returns anything other than
            // null.
            if (additionalPropRetrievalFunc(typeof(SetGradientLineStyleJsonCommand)) != null)
            {
                if (IsHorizontalLine(drawLine))
                {
                    X2 = drawLine.X2;
                    Y2 = drawLine.Y2 + 0.1f;

                    return;
                }

                if (IsVerticalLine(drawLine))
                {
                    X2 = drawLine.X2 + 0.1f;
                    Y2 = drawLine.Y2;

                    return;
                }
            }

            X2 = drawLine.X2;
            Y2 = drawLine.Y2;
        }

        public string Id { get; }

        public float X1 { get; }

        public float Y1 { get; }

        public float X2 { get; }

        public float Y2 { get; }

        /// <summary>
        /// Width and height come out as X2 minus X1 and Y2 minus Y1, so they are negative when the
        /// end lies left of or above the start.
        /// </summary>
        public RectangleF GetBounds() => RectangleF.FromLTRB(X1, Y1, X2, Y2);

        private static bool IsHorizontalLine(DrawLine drawLine)
        {
            return drawLine.Y1 == drawLine.Y2;
        }

        private static bool IsVerticalLine(DrawLine drawLine)
        {
            return drawLine.X1 == drawLine.X2;
        }
    }
}
