using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Tests.Bridgewater
{
    public class PlayerSerializationTests
    {
        [Fact]
        public void SoundListWritesPlayerJsonWithKindFieldsAndXmlThatReadsBack()
        {
            var sounds = new bwSounds { Enabled = false };
            sounds.AddSound("click", "sounds/click.mp3");

            var json = JObject.Parse(JsonConvert.SerializeObject(sounds, new JsonSerializerSettings { ContractResolver = bwJsonContractResolver.Instance }));

            Assert.False((bool)json["enabled"]);
            var sound = (JObject)json["sound"][0];
            Assert.Equal("sound", (string)sound["kind"]);
            Assert.Equal("click", (string)sound["id"]);
            Assert.Equal("sounds/click.mp3", (string)sound["url"]);

            var serializer = new XmlSerializer(typeof(bwSounds));
            var writer = new StringWriter();
            serializer.Serialize(writer, sounds);
            var read = (bwSounds)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.False(read.Enabled);
            Assert.Equal("sounds/click.mp3", Assert.Single(read.Sounds).Url);
        }

        [Theory]
        [InlineData("Score: &_playerScore;", "Score: %_playerScore%")]
        [InlineData("50% off", "50^%^ off")]
        [InlineData("a^b", "a^^b")]
        [InlineData("", "")]
        public void EncodeVarTextEscapesPercentAndCaretButKeepsPlayerReferences(string text, string expected)
        {
            Assert.Equal(expected, JsonUtils.EncodeVarText(text));
        }

        [Fact]
        public void ValueHelperWritesInvariantNumbersAndLowercaseBooleansUnderAnyCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");

                Assert.Equal("1.5", BridgeWaterValueHelper.GetNumberString(1.5f));
                Assert.Equal("-3", BridgeWaterValueHelper.GetNumberString(-3));
                Assert.Equal("true", BridgeWaterValueHelper.GetBooleanString(true));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void NumberVariablesWriteDotDecimalValuesUnderAnyCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");

                Assert.Equal(2.5f, new bwVariable("v", eVarType.num, "2.5").JsonValue);
                Assert.Equal(2.5f, new bwPlayerVariable("p", eVarType.num, "2.5").JsonValue);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PlayerVariableReadFromXmlKeepsItsType()
        {
            var serializer = new XmlSerializer(typeof(bwPlayerVariable));
            var writer = new StringWriter();
            serializer.Serialize(writer, new bwPlayerVariable("p", eVarType.boolean, "true"));
            var read = (bwPlayerVariable)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal(true, read.JsonValue);
        }

        [Fact]
        public void RightAlignmentIsWrittenAsRight()
        {
            Assert.Equal("\"right\"", JsonConvert.SerializeObject(eObjectAlign.right));
        }
    }
}
