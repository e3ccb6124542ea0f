using System;
using Xunit;

namespace Zaldaren.Tests.Foundation
{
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
    }
}
