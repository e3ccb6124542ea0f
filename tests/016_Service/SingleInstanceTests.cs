using System.Threading;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Common.Service;
using Zaldaren.ThreeSixty.Remoting.Model;
using Xunit;

namespace Zaldaren.Tests.DesktopService
{
    /// <summary>
    /// The rule behind "a second start activates the first and exits", in one process: Mono keeps
    /// named events inside the process that made them, so two copies of the program never see
    /// each other here.
    /// </summary>
    public sealed class DesktopServiceSingleInstanceTests
    {
        [Fact]
        public void ASecondInstanceOfTheChannelFindsTheFirstAndActivatesIt()
        {
            var factory = new DesktopServiceWaitHandleFactory(new DesktopServiceConfiguration(true), new SubscriptionChannelInformation(new BuildConfigurationWrapper()));
            using (var activated = new ManualResetEventSlim())
            using (var first = new SingleInstance(factory))
            using (var second = new SingleInstance(factory))
            {
                first.ListenForActivationRequests(activated.Set);

                // Arguments are handed on, so the second copy's exit code is left alone here.
                second.Activate(new[] { "--activate" });

                Assert.False(first.IsAlreadyRunning);
                Assert.True(second.IsAlreadyRunning);
                Assert.True(activated.Wait(30000));
            }
        }
    }
}
