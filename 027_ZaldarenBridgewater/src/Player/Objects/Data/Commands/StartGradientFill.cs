/*
 * Builds a gradient fill from a type, a box, a rotation and a list of stops added through AddStop.
 * ToString writes the header and then each stop's color, alpha and position. SetGradientLineStyle
 * derives from this class and reuses these fields. JSON comes from a StartGradientFillJsonCommand
 * marked as a fill.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Filters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class StartGradientFill : VectorCommand, IConvertibleToJsonCommand
    {
        private const string CommandId = "B";

        [XmlAttribute("type")]
        public eGradientType GradientType { get; set; }

        [XmlAttribute("x")]
        public int X { get; set; }

        [XmlAttribute("y")]
        public int Y { get; set; }

        [XmlAttribute("w")]
        public int Width { get; set; }

        [XmlAttribute("h")]
        public int Height { get; set; }


        [XmlAttribute("rot")]
        public float Rotation { get; set; }


        [XmlArray("stops")]
        [XmlArrayItem(typeof(GradientFillStop), ElementName = "stop")]
        public List<GradientFillStop> Stops { get; set; }

        public void AddStop(int color, int alpha, int stop)
        {
            // Stops is created on the first call and each call appends, so the order of calls is
            // the order of the stops.
            if (Stops == null) Stops = new List<GradientFillStop>();

            Stops.Add(new GradientFillStop() { Color = color, Alpha = alpha, Stop = stop });
        }

        IJsonCommand IConvertibleToJsonCommand.ConvertToJsonCommand(System.Func<System.Type, object> additionalPropRetrievalFunc)
        {
            return new StartGradientFillJsonCommand(this, GradientFillType.Fill, additionalPropRetrievalFunc);
        }

        public override string ToString()
        {
            // An empty Stops list writes a stop count of zero, but a null Stops list throws here.
            var sb = new StringBuilder(CommandId, 13 + (Stops.Count * 8));
            // The stop count is written at width 1. Rotation example: 45 gives (int)184275 / 360 =
            // 511.
            sb.Append(UBase10toN((int)GradientType, 1))
              .Append(Base10toN(X, 2))
              .Append(Base10toN(Y, 2))
              .Append(Base10toN(Width, 2))
              .Append(Base10toN(Height, 2))
              .Append(UBase10toN((int)(Rotation * 4095.0f) / 360, 2))
              .Append(UBase10toN(Stops.Count, 1));
            foreach (var stop in Stops)
            {
                // Per stop: color at width 4, alpha at width 2, position at width 2.
                sb.Append(UBase10toN(stop.Color, 4))
                  .Append(UBase10toN(stop.Alpha, 2))
                  .Append(UBase10toN(stop.Stop, 2));
            }

            return sb.ToString();
        }
    }
}
