/*
 * The tiled form of the bitmap fill: image id, position, scale, rotation, alpha and a mirror mode,
 * with no size or translation. It feeds the same BitmapFillJsonCommand as StartBitmapFill and
 * encodes its own string under "F".
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class StartBitmapTileFill : VectorCommand, IConvertibleToJsonCommand
    {
        private const string CommandId = "F";

        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlAttribute("x")]
        public int X { get; set; }

        [XmlAttribute("y")]
        public int Y { get; set; }

        [XmlAttribute("scaleX")]
        public float ScaleX { get; set; }

        [XmlAttribute("scaleY")]
        public float ScaleY { get; set; }

        [XmlAttribute("rot")]
        public float Rotation { get; set; }

        [XmlAttribute("alpha")]
        public int Alpha { get; set; }

        [XmlAttribute("mirror")]
        public eMirrorType MirrorType { get; set; }

        IJsonCommand IConvertibleToJsonCommand.ConvertToJsonCommand(Func<Type, object> additionalPropRetrievalFunc)
        {
            return new BitmapFillJsonCommand(this);
        }

        public override string ToString()
        {
            // The mirror type goes last as one width-1 value; rotation uses the same
            // 4095-then-divide-by-360 scaling as the other fills.
            return CommandId + Id + Base10toN(X, 2) + Base10toN(Y, 2) +
                FBase10toN(ScaleX, 2) + FBase10toN(ScaleY, 2) +
                   UBase10toN((int)(Rotation * 4095.0f) / 360, 2) + UBase10toN(Alpha, 2) + UBase10toN((int)MirrorType, 1);
        }
    }

}
