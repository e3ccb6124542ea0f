using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zaldaren.DataModel.Design.Appearance.Solid;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Drawing;
using TriggerModel = Zaldaren.DataModel.Triggers.TriggerModel;
using TriggersModel = Zaldaren.DataModel.Triggers.TriggersModel;

namespace Zaldaren.Tests.DataModel
{
    public class SlideXmlTests
    {
        private static SlideModel BuildSlide()
        {
            var slide = new SlideModel { Name = "Intro" };
            slide.SlideLayers.AppendChild(new SlideLayerModel { Name = "Popup", IsModal = true });

            var oval = new OvalShapeModel();
            oval.Appearance.SolidFill = new SolidFillModel();
            oval.Appearance.SolidFill.Color.SrgbColor = new SrgbColorModel { Color = Color.FromArgb(0x33, 0x66, 0xCC) };
            oval.Appearance.SolidLine = new SolidLineModel();
            slide.Shapes.AppendChild(oval);

            slide.Triggers = new TriggersModel();
            slide.Triggers.AppendChild(new TriggerModel { Name = "Jump" });
            return slide;
        }

        [Fact]
        public void SlideWithLayerShapeAndTriggerLoadsFromItsXmlAndSavesItBackUnchanged()
        {
            var xml = BuildSlide().CreateXElement();

            var loaded = new SlideModel { InnerElement = new XElement(xml) };
            var saved = loaded.CreateXElement();

            Assert.True(XNode.DeepEquals(xml, saved), saved.ToString());
            Assert.Equal("Popup", (string)loaded.SlideLayers.ChildElements.OfType<SlideLayerModel>().Single().Name);
            var oval = loaded.Shapes.ChildElements.OfType<OvalShapeModel>().Single();
            Assert.Equal(Color.FromArgb(0x33, 0x66, 0xCC).ToArgb(), oval.Appearance.SolidFill.Color.SrgbColor.Color.Value.ToArgb());
            Assert.Equal("Jump", (string)loaded.Triggers.ChildElements.OfType<TriggerModel>().Single().Name);
        }
    }
}
