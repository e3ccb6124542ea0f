using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Actions.Frame;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Resume;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Vector;
using Zaldaren.Bridgewater.Serialization.Css;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Tests.Bridgewater
{
    public class PlayerFrameAndActionsTests
    {
        private static readonly JsonSerializerSettings PlayerJson = new JsonSerializerSettings { ContractResolver = bwJsonContractResolver.Instance };

        private static bwColorScheme Scheme(string name, string group, string color, string fill)
        {
            var colorGroup = new bwColorGroup(group);
            colorGroup.AddColor(new bwColor(color, new bwFill(fill)));
            var scheme = new bwColorScheme(name);
            scheme.AddColorGroup(colorGroup);
            return scheme;
        }

        private static bwFrame Frame()
        {
            var frame = new bwFrame();
            frame.AddLayout("pc", "controls", "dark", "en", "Arial");
            frame.AddColorScheme(Scheme("dark", "HTML", "htmlpage_bg_color", "0x112233"));
            return frame;
        }

        private static T XmlRoundTrip<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            var writer = new StringWriter();
            serializer.Serialize(writer, value);
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        [Fact]
        public void FrameWritesLayoutsByNameWithHtml5FontAndXmlThatReadsBack()
        {
            var json = JObject.Parse(JsonConvert.SerializeObject(Frame(), PlayerJson));

            var layout = (JObject)json["layouts"]["pc"];
            Assert.Equal("dark", (string)layout["colorscheme"]);
            Assert.StartsWith("Arial", (string)layout["font"]);
            Assert.NotEqual("Arial", (string)layout["font"]);

            var read = XmlRoundTrip(Frame());
            Assert.Equal("Arial", Assert.Single(read.Layouts).FontName);
            var group = Assert.Single(Assert.Single(read.ColorSchemes).ColorGroups);
            Assert.Equal("htmlpage_bg_color", Assert.Single(group.Colors).Name);
        }

        [Fact]
        public void SlideActionListWritesEachActionWithItsKindAndXmlThatReadsBack()
        {
            var slide = new bwSlide("s1", "Slide 1", 5000, 720, 540);
            var group = slide.AddActionGroup("onClick");
            group.AddAction(new bwActSetFrameColorScheme("dark"));
            group.AddAction(new bwActOpenUrl("http://example.com/", "_blank"));

            var json = JArray.Parse(JsonConvert.SerializeObject(group.Actions, PlayerJson));

            Assert.Equal(new[] { "set_frame_color_scheme", "open_url" }, json.Select(a => (string)a["kind"]));
            Assert.Equal("dark", (string)json[0]["name"]);
            Assert.Equal("_blank", (string)json[1]["window"]);

            var read = XmlRoundTrip(group.Actions);
            Assert.IsType<bwActSetFrameColorScheme>(read.Actions[0]);
            Assert.Equal("http://example.com/", Assert.IsType<bwActOpenUrl>(read.Actions[1]).Url);
        }

        [Fact]
        public void FlattenKeepsShowAndHideAndResumeStoresOfOneObject()
        {
            var list = new bwActionList();
            list.Add(new bwActShow("box"));
            list.Add(new bwActHide("box"));
            list.Add(new bwActStoreObjectResume("box", "slide.a"));
            list.Add(new bwActStoreObjectResume("box", "slide.b"));

            list.Flatten();

            Assert.Equal(new[] { typeof(bwActShow), typeof(bwActHide), typeof(bwActStoreObjectResume), typeof(bwActStoreObjectResume) },
                list.Actions.Select(a => a.GetType()));
        }

        [Fact]
        public void ActionAndTransformSettingsReadBackFromXml()
        {
            var list = new bwActionList();
            list.Add(new bwActSeekTimeline(eValueType.str, "timeline", 500, true));
            list.Add(new bwActBackgroundAudioControl(eBackgroundAudioCommand.Stop, "bg"));
            var segment = new bwMatrixSegment();
            segment.AddStartTransform(new bwRotationTransform(45, 2));

            var read = XmlRoundTrip(list);
            var rotation = XmlRoundTrip(segment).Start[0];

            Assert.True(Assert.IsType<bwActSeekTimeline>(read.Actions[0]).UseRelativeTime);
            Assert.Equal(eBackgroundAudioCommand.Stop, Assert.IsType<bwActBackgroundAudioControl>(read.Actions[1]).Command);
            Assert.Equal(("45", "2"), (rotation.x, rotation.dx));
            rotation.x = "#angle";
            rotation.x = "90";
            Assert.Equal("90", rotation.x);
        }

        [Fact]
        public void CssBuilderWritesFrameSchemeLayoutFontAndSlideButtonRules()
        {
            var slide = new bwSlide("s1", "Slide 1", 5000, 720, 540)
            {
                ColorGroups = new List<bwColorGroup> { Scheme("x", "slide_btn0", "btn_bg", "0x00FF00").ColorGroups[0] }
            };
            var scene = new bwScene("scene1");
            scene.AddSlide(slide);
            var content = new bwContent();
            content.AddScene(scene);

            var css = new CssBuilder(new bwFonts(), Frame(), content).BuildCssRules().Select(rule => rule.ToString()).ToList();

            Assert.Equal(".cs-HTML{background:#112233}", css[0]);
            Assert.StartsWith(".fn-pc{font-family:'Arial", css[1]);
            Assert.Contains(css, rule => rule.Contains("slide_btn0") && rule.Contains("background:#00ff00"));
        }
    }
}
