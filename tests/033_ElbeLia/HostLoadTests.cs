using System.Threading.Tasks;
using Autofac;
using ElbeLia;
using ElbeLia.Forms;
using ElbeLia.Import.Quizmaker;
using ElbeLia.Runtime.Remoting;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Tests.DesktopService;
using Zaldaren.Tests.Foundation;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.Tests.AuthoringStart
{
    /// <summary>
    /// The program's host (Host.Load, as the COM automation's HostLoader calls it: without the
    /// command load) over the program's modules, with the 360 desktop service started as its own
    /// process for the 360 facade to connect to.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class HostLoadTests
    {
        private readonly ProductContainerFixture fixture;

        public HostLoadTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task TheHostConnectsThe360FacadeAndSetsTheStoryRules()
        {
            var saved = ContainerFactoryBase.Container;
            var savedApplicationRules = Rules.ApplicationRules;
            var savedUserInterfaceRules = Rules.UserInterfaceRules;
            var savedProjectRules = ProjectFile.ProjectRules;
            var savedQuizImportRules = QuizImport.QuizImportRules;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var service = new DesktopServiceProcess())
            using (var client = await service.BeginClientScopeAsync(fixture.Container))
            using (var scope = client.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                // The service's own stream and process, as the client scope joins them (the
                // facade's module registers the program's).
                b.RegisterType<JsonRpcConfigurationFactory>().AsImplementedInterfaces().SingleInstance();
                b.Register(_ => client.Resolve<IRemotingService>()).As<IRemotingService>();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    Assert.True(Host.Load(false));

                    Assert.NotNull(Factory.Connection);
                    Assert.IsType<StorylineApplicationRules>(Rules.ApplicationRules);
                    Assert.IsType<StorylineUserInterfaceRules>(Rules.UserInterfaceRules);
                    Assert.IsType<StorylineProjectRules>(ProjectFile.ProjectRules);
                    Assert.IsType<StorylineQuizImportRules>(QuizImport.QuizImportRules);
                    // The program's document image, which the auto-recovery form's file entries show.
                    Assert.NotNull(Zaldaren.Windows.Forms.ZaldarenApplication.Doc16);
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                    Rules.ApplicationRules = savedApplicationRules;
                    Rules.UserInterfaceRules = savedUserInterfaceRules;
                    ProjectFile.ProjectRules = savedProjectRules;
                    QuizImport.QuizImportRules = savedQuizImportRules;
                    // The facade is set once per process; its connection ends with this service,
                    // so later tests find it unset again.
                    foreach (var property in typeof(Factory).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                    {
                        property.SetValue(null, property.PropertyType.IsValueType ? System.Activator.CreateInstance(property.PropertyType) : null);
                    }
                }
            }
        }
    }
}
