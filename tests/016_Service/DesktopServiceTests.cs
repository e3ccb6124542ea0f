using System;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Tests.Foundation;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Xunit;

namespace Zaldaren.Tests.DesktopService
{
    /// <summary>
    /// One copy of the desktop service runs at a time: every copy serves the same channel and pipe.
    /// </summary>
    [CollectionDefinition(Name)]
    public sealed class DesktopServiceCollection
    {
        public const string Name = "016 desktop service";
    }

    /// <summary>
    /// Calls to one running copy of the program from its clients' two transports; the JSON-RPC
    /// client is 007's, in a scope of the product container.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class DesktopServiceTests : IClassFixture<DesktopServiceProcess>
    {
        private readonly DesktopServiceProcess service;
        private readonly ProductContainerFixture products;

        public DesktopServiceTests(DesktopServiceProcess service, ProductContainerFixture products)
        {
            this.service = service;
            this.products = products;
        }

        [Fact]
        public async Task ARemotingClientGetsAFactoryThatAnswers()
        {
            var factory = await service.ConnectRemotingAsync();

            Assert.True(factory.IsAlive);
            Assert.Equal(new Version(1, 131, 39495, 0), factory.ServiceVersion);
        }

        /// <remarks>The template list is a per-client service: the client's Connect has said who it is.</remarks>
        [Fact]
        public async Task OverJsonRpcANewUserIsSignedOutWithNoAdminAndTheTemplateListIsServed()
        {
            using (var client = await service.BeginClientScopeAsync(products.Container))
            {
                var factory = client.Resolve<IFactory>();

                Assert.Equal(ConnectionResult.Success, factory.Connect());
                Assert.Null(await factory.SignIn.GetAccessTokenAsync());
                Assert.False((await client.Resolve<IAdminService>().GetAdminInfoAsync()).IsLoaded);
                Assert.Empty(factory.TemplateFactory.Library.Metas);
            }
        }
    }

    /// <summary>A copy of the program that is told to end.</summary>
    [Collection(DesktopServiceCollection.Name)]
    public sealed class DesktopServiceExitTests
    {
        [Fact]
        public async Task ClosingItsWindowEndsTheMessageLoopAndTheProcess()
        {
            using (var service = new DesktopServiceProcess())
            {
                Assert.True((await service.ConnectRemotingAsync()).IsAlive);

                await service.CloseWindowAsync();

                Assert.True(service.Process.WaitForExit(30000));
                Assert.Equal(0, service.Process.ExitCode);
                Assert.Contains("Zaldaren.ThreeSixty.Service cleanly exited", service.LogText);
            }
        }
    }
}
