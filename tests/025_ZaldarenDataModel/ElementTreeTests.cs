using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zaldaren.DataModel.Design.Appearance.PictureFill;
using Zaldaren.DataModel.Design.Guides;
using Zaldaren.DataModel.Design.Media;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Recording;

namespace Zaldaren.Tests.DataModel
{
    public class ElementTreeTests
    {
        private static string Positions(XElement element) =>
            string.Join(",", element.Elements().Select(child => (string)child.Attribute("pos")));

        [Fact]
        public void EditingTheChildrenChangesTheWrittenXml()
        {
            var guides = new HorizontalGuidesModel();
            guides.AppendChild(new GuideModel { Position = 10 });
            var thirty = guides.AppendChild(new GuideModel { Position = 30 });
            var twenty = guides.InsertAt(new GuideModel { Position = 20 }, 1);
            guides.PrependChild(new GuideModel { Position = 5 });
            Assert.Equal("5,10,20,30", Positions(guides.CreateXElement()));

            guides.RemoveChild(thirty);
            guides.ReplaceChild(new GuideModel { Position = 25 }, twenty);
            Assert.Equal("5,10,25", Positions(guides.CreateXElement()));
            Assert.Null(thirty.Parent);
            Assert.Null(twenty.Parent);

            var clone = (HorizontalGuidesModel)guides.Clone();
            guides.FirstChild.Remove();
            Assert.Equal("10,25", Positions(guides.CreateXElement()));
            Assert.Equal("5,10,25", Positions(clone.CreateXElement()));
            Assert.Equal(25, (int)((GuideModel)guides.LastChild).Position);
            Assert.Null(guides.LastChild.NextSibling());
        }

        [Fact]
        public void UnknownMarkupAndAttributesSurviveARoundTrip()
        {
            var xml = XElement.Parse(
                "<horz future='1'><guide pos='7' extra='x'><note>kept</note></guide><later a='b'><deep/></later></horz>");

            var guides = new HorizontalGuidesModel { InnerElement = new XElement(xml) };

            Assert.Equal(7, (int)guides.ChildElements.OfType<GuideModel>().Single().Position);
            Assert.True(XNode.DeepEquals(xml, guides.CreateXElement()), guides.CreateXElement().ToString());
        }

        [Fact]
        public void EnumAttributesUseTheirXmlNamesBothWays()
        {
            var slide = new SlideModel { InnerElement = XElement.Parse("<sld backVis='hide' resetMode='n'/>") };

            Assert.Equal(BackgroundTimeManagerVisibilityState.Hide, (BackgroundTimeManagerVisibilityState)slide.BackgroundTimeManagerVisibility);
            Assert.Equal(ResetMode.No, (ResetMode)slide.ResetModeOld);

            slide.BackgroundTimeManagerVisibility = BackgroundTimeManagerVisibilityState.Transparent;
            var written = slide.CreateXElement();
            Assert.Equal("trans", (string)written.Attribute("backVis"));
            Assert.Equal("n", (string)written.Attribute("resetMode"));
        }

        [Fact]
        public void CopyingFromAnElementKeepsWhatTheSourceLeavesUnset()
        {
            var font = new FontDescriptorModel { Name = "Arial", Size = 12f };
            font.CopyFrom(new FontDescriptorModel { Name = "Tahoma" });

            Assert.Equal("Tahoma", (string)font.Name);
            Assert.Equal(12f, (float)font.Size);
        }

        [Fact]
        public void ElementsWithNoLinkedMediaReferenceNone()
        {
            Assert.Empty(new PictureFillModel().GetAllMediaReferences());
            Assert.Empty(new AudioAssetModel().GetAllMediaReferences());
            Assert.Empty(new SoundPropertiesModel().GetAllMediaReferences());
            Assert.Empty(new TextToSpeechPropertiesModel().GetAllMediaReferences());
        }
    }
}
