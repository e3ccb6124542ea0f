using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Autofac;
using ElbeLia;
using ElbeLia.Shapes.Interactions;
using Xunit;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Player;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Authoring
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class QuestionScoringTests
    {
        private readonly ProductContainerFixture fixture;

        public QuestionScoringTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A free-form pick-one question over two pictures (one marked correct in the form view),
        // followed by a result slide: the result slide's quiz takes the question slide before it,
        // and what the story publishes for the player scores it: the quiz passes at 80 percent of
        // its questions' points, the correct picture's answer is correct and worth the question's
        // points, the other is incorrect and worth none. Submitting the question without an answer
        // opens the player's invalid-answer prompt instead of judging it.
        [Fact]
        public void AQuizScoresItsQuestionAndPromptsForAnUnansweredOne()
        {
            InStory(file =>
            {
                var questionSlide = NewSlide(file);
                var right = Picture(questionSlide);
                var wrong = Picture(questionSlide);
                var question = ShapeFactory.Create<FreeFormPickOneInteraction>(questionSlide);
                foreach (var picture in new[] { right, wrong })
                {
                    var choice = (IInteractionFreeFormChoice)question.AddChoice();
                    choice.ShapeGuid = picture.Guid;
                    choice.GetScoringDataInstance().Correct = picture == right;
                }

                var resultSlide = NewSlide(file);
                ShapeFactory.Create<ResultsInteraction>(resultSlide);

                var quiz = Assert.IsType<ElbeLia.Quiz.Quiz>(Assert.Single(file.Story.QuizManager.GetQuizzes()));
                Assert.Equal(new[] { questionSlide.Guid }, quiz.GetQuestionIDs());
                Assert.All(new[] { quiz.ScorePointsGuid, quiz.ScorePctGuid, quiz.PassPointsGuid, quiz.PassPctGuid }, v => Assert.NotNull(file.Story.Variables.Find(v)));
                var service = PlayerService();
                var published = quiz.GetQuizObject(service);
                Assert.Equal(80, published.PassPercent);
                Assert.Equal(questionSlide.GetAbsoluteKey(file.Story), Assert.Single(published.SlideRefs).SlideId);

                var interaction = Publish(service, questionSlide);
                Assert.Equal(10, interaction.MaxPoints);
                // Each picture's answer is the one its pick evaluates to; any other response is the
                // catch-all incorrect answer.
                var answers = interaction.Answers.ToDictionary(a => a.Evaluate.Statements.Single() is bwEvalStatementEquals pick ? pick.ChoiceId : "other");
                Assert.Equal((eStatusType.correct, 10), (answers["choices.choice_" + right.UniqueKey].Status, answers["choices.choice_" + right.UniqueKey].Points));
                Assert.Equal((eStatusType.incorrect, 0), (answers["choices.choice_" + wrong.UniqueKey].Status, answers["choices.choice_" + wrong.UniqueKey].Points));
                Assert.Equal((eStatusType.incorrect, 0), (answers["other"].Status, answers["other"].Points));

                var submit = Assert.IsType<bwActIfThen>(question.GetSubmitAction(null, null));
                var prompt = Assert.IsType<bwActGotoAndPlay>(Assert.Single(submit.ElseActions.Actions));
                Assert.Equal("MessageWnd", prompt.TargetWindow);
            });
        }

        // A free-form drag-and-drop question over four pictures, each item paired with its target
        // in the form view: the items are what the learner drags and the targets where they drop;
        // what the story publishes judges the question correct, for its points, only when every
        // item lies on its own target, while a drop on any other target is still recorded.
        [Fact]
        public void ADragAndDropQuestionIsCorrectOnlyWithEachItemOnItsTarget()
        {
            InStory(file =>
            {
                var slide = NewSlide(file);
                var items = new[] { Picture(slide), Picture(slide) };
                var targets = new[] { Picture(slide), Picture(slide) };
                var question = ShapeFactory.Create<DragDropInteraction>(slide);
                for (var i = 0; i < items.Length; i++)
                {
                    var choice = (IInteractionFreeFormChoice)question.AddChoice();
                    choice.ShapeGuid = items[i].Guid;
                    choice.MatchShapeGuid = targets[i].Guid;
                }

                Assert.True(question.ShapeIsDragItem(items[1]) && question.ShapeIsDropTarget(targets[1]));
                Assert.False(question.ShapeIsDragItem(targets[0]) || question.ShapeIsDropTarget(items[0]));

                var interaction = Publish(PlayerService(), slide);
                // One answer holds every item's pair with its target and is worth the question's
                // points; any other set of drops falls to the catch-all incorrect answer.
                var answer = Assert.Single(interaction.Answers, a => a.Evaluate.Statements.All(e => e is bwEvalStatementPair));
                Assert.Equal(10, answer.Points);
                Assert.Equal(
                    items.Select((item, i) => ("statements.statement_" + targets[i].UniqueKey, "choices.choice_" + item.UniqueKey)),
                    answer.Evaluate.Statements.Cast<bwEvalStatementPair>().Select(p => (p.StatementId, p.ChoiceId)));
                var other = Assert.Single(interaction.Answers, a => a != answer);
                Assert.IsType<bwEvalStatementOther>(Assert.Single(other.Evaluate.Statements));
                Assert.Equal((eStatusType.incorrect, 0), (other.Status, other.Points));
                var recorded = interaction.ResponseDefinition.Actions.Actions.Cast<bwActIfThen>()
                    .SelectMany(a => a.ThenActions.Actions.Cast<bwActAddPairResponse>()).Select(r => (r.ValueA, r.ValueB));
                Assert.Equal(
                    (from item in items from target in targets select ("statements.statement_" + target.UniqueKey, "choices.choice_" + item.UniqueKey)).OrderBy(p => p),
                    recorded.OrderBy(p => p));
            });
        }

        // A question slide of the story's question bank, drawn by a slide of the story (a second
        // bank question left out of the draw): the story hands the publish its quiz manager as the
        // slide bank, which gives the drawn question slide, labelled for the publish's progress, as
        // the player slide the publisher builds the bank's slide objects from (its question's stage
        // object stops at known stop (b), see Publish below).
        [Fact]
        public void TheStorysSlideBankGivesItsDrawnQuestionSlidesToThePublish()
        {
            InStory(file =>
            {
                var bank = Assert.Single(file.Story.QuizManager.QuestionBanks.OfType<ElbeLia.Quiz.IQuestionBankScene>());
                var questionSlide = bank.Slides.New();
                var left = bank.Slides.New();
                var right = Picture(questionSlide);
                var question = ShapeFactory.Create<FreeFormPickOneInteraction>(questionSlide);
                var choice = (IInteractionFreeFormChoice)question.AddChoice();
                choice.ShapeGuid = right.Guid;
                choice.GetScoringDataInstance().Correct = true;

                var draw = new ElbeLia.Quiz.QuestionBankSlide(ProjectProvider.CurrentScene.Slides);
                ProjectProvider.CurrentScene.Slides.Add(draw);
                draw.QuestionBankID = bank.Guid;
                var drawn = draw.GetQuestions();
                drawn.Clear();
                drawn.Add(new ElbeLia.Quiz.QuestionBankSlideQuestion(questionSlide) { IncludeInShuffle = true });
                drawn.Add(new ElbeLia.Quiz.QuestionBankSlideQuestion(left) { ExcludeFromDraw = true, IncludeInShuffle = true });

                var service = PlayerService();
                var slideBank = file.Story.GetSlideBank(service);
                var slide = Assert.Single(slideBank.GetSlides(service));
                Assert.Same(questionSlide, slide);
                Assert.Equal(string.Format(ElbeLia.Properties.CaptureResources.Resources.QuestionLabel, 1, 1), slide.PublishString);

                Assert.Equal(questionSlide.UniqueKey, slide.GetSlideObject(service, slideBank.GetSlideBankObject(service)).Id);
            });
        }

        // The question as the publisher writes it into its slide's player object (the slide's own
        // object with its triggers, then the question's interaction; the question's stage object
        // before it exports its text box's metafile through the text engine: known stop (b)).
        private static bwInteraction Publish(IPlayerService service, ISlide slide)
        {
            var published = ((Slide)slide).GetSlideObject(service, null);
            return slide.Shapes.OfType<ElbeLia.Shapes.InteractionBase>().Single().GetInteractionObject(service, published, null);
        }

        private static ISlide NewSlide(StoryFile file)
        {
            var command = new ElbeLia.Commands.NewSlideCommand();
            command.Update();
            command.Execute(Array.Empty<object>());
            var slide = file.Story.Scenes.SelectMany(s => s.Slides).Last();
            ProjectProvider.CurrentSlide = slide;
            return slide;
        }

        // A picture inserted from a file, as the insert-picture command inserts it.
        private static IPictureShape Picture(ISlide slide)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            try
            {
                using (var bitmap = new Bitmap(40, 30))
                {
                    bitmap.Save(path, ImageFormat.Png);
                }
                return ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slide, path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The publish settings of a published course, in one language, with every slide in it.
        private static IPlayerService PlayerService() =>
            new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IPlayerService>(new PublishingEverySlide());

        private sealed class PublishingEverySlide : Castle.DynamicProxy.IInterceptor
        {
            private readonly Zaldaren.Bridgewater.Player.bwContent content = new Zaldaren.Bridgewater.Player.bwContent();

            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IPlayerService.UsesSlide))
                {
                    invocation.ReturnValue = true;
                }
                else if (invocation.Method.Name == "get_" + nameof(IPlayerService.Content))
                {
                    invocation.ReturnValue = content;
                }

                else if (invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void))
                {
                    invocation.ReturnValue = Activator.CreateInstance(invocation.Method.ReturnType);
                }
            }
        }

        private void InStory(Action<StoryFile> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.RegisterModule<Zaldaren.Text.Forms.Module>();
                // The player's button settings, as the program's module registers them.
                b.RegisterInstance(new PlayerButtonConfigurationsFactory().Create())
                    .As<System.Collections.Generic.IReadOnlyDictionary<string, Zaldaren.Design.Publish.Player.IPlayerButtonConfiguration>>();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    ProjectProvider.CurrentScene = file.Story.Scenes.Single();
                    test(file);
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
