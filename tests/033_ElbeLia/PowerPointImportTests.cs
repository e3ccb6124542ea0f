using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Autofac;
using DocumentFormat.OpenXml.Packaging;
using ElbeLia;
using ElbeLia.Import.Common;
using ElbeLia.Import.PowerPoint;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Tests.Foundation;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Zaldaren.Tests.Import
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class PowerPointImportTests
    {
        private readonly ProductContainerFixture fixture;

        public PowerPointImportTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A .pptx imported through the program's PowerPoint importer: its slide arrives in the story's
        // scene, named after its title, with its picture.
        [Fact]
        public void APresentationsSlideArrivesInTheStoryWithItsTitleAndPicture()
        {
            var path = Path.Combine(fixture.LogsDirectory, "deck.pptx");
            WritePresentation(path, "Welcome");
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(RegisterProgramModules))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    // As the program and the command line's import set up the editor's slide timeline.
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var scene = file.Story.Scenes.First();
                    var importer = new PowerPointImporter();
                    var viewData = importer.FetchSlideSelectionInfo(path, null);
                    Assert.Equal(FetchSlidesResult.Success, viewData.Status);
                    var size = new Size(960, 720);
                    var resize = new ImportResizeOptions(size, size, false, Zaldaren.Enums.ResizeMode.Scale, Zaldaren.Enums.ResizeFillAnchor.MiddleCenter, false, Rectangle.Empty, [], false);
                    // As the provider's Import runs it for the chosen slides, without the window's import context.
                    Assert.Equal(ImportResult.Success, importer.ImportSlides(path, scene, resize, null, null));
                    var slide = Assert.Single(scene.Slides);
                    Assert.Equal("Welcome", slide.Name);
                    Assert.Contains(slide.Shapes, shape => shape is Zaldaren.Design.Shapes.IPictureShape);
                    file.Close();
                }
                finally
                {
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        // A presentation that another program holds open for reading still has its slides listed.
        [Fact]
        public void APresentationHeldOpenForReadingElsewhereHasItsSlidesListed()
        {
            var path = Path.Combine(fixture.LogsDirectory, "held " + Guid.NewGuid().ToString("N") + ".pptx");
            WritePresentation(path, "Welcome");
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using var viewData = new PowerPointImporter().FetchSlideSelectionInfo(path, null);
                Assert.Equal(FetchSlidesResult.Success, viewData.Status);
                Assert.Equal("Welcome", Assert.Single(viewData.Items).Name);
            }
        }

        // A straight motion path's dotted decimals read the same on a machine whose culture writes
        // decimals with a comma: half the slide's width and a quarter of its height.
        [Fact]
        public void ALinePathsDottedDecimalsAreReadAlikeInACommaCulture()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var bounds = ElbeLia.Import.PowerPoint.MotionPaths.MotionPathHelper.LocationFromVml(
                    Zaldaren.Design.Animations.ShapeMotionAnimation.Lines, "M 0 0 L 0.5 0.25 E", new Size(960, 540));
                Assert.Equal(new RectangleF(0, 0, 480, 135), bounds);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        // A paragraph level with no bullet element of its own, under a level numbered "1)", keeps
        // the parent's numbering and its right parenthesis.
        [Fact]
        public void ALevelWithoutABulletKeepsItsParentsNumberingPunctuation()
        {
            var parent = new ElbeLia.Import.PowerPoint.Text.BulletImport(
                new A.Level1ParagraphProperties(new A.AutoNumberedBullet { Type = A.TextAutoNumberSchemeValues.ArabicParenR }));
            var child = new ElbeLia.Import.PowerPoint.Text.BulletImport(new A.Level2ParagraphProperties());

            var format = ElbeLia.Import.PowerPoint.Text.BulletImport.Inherited(parent, child).NumberingFormat;

            Assert.Equal(Zaldaren.Text.Numbering.Arabic, format.Numbering);
            Assert.Equal(Zaldaren.Text.NumberingStyle.RightParenthesis, format.NumberingStyle);
        }

        // The modules that the program's container factory and module register (those in the build; none
        // that need WPF at run time), over the product container.
        private void RegisterProgramModules(ContainerBuilder b)
        {
            b.RegisterModule(new Zaldaren.Windows.Forms.IntermediateModule(null, null));
            b.RegisterModule(new Zaldaren.ErrorReporting.MinimalErrorReporterStartupModule(Zaldaren.Model.Product.Storyline, true, new Logs(fixture.LogsDirectory), "Storyline", "Storyline"));
            b.RegisterModule(new Zaldaren.ErrorReporting.MinimalErrorReporterModule(isDev: false));
            b.RegisterModule(new Zaldaren.Analytics.MinimalAnalyticsModule());
            b.RegisterType<Zaldaren.TimerFactory>().AsImplementedInterfaces();
            b.RegisterType<Zaldaren.IO.RubyCaseJsonConvertSerializer>().As<Zaldaren.IO.ISerializer>().SingleInstance();
            b.RegisterModule<Zaldaren.ThreeSixty.Facade.Module>();
            // 020's module registers these two with WPF dialog hooks, which Mono can't load.
            b.RegisterType<Zaldaren.Windows.Forms.DesktopServiceConnectionMessageHandler>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<Zaldaren.Windows.Forms.LinkMessageBoxWrapper>().AsImplementedInterfaces().SingleInstance();
            b.RegisterModule<Zaldaren.Design.Module>();
            b.RegisterModule(new Zaldaren.ThreeSixty.Model.Module());
            b.RegisterModule(new Zaldaren.ThreeSixty.Common.Module());
            b.RegisterModule(new Zaldaren.ThreeSixty.Common.StorylineModule());
            b.RegisterType<ElbeLia.CloudManager.CloudProjectAvailability>().As<ElbeLia.CloudManager.ICloudProjectAvailability>().SingleInstance();
            b.RegisterType<ElbeLia.Internal.StorylineDesktopServiceConfiguration>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<Zaldaren.ThreeSixty.Common.Service.StorylineJsonRpcConfigurationFactory>().AsImplementedInterfaces().SingleInstance();
            b.RegisterType<ElbeLia.Internal.InProductContent>().As<IInProductContent>().SingleInstance();
        }

        private sealed class Logs(string path) : Zaldaren.Diagnostics.ILogsDirectory
        {
            public string Path { get; } = path;
            public string MachinePath => Path;
            public string UserPath => Path;
            public string PresenterPath => Path;
            public string WindowsEventLogsPath => Path;
        }

        private static void WritePresentation(string path, string title)
        {
            using var document = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation);
            var presentationPart = document.AddPresentationPart();
            var slidePart = presentationPart.AddNewPart<SlidePart>("rId2");
            var layoutPart = slidePart.AddNewPart<SlideLayoutPart>("rId1");
            var masterPart = layoutPart.AddNewPart<SlideMasterPart>("rId1");
            masterPart.AddPart(layoutPart, "rId1");
            presentationPart.AddPart(masterPart, "rId1");
            var themePart = masterPart.AddNewPart<ThemePart>("rId2");
            presentationPart.AddPart(themePart, "rId3");
            var imagePart = slidePart.AddImagePart(ImagePartType.Png, "rId3");
            using (var bitmap = new Bitmap(8, 8))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                imagePart.FeedData(stream);
            }

            themePart.Theme = new A.Theme(new A.ThemeElements(
                new A.ColorScheme(Color<A.Dark1Color>("000000"), Color<A.Light1Color>("FFFFFF"), Color<A.Dark2Color>("44546A"), Color<A.Light2Color>("E7E6E6"),
                    Color<A.Accent1Color>("4472C4"), Color<A.Accent2Color>("ED7D31"), Color<A.Accent3Color>("A5A5A5"), Color<A.Accent4Color>("FFC000"),
                    Color<A.Accent5Color>("5B9BD5"), Color<A.Accent6Color>("70AD47"), Color<A.Hyperlink>("0563C1"), Color<A.FollowedHyperlinkColor>("954F72")) { Name = "c" },
                new A.FontScheme(new A.MajorFont(new A.LatinFont { Typeface = "Arial" }, new A.EastAsianFont { Typeface = "" }, new A.ComplexScriptFont { Typeface = "" }),
                    new A.MinorFont(new A.LatinFont { Typeface = "Arial" }, new A.EastAsianFont { Typeface = "" }, new A.ComplexScriptFont { Typeface = "" })) { Name = "f" },
                new A.FormatScheme(new A.FillStyleList(Solid(), Solid(), Solid()), new A.LineStyleList(new A.Outline(Solid()), new A.Outline(Solid()), new A.Outline(Solid())),
                    new A.EffectStyleList(new A.EffectStyle(new A.EffectList()), new A.EffectStyle(new A.EffectList()), new A.EffectStyle(new A.EffectList())),
                    new A.BackgroundFillStyleList(Solid(), Solid(), Solid())) { Name = "s" })) { Name = "t" };
            masterPart.SlideMaster = new P.SlideMaster(new P.CommonSlideData(ShapeTree()),
                new P.ColorMap { Background1 = A.ColorSchemeIndexValues.Light1, Text1 = A.ColorSchemeIndexValues.Dark1, Background2 = A.ColorSchemeIndexValues.Light2, Text2 = A.ColorSchemeIndexValues.Dark2,
                    Accent1 = A.ColorSchemeIndexValues.Accent1, Accent2 = A.ColorSchemeIndexValues.Accent2, Accent3 = A.ColorSchemeIndexValues.Accent3, Accent4 = A.ColorSchemeIndexValues.Accent4,
                    Accent5 = A.ColorSchemeIndexValues.Accent5, Accent6 = A.ColorSchemeIndexValues.Accent6, Hyperlink = A.ColorSchemeIndexValues.Hyperlink, FollowedHyperlink = A.ColorSchemeIndexValues.FollowedHyperlink },
                new P.SlideLayoutIdList(new P.SlideLayoutId { Id = 2147483649U, RelationshipId = "rId1" }));
            layoutPart.SlideLayout = new P.SlideLayout(new P.CommonSlideData(ShapeTree()));
            var titleShape = new P.Shape(
                new P.NonVisualShapeProperties(new P.NonVisualDrawingProperties { Id = 2U, Name = "Title" }, new P.NonVisualShapeDrawingProperties(),
                    new P.ApplicationNonVisualDrawingProperties(new P.PlaceholderShape { Type = P.PlaceholderValues.Title })),
                new P.ShapeProperties(),
                new P.TextBody(new A.BodyProperties(), new A.Paragraph(new A.Run(new A.Text(title)))));
            var picture = new P.Picture(
                new P.NonVisualPictureProperties(new P.NonVisualDrawingProperties { Id = 3U, Name = "Picture" }, new P.NonVisualPictureDrawingProperties(), new P.ApplicationNonVisualDrawingProperties()),
                new P.BlipFill(new A.Blip { Embed = "rId3" }, new A.Stretch(new A.FillRectangle())),
                new P.ShapeProperties(new A.Transform2D(new A.Offset { X = 914400, Y = 1828800 }, new A.Extents { Cx = 914400, Cy = 914400 }), new A.PresetGeometry { Preset = A.ShapeTypeValues.Rectangle }));
            slidePart.Slide = new P.Slide(new P.CommonSlideData(ShapeTree(titleShape, picture)));
            presentationPart.Presentation = new P.Presentation(
                new P.SlideMasterIdList(new P.SlideMasterId { Id = 2147483648U, RelationshipId = "rId1" }),
                new P.SlideIdList(new P.SlideId { Id = 256U, RelationshipId = "rId2" }),
                new P.SlideSize { Cx = 9144000, Cy = 6858000 },
                new P.NotesSize { Cx = 6858000, Cy = 9144000 });
        }

        private static T Color<T>(string rgb) where T : DocumentFormat.OpenXml.OpenXmlCompositeElement, new()
        {
            var color = new T();
            color.Append(new A.RgbColorModelHex { Val = rgb });
            return color;
        }

        private static A.SolidFill Solid() => new(new A.SchemeColor { Val = A.SchemeColorValues.PhColor });

        private static P.ShapeTree ShapeTree(params DocumentFormat.OpenXml.OpenXmlElement[] shapes)
        {
            var tree = new P.ShapeTree(
                new P.NonVisualGroupShapeProperties(new P.NonVisualDrawingProperties { Id = 1U, Name = "" }, new P.NonVisualGroupShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties()),
                new P.GroupShapeProperties(new A.TransformGroup(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = 0, Cy = 0 }, new A.ChildOffset { X = 0, Y = 0 }, new A.ChildExtents { Cx = 0, Cy = 0 })));
            tree.Append(shapes);
            return tree;
        }
    }
}
