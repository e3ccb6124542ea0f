using System;
using System.IO;
using System.Linq;
using ElbeLia;
using ElbeLia.Packaging.Templates.Model;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.Design;
using Zaldaren.IO;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.AuthoringStart
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class TemplatePackagingTests
    {
        private readonly ProductContainerFixture fixture;

        public TemplatePackagingTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The template packaging dialog's job: the slides of the 4:3 and 16:9 stories of a template are
        // gathered, checked against each other and packed, with both story files, into the package the
        // content library reads: each story under its aspect ratio's entry, and the slides paired by id.
        [Fact]
        public void BothStoriesOfATemplateArePackagedWithTheirSlidesPaired()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    var fourThreeSlides = TemplateSlidesOfANewStory(2);
                    var sixteenNineSlides = TemplateSlidesOfANewStory(2);
                    Assert.Equal(SlideValidationFailureReason.None, new SlideValidator().Validate(fourThreeSlides, sixteenNineSlides).Reason);

                    var fourThree = Path.Combine(folder, "course.story");
                    var sixteenNine = Path.Combine(folder, "course-wide.story");
                    File.WriteAllBytes(fourThree, new byte[] { 1, 2, 3 });
                    File.WriteAllBytes(sixteenNine, new byte[] { 4, 5 });
                    var destination = Path.Combine(folder, "course_template.zip");
                    new TemplatePackager(System.Reactive.Observer.Create<int>(_ => { }), fourThree, sixteenNine, new ZipStreamContainerFactory(), Zaldaren.Configuration.Instances.FileSystem)
                        .Package(fourThreeSlides, sixteenNineSlides, destination);

                    using (var stream = File.OpenRead(destination))
                    using (var package = new ZipStreamContainerFactory().Open(stream, TemplateFileFactory.TemplatePassword))
                    {
                        Assert.Equal(new byte[] { 1, 2, 3 }, Read(package, TemplateFileFactory.FourThreePackageFileName));
                        Assert.Equal(new byte[] { 4, 5 }, Read(package, TemplateFileFactory.SixteenNinePackageFileName));
                        var pairs = JArray.Parse(System.Text.Encoding.UTF8.GetString(Read(package, TemplatePackager.SlidesEntryName)));
                        Assert.Equal(fourThreeSlides.Select(s => s.Id.ToString()), pairs.Select(p => (string)p["four_three_id"]));
                        Assert.Equal(sixteenNineSlides.Select(s => s.Id.ToString()), pairs.Select(p => (string)p["sixteen_nine_id"]));
                    }
                }
                finally
                {
                    ProjectFile.Current = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                    Directory.Delete(folder, true);
                }
            }
        }

        // The template slides of a new story with the given number of slides, gathered as the
        // packaging dialog gathers them (scene slides, then question bank slides).
        private static System.Collections.Generic.IList<ITemplateSlide> TemplateSlidesOfANewStory(int slides)
        {
            var file = new StoryFile();
            ProjectFile.Current = file;
            Assert.True(file.Create(null));
            var command = new ElbeLia.Commands.NewSlideCommand();
            for (var i = 0; i < slides; i++)
            {
                command.Update();
                command.Execute(Array.Empty<object>());
            }

            var story = file.Story;
            var templateSlides = new TemplateSlides(
                story.Scenes.SelectMany(scene => scene.Slides.OfType<ISlide>()),
                story.QuizManager.QuestionBanks.SelectMany(bank => bank.Slides.OfType<ISlide>()),
                new TemplateSlideFactory()).ToList();
            Assert.Equal(story.Scenes.SelectMany(scene => scene.Slides).Select(slide => slide.Guid), templateSlides.Select(slide => slide.Id));
            file.Close();
            return templateSlides;
        }

        private static byte[] Read(IReadableStreamContainer package, string entryName)
        {
            using (var entry = package.FindEntry(entryName, true).Open())
            using (var copy = new MemoryStream())
            {
                entry.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
