using System;
using System.Linq;
using System.Text.Json;
using Autofac;
using ElbeLia.Ai;
using ElbeLia.Ai.Export;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// The project as the AI assistant's page asks for it to generate from (AiHostApi.GetProjectInputs):
    /// the text of each slide, with the slide's and scene's ids, and the export context.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class AiProjectExportTests
    {
        private readonly ProductContainerFixture fixture;

        public AiProjectExportTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void TheProjectIsExportedWithTheTextOfItsSlides()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                // As 033's container registers them: the text engine that text boxes lay out with, the story's services.
                b.RegisterModule<Zaldaren.Text.Forms.Module>();
                b.RegisterModule<ElbeLia.StoryModule>();
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new ElbeLia.CommandLineTimelineServiceProvider();
                try
                {
                    var file = new ElbeLia.StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    // The built-in players are not shipped here: the story gets its player as an opened story does, from
                    // the player part of its package, here one whose transcript (notes) tab is on.
                    var playerXml = "<player name=\"Default\" guid=\"31ee92c5-e2db-4f28-9f3b-cc6d39ca8867\" product=\"sl\" version=\"3\">" +
                        "<control_options><optiongroups><optiongroup name=\"sidebar\"><options><option name=\"transcript\" value=\"true\" /></options></optiongroup></optiongroups></control_options></player>";
                    using (var stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(playerXml)))
                    {
                        file.Story.PlayerData = file.Story.PlayersFactory.LoadPlayer(stream);
                    }

                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    command.Execute(Array.Empty<object>());
                    var slides = file.Story.Scenes.SelectMany(s => s.Slides).OrderBy(s => s.Index).ToList();
                    // A slide's notes (its text boxes' text needs WPF's text services, which Mono lacks).
                    slides[1].Note = "Plants make sugar from light";
                    var state = new StorylineStateData("Slide", file.Story.Guid, slides[1].Guid, 0, Array.Empty<Guid>(), 0, Array.Empty<Guid>(), 0, Array.Empty<Guid>(), false);

                    using var json = JsonDocument.Parse(AiProjectExporter.GetProjectInputs(state));

                    var context = json.RootElement.GetProperty("context");
                    Assert.Equal("Project", context.GetProperty("exportOption").GetString());
                    Assert.Equal(slides[1].Scene.Guid, Assert.Single(context.GetProperty("guids").EnumerateArray()).GetGuid());
                    Assert.Equal(slides[1].Guid, context.GetProperty("storylineState").GetProperty("currentSlideId").GetGuid());
                    // The slide with no words is left out.
                    var input = Assert.Single(json.RootElement.GetProperty("inputs").EnumerateArray());
                    Assert.Equal((slides[1].Guid, slides[1].Scene.Guid), (input.GetProperty("slideId").GetGuid(), input.GetProperty("sceneId").GetGuid()));
                    Assert.Contains("Plants make sugar from light", input.GetProperty("content").GetString());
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
    }
}
