using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Design;
using Zaldaren.Design.Toolbox;
using Zaldaren.Design.Toolbox.Tools;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// Formatting a shape with the Format Shape dialog: its fill tab, and the blend modes its picture
    /// tab lists, which paint the picture through the blend the mode creates.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class FormatShapeTests
    {
        private readonly ProductContainerFixture fixture;

        public FormatShapeTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The fill tab of the Format Shape dialog, made and fed the selection's appearances as the
        // dialog does (the dialog as a whole holds a WPF tab, CornerRadiusTab, that Mono can't load):
        // Solid fill gives the selected picture a fill; one undo takes it back. The picture's gradient
        // has stops of plain colours (the default stops are theme colours, which need WPF).
        [Fact]
        public void SolidFillOnTheFillTabFillsTheSelectedShapeAndUndoTakesItBack()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var picture = CommandTests.AddPicture(slide, new RectangleF(100, 50, 80, 40));
                picture.Appearance.GradientFill.Stops.Add(new GradientStop(0, ThemeColor.FromColor(Color.White)));
                picture.Appearance.GradientFill.Stops.Add(new GradientStop(100, ThemeColor.FromColor(Color.Gray)));
                picture.SelectOnly(ShapeSelectionReason.Added);
                var before = picture.Appearance.FillType;
                Assert.NotEqual(FillType.Solid, before);
                using (var tab = new ToolPropertiesTab { Tab = new FillTab() })
                {
                    tab.Tab.SetAppearances(FormatterContext.Appearances);
                    ((RadioButton)tab.UI.Controls.Find("radioButtonSolidFill", true).Single()).Checked = true;
                    Assert.Equal(FillType.Solid, picture.Appearance.FillType);
                    file.Story.Undo();
                    Assert.Equal(before, picture.Appearance.FillType);
                }
            });
        }

        // A picture's outline with flat ends: the pen the appearance painter makes for it, with the
        // picture as its callback, has flat caps.
        [Fact]
        public void TheOutlinePenOfAShapeHasTheCapTypeOfItsLineStyle()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var picture = CommandTests.AddPicture(slide, new RectangleF(100, 50, 80, 40));
                picture.Appearance.LineStyle.LineCapType = CapType.Flat;
                using (var pen = new Pen(Color.Black, 3))
                {
                    AppearancePainter.SetPen(pen, System.Drawing.Drawing2D.PenAlignment.Center, picture.Appearance.LineStyle, picture);
                    Assert.Equal(System.Drawing.Drawing2D.LineCap.Flat, pen.StartCap);
                    Assert.Equal(System.Drawing.Drawing2D.LineCap.Flat, pen.EndCap);
                }
            });
        }

        [Fact]
        public void PictureBlendModesOfThePictureTabPaintThePicture()
        {
            using (var bitmap = new Bitmap(2, 1))
            {
                bitmap.SetPixel(0, 0, Color.FromArgb(200, 100, 50));
                bitmap.SetPixel(1, 0, Color.FromArgb(10, 20, 30));

                BlendMode.Subtract.Create().Apply(bitmap, Color.FromArgb(60, 60, 60));
                Assert.Equal(Color.FromArgb(140, 40, 0).ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(0, 0, 0).ToArgb(), bitmap.GetPixel(1, 0).ToArgb());

                // Lighter colour keeps, pixel by pixel, whichever of picture and colour is lighter.
                BlendMode.LighterColor.Create().Apply(bitmap, Color.FromArgb(50, 50, 50));
                Assert.Equal(Color.FromArgb(140, 40, 0).ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(50, 50, 50).ToArgb(), bitmap.GetPixel(1, 0).ToArgb());
            }
        }

        // The shadow gallery's perspective presets can be picked when the selection supports
        // perspective shadows, and not when it doesn't.
        [Fact]
        public void PerspectiveShadowPresetsAreEnabledOnlyWhenTheSelectionSupportsThem()
        {
            foreach (var support in new[] { BoolState.True, BoolState.False })
            {
                using (var popup = new ShadowRibbonPopup(new ShadowSupportContext(support)))
                {
                    popup.PopulatePopup();
                    var button = popup.Gallery.Items.OfType<ShadowGalleryButton>()
                        .Single(b => b.Preset == ShadowPreset.PerspectiveDiagonalUpperLeft);
                    Assert.Equal(support == BoolState.True, button.Enabled);
                }
            }
        }

        private sealed class ShadowSupportContext : IFormatterContext
        {
            private readonly BoolState support;

            public ShadowSupportContext(BoolState support)
            {
                this.support = support;
            }

            public BoolState SupportsEffect(VisualEffect effect) => support;

            public ShadowPreset ShadowPreset { get; set; }

            public ReflectionType ReflectionType { get; set; }

            public GlowType GlowType { get; set; }

            public SoftEdgeType SoftEdgeType { get; set; }

            public IAppearance GetAppearance(IShape shape) => shape.Appearance;
        }
    }
}
