using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Xunit;

namespace Zaldaren.Tests.InstallerService
{
    /// <summary>
    /// The rule behind "a second copy exits 1". Mono keeps named events inside one process, so two
    /// copies of the program never see each other here; two openings in one process do.
    /// </summary>
    public sealed class SingleCopyTests
    {
        [Fact]
        public void ASecondCopyFindsTheFirstCopysEvent()
        {
            var factory = new InstallerServiceWaitHandleFactory(new InstallerServiceConfiguration(true), new SubscriptionChannelInformation(new BuildConfigurationWrapper()));
            Assert.False(factory.CheckFirstInstanceExists());
            using (factory.CreateFirstInstance(out bool first))
            using (factory.CreateFirstInstance(out bool second))
            {
                Assert.True(first);
                Assert.False(second);
                Assert.True(factory.CheckFirstInstanceExists());
            }
        }
    }
}
