using System;
using System.Collections.Generic;
using System.IO;
using Autofac;
using Castle.DynamicProxy;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.Authoring
{
    /// <summary>
    /// The project jobs as the main window runs them: a failed open (OpenProject: StoryFile.LoadFromFile)
    /// checked as InternalOpenProject checks it (Command.CheckOpenResult).
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class ProjectJobsTests
    {
        private readonly ProductContainerFixture fixture;

        public ProjectJobsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A file that is no story package fails to open, and the author is told.
        [Fact]
        public void AFailedOpenIsReportedToTheAuthor()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".story");
            File.WriteAllText(path, "not a story");
            var shown = new List<string>();
            try
            {
                InProgram(b => b.RegisterInstance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IMessageBoxExService>(new Recorded(shown))), _ =>
                {
                    var result = new StoryFile().LoadFromFile(path);
                    Assert.False(Zaldaren.Design.Commands.Command.CheckOpenResult(result, path));
                    Assert.Equal(Zaldaren.Resources.Properties.Resources.ErrorOpeningProject, Assert.Single(shown));
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        private void InProgram(Action<ILifetimeScope> test) => InProgram(_ => { }, test);

        private void InProgram(Action<ContainerBuilder> register, Action<ILifetimeScope> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                register(b);
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    test(scope);
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        private sealed class Recorded : IInterceptor
        {
            private readonly List<string> shown;

            public Recorded(List<string> shown) => this.shown = shown;

            public void Intercept(IInvocation invocation)
            {
                shown.Add((string)invocation.Arguments[2]);
                invocation.ReturnValue = System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
