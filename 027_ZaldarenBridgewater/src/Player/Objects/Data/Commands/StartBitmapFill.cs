/*
 * Describes a bitmap fill by image id, position and size, translation, scale, rotation and alpha.
 * ToString writes the id raw, then the integers through Base10toN, the scales through FBase10toN,
 * and rotation and alpha through UBase10toN. JSON comes from a BitmapFillJsonCommand.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Filters;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class StartBitmapFill : VectorCommand, IConvertibleToJsonCommand
    {
        private const string CommandId = "C";

        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlAttribute("x")]
        public int X { get; set; }

        [XmlAttribute("y")]
        public int Y { get; set; }

        [XmlAttribute("w")]
        public int Width { get; set; }

        [XmlAttribute("h")]
        public int Height { get; set; }

        [XmlAttribute("tx")]
        public int Tx { get; set; }

        [XmlAttribute("ty")]
        public int Ty { get; set; }

        [XmlAttribute("scaleX")]
        public float ScaleX { get; set; }

        [XmlAttribute("scaleY")]
        public float ScaleY { get; set; }

        [XmlAttribute("rot")]
        public float Rotation { get; set; }

        [XmlAttribute("alpha")]
        public int Alpha { get; set; }

        IJsonCommand IConvertibleToJsonCommand.ConvertToJsonCommand(Func<Type, object> additionalPropRetrievalFunc)
        {
            // Only this object goes to the JSON command; the retrieval function is not passed on.
            return new BitmapFillJsonCommand(this);
        }

        public override string ToString()
        {
            // Rotation is multiplied by 4095, cast to int and integer-divided by 360; for example,
            // 180 gives 737100 / 360 = 2047.
            return CommandId + Id + Base10toN(X, 2) + Base10toN(Y, 2) + Base10toN(Width, 2) + Base10toN(Height, 2) +
                   Base10toN(Tx, 2) + Base10toN(Ty, 2) + FBase10toN(ScaleX, 2) + FBase10toN(ScaleY, 2) +
                   UBase10toN((int)(Rotation * 4095.0f) / 360, 2) + UBase10toN(Alpha, 2);
        }
    }
}
