using System;
using System.IO.Pipes;
using System.Threading.Tasks;
using StreamJsonRpc;
using Xunit;

namespace Zaldaren.Tests.Foundation
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class SingleInstanceTests
    {
        [Fact]
        public void ASecondInstanceWithTheSameNamesSeesThatItIsNotFirst()
        {
            var firstInstanceName = "first-" + Guid.NewGuid().ToString("N");
            var activationName = "activation-" + Guid.NewGuid().ToString("N");

            using var first = new SingleInstance(new WaitHandleFactory(firstInstanceName, activationName));
            using var second = new SingleInstance(new WaitHandleFactory(firstInstanceName, activationName));

            Assert.False(first.IsAlreadyRunning);
            Assert.True(second.IsAlreadyRunning);
            Assert.True(new WaitHandleFactory(firstInstanceName, activationName).CheckFirstInstanceExists());
        }

        [Fact]
        public async Task TheFirstInstanceTakesTheArgumentsASecondInstanceSendsOverThePipe()
        {
            using var first = new SingleInstance(new WaitHandleFactory("first-" + Guid.NewGuid().ToString("N"), "activation-" + Guid.NewGuid().ToString("N")));
            _ = first.StartNamedPipeConnectionAsync(Array.Empty<string>());

            // What a second instance does before it exits: connect to the first's pipe and call
            // back with its command line.
            var pipeName = "7A28E975EBC7471FB50C9A7B2224BDF1" + Environment.UserDomainName + Environment.UserName;
            using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous))
            {
                await client.ConnectAsync(5000);
                await JsonRpc.Attach<IOidcData>(client).CallbackDataAsync(new[] { "zaldaren://signin?code=1" });
            }

            var received = ProductContainerFixture.OidcData.Received;
            Assert.Same(received, await Task.WhenAny(received, Task.Delay(5000)));
            Assert.Equal(new[] { "zaldaren://signin?code=1" }, received.Result);
        }
    }
}
