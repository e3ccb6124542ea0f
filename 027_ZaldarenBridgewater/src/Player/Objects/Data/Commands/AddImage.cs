using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    /// Draws an image of the shape's image library at a position and scale.
    /// </summary>
    public class AddImage : VectorCommand, IConvertibleToJsonCommand
    {
        private const string CommandId = "I";

        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlAttribute("x")]
        public float X { get; set; }

        [XmlAttribute("y")]
        public float Y { get; set; }

        [XmlAttribute("scaleX")]
        public float ScaleX { get; set; } = 1;

        [XmlAttribute("scaleY")]
        public float ScaleY { get; set; } = 1;

        [XmlAttribute("alpha")]
        public int Alpha { get; set; } = 100;

        IJsonCommand IConvertibleToJsonCommand.ConvertToJsonCommand(Func<Type, object> additionalPropRetrievalFunc)
        {
            return new AddImageJsonCommand(this);
        }

        public override string ToString()
        {
            return CommandId + Id + FBase10toN(X, 2) + FBase10toN(Y, 2) + FBase10toN(ScaleX, 2) + FBase10toN(ScaleY, 2) + UBase10toN(Alpha, 2);
        }
    }
}
