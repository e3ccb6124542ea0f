using System;
using System.IO;
using System.Linq;
using Autofac;
using Castle.DynamicProxy;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.AuthoringStart
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class StartPageRecentProjectsTests
    {
        private readonly ProductContainerFixture fixture;

        public StartPageRecentProjectsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A project the main window adds to the recent list (as its AddToMru after a save or an open)
        // is listed on the program's start page under its name.
        [Fact]
        public void TheStartPageListsARecentProject()
        {
            var path = Path.Combine(fixture.LogsDirectory, "recent " + Guid.NewGuid().ToString("N") + ".story");
            File.WriteAllText(path, string.Empty);
            string[] listed = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                var saved = ContainerFactoryBase.Container;
                var savedCommands = Zaldaren.Windows.Forms.Instances.UICommands;
                using (var scope = fixture.Container.BeginLifetimeScope(b =>
                {
                    CreateStoryTests.RegisterProgramModules(b, fixture);
                    b.RegisterType<Zaldaren.IO.PathHelperService>().As<Zaldaren.IO.IPathHelper>().SingleInstance();
                }))
                {
                    ContainerFactoryBase.UpdateContainerForTests(scope);
                    // The program's command set, as its host loads it at start, holding the commands the
                    // page links to (the whole set needs WPF to load).
                    Zaldaren.Windows.Forms.Instances.UICommands = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<Zaldaren.Windows.Forms.Commands.IUICommands>(
                        new CommandSet(typeof(ElbeLia.Commands.StartRecordingCommand), typeof(ElbeLia.Commands.Slides.CreateNewProjectFromTeamSlidesCommand),
                            typeof(ElbeLia.Commands.PackageContentLibraryTemplate), typeof(ElbeLia.Commands.PackageContentLibraryCharacter)));
                    try
                    {
                        // Without cloud projects the main window gives the start page the default policy.
                        using (var page = new ElbeLia.Forms.StartPage(DefaultRecentProjectsPolicy.Instance, null))
                        {
                            ((IStartPage)page).AddToMRU(path);
                            page.RefreshRecentFilesShown();
                            listed = Links(page).Where(link => link.FileName != null).Select(link => link.FileName + "|" + link.Text).ToArray();
                            page.DeleteProjectFromMru(path);
                        }
                    }
                    finally
                    {
                        Zaldaren.Windows.Forms.Instances.UICommands = savedCommands;
                        ContainerFactoryBase.UpdateContainerForTests(saved);
                    }
                }
            }, null);

            Assert.Contains(path + "|" + Path.GetFileNameWithoutExtension(path), listed);
        }

        private static System.Collections.Generic.IEnumerable<StartPageLinkLabelPanel> Links(System.Windows.Forms.Control control) =>
            control.Controls.Cast<System.Windows.Forms.Control>().SelectMany(child => Links(child).Concat(child is StartPageLinkLabelPanel link ? new[] { link } : Array.Empty<StartPageLinkLabelPanel>()));

        /// <summary>The commands of the given classes, found by class and by command name.</summary>
        private sealed class CommandSet : IInterceptor
        {
            private readonly Zaldaren.Windows.Forms.ICommand[] commands;

            public CommandSet(params Type[] types)
            {
                commands = types.Select(type => (Zaldaren.Windows.Forms.ICommand)Activator.CreateInstance(type, true)).ToArray();
            }

            public void Intercept(IInvocation invocation)
            {
                switch (invocation.Method.Name)
                {
                    case "GetCommand" when invocation.Method.IsGenericMethod:
                        invocation.ReturnValue = commands.FirstOrDefault(invocation.GenericArguments[0].IsInstanceOfType);
                        break;
                    case "GetCommand":
                        invocation.ReturnValue = commands.FirstOrDefault(command => Zaldaren.Windows.Forms.CommandAttribute.GetName(command.GetType()) == (string)invocation.Arguments[0]);
                        break;
                    default:
                        throw new NotSupportedException(invocation.Method.Name);
                }
            }
        }
    }
}
