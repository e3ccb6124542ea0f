/*
 * Extends the gradient fill data with stroke settings (width, cap, join, scale mode) and writes
 * everything under its own id "O". Its string puts the line settings first, then the inherited
 * gradient fields and stops in the same layout StartGradientFill uses. JSON comes from a
 * SetGradientLineStyleJsonCommand built around this object.
 */
using System.Text;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class SetGradientLineStyle : StartGradientFill, IConvertibleToJsonCommand
    {
        private const string CommandId = "O";

        [XmlAttribute("lineWidth")]
        public int LineWidth { get; set; }

        [XmlAttribute("cap")]
        public eLineCapType CapType { get; set; }

        [XmlAttribute("join")]
        public eLineJoinType JoinType { get; set; }

        [XmlAttribute("scaleMode")]
        public eLineScaleMode ScaleMode { get; set; }

        IJsonCommand IConvertibleToJsonCommand.ConvertToJsonCommand(System.Func<System.Type, object> additionalPropRetrievalFunc)
        {
            return new SetGradientLineStyleJsonCommand(this, additionalPropRetrievalFunc);
        }

        public override string ToString()
        {
            // Stops must be non-null, or Stops.Count throws here, so AddStop has to run first.
            var sb = new StringBuilder(CommandId, 17 + (Stops.Count * 8));
            // Cap and join share one width-1 value through bitwise OR. Rotation is multiplied by
            // 4095, cast to int, then integer-divided by 360; for example, 90 gives 368550 / 360 =
            // 1023.
            sb.Append(UBase10toN(LineWidth, 2))
              .Append(UBase10toN(((int)CapType | (int)JoinType), 1))
              .Append(UBase10toN((int)ScaleMode, 1))
              .Append(UBase10toN((int)GradientType, 1))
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
