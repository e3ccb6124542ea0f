using System;
using System.Linq;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Authoring
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class QuestionBankDrawTests
    {
        private readonly ProductContainerFixture fixture;

        public QuestionBankDrawTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A slide drawing from the story's question bank, as the draw-from-bank panel makes it: the
        // player draws from the bank's questions in the panel's order, without the one excluded
        // from the draw; a draw kept in step with its bank takes all the bank's questions and the
        // bank's draw count.
        [Fact]
        public void ADrawSlideDrawsFromItsBanksQuestions()
        {
            InNewStory(file =>
            {
                var bank = Assert.Single(file.Story.QuizManager.QuestionBanks.OfType<ElbeLia.Quiz.IQuestionBankScene>());
                var questions = Enumerable.Range(0, 3).Select(_ => bank.Slides.New()).ToList();
                var draw = new ElbeLia.Quiz.QuestionBankSlide(ProjectProvider.CurrentScene.Slides);
                ProjectProvider.CurrentScene.Slides.Add(draw);
                draw.Randomize = true;
                draw.IncludeCount = 1;
                draw.QuestionBankID = bank.Guid;
                var drawn = draw.GetQuestions();
                drawn.Clear();
                foreach (var question in new[] { questions[2], questions[0], questions[1] })
                {
                    drawn.Add(new ElbeLia.Quiz.QuestionBankSlideQuestion(question) { ExcludeFromDraw = question == questions[1], IncludeInShuffle = true });
                }

                Assert.Equal(new[] { questions[2].UniqueKey, questions[0].UniqueKey }, draw.GetSlideRefs().Select(r => r.SlideId));
                Assert.Equal(1, draw.IncludeCount);

                bank.IncludeCount = 2;
                draw.PublishSynchedWithQuestionBank = true;
                Assert.Equal(questions.Select(q => q.UniqueKey), draw.GetSlideRefs().Select(r => r.SlideId));
                Assert.Equal(2, draw.IncludeCount);
            });
        }

        // The slide panel's info text for a draw kept in step with its bank: both the draw's random
        // order and its count are the bank's.
        [Fact]
        public void ASyncedDrawSlidesInfoShowsItsBanksRandomOrder()
        {
            InNewStory(file =>
            {
                var bank = Assert.Single(file.Story.QuizManager.QuestionBanks.OfType<ElbeLia.Quiz.IQuestionBankScene>());
                bank.Slides.New();
                var draw = new ElbeLia.Quiz.QuestionBankSlide(ProjectProvider.CurrentScene.Slides);
                ProjectProvider.CurrentScene.Slides.Add(draw);
                draw.QuestionBankID = bank.Guid;
                draw.Randomize = true;
                draw.IncludeCount = 1;
                bank.Randomize = false;
                bank.IncludeCount = 2;
                draw.PublishSynchedWithQuestionBank = true;

                Assert.Equal("Draw questions randomly: False\r\n\r\nInclude: \"2\" questions.\r\n", draw.GetQuestionBankInfo());
            });
        }

        // A new story with its scene current, as the program sets up the editor.
        private void InNewStory(Action<StoryFile> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var savedFactory = Zaldaren.Design.Instances.ClassFactory;
                var savedTimelineFactory = Zaldaren.Timeline.Model.Instances.ClassFactory;
                try
                {
                    var factory = new exClassFactory();
                    Zaldaren.Design.Instances.ClassFactory = factory;
                    Zaldaren.Timeline.Model.Instances.ClassFactory = factory;
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    ProjectProvider.CurrentScene = file.Story.Scenes.Single();
                    test(file);
                    ProjectFile.Current?.Close();
                }
                finally
                {
                    Zaldaren.Design.Instances.ClassFactory = savedFactory;
                    Zaldaren.Timeline.Model.Instances.ClassFactory = savedTimelineFactory;
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
