using System.Linq;
using System.Threading;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.AccessibilityChecker;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.AuthoringStart
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class AccessibilityCheckTests
    {
        private readonly ProductContainerFixture fixture;

        public AccessibilityCheckTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The accessibility check as the program's module registers it: the story part's checkers
        // (their alt-text ones take the AI alt-text service) and the design part's, over a new story.
        [Fact]
        public void TheCheckReportsANewStorysFailedChecks()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.RegisterModule(new ElbeLia.Accessibility.Checkers.AccessibilityModule());
                b.RegisterType<ElbeLia.Ai.AltText.Services.AiAltTextGenerationService>().SingleInstance().AsImplementedInterfaces();
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(System.Array.Empty<object>());

                    var issues = scope.Resolve<IGetPotentialIssues>().GetPotentialIssues(CancellationToken.None);

                    // The story part's checkers (only failed checks are listed): the project's player
                    // without modern text, and the new slide advancing by itself.
                    Assert.Contains(issues, i => i.Code == IssueCode.A11yIssueMissingModernText);
                    var advances = Assert.Single(issues, i => i.Code == IssueCode.A11yIssueSlideAdvancesAutomatically);
                    Assert.Same(file.Story.Scenes.SelectMany(s => s.Slides).Single(), advances.Slide);
                    file.Close();
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
