using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Tests.Player
{
    public sealed class PublishedFillTests
    {
        // A shape's solid fill and gradient fill as the player's data writes them (its JSON commands
        // and definitions, with the player's contract resolver): the colours are written.
        [Fact]
        public void PublishedFillsCarryTheirColours()
        {
            var settings = new JsonSerializerSettings { ContractResolver = bwJsonContractResolver.Instance };
            var gradient = new StartGradientFill { GradientType = eGradientType.linear, Width = 100, Height = 50 };
            gradient.AddStop(0xFF0000, 100, 0);
            gradient.AddStop(0x0000FF, 100, 255);
            var command = ((IConvertibleToJsonCommand)gradient).ConvertToJsonCommand(_ => null);

            var solid = JObject.Parse(JsonConvert.SerializeObject(new StartSolidFill { Color = 0x336699, Alpha = 100 }, settings));
            var definition = JArray.Parse(JsonConvert.SerializeObject(((IJsonDefinitionProvider)command).GetDefinitions(), settings)).Single();

            Assert.Equal("#336699", (string)solid["fill"]);
            Assert.Equal(new[] { "#FF0000", "#0000FF" }, definition["children"].Select(stop => (string)stop["stop-color"]).ToArray());
        }
    }
}
