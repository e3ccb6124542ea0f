/*
 * Rotation transform whose arguments are the angle alone, or the angle followed by a centre x and
 * y.
 */
using System;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    internal sealed class RotateTransform : FilterTransform
    {
        public override string Type => "rotate";

        public RotateTransform(double rotation)
        {
            Args = new[] {rotation};
        }

        public RotateTransform(double rotation, double x, double y)
        {
            Args = new[] {rotation, x, y};
        }
    }
}
