using ElbeLia.Internal.Moniker;
using Xunit;

namespace Zaldaren.Tests.AuthoringStart
{
    public sealed class StorylineLinkTests
    {
        [Fact]
        public void OnlyASingleAbsoluteStorylineLinkArgumentIsALink()
        {
            var link = StorylineMonikerRequest.Parse(new[] { "storyline://cloud/project/open?id=abc" });
            Assert.Equal(StorylineMonikerResult.Link, link.Result);
            Assert.Equal("cloud", link.Link!.Host);

            var extra = StorylineMonikerRequest.Parse(new[] { "storyline://cloud/project/open?id=abc", "/nosplash" });
            Assert.Equal(StorylineMonikerResult.Rejected, extra.Result);
            Assert.Equal(StorylineMonikerRejectionReason.MultipleArguments, extra.RejectionReason);

            var hostless = StorylineMonikerRequest.Parse(new[] { "storyline:foo" });
            Assert.Equal(StorylineMonikerRejectionReason.InvalidUri, hostless.RejectionReason);

            Assert.Equal(StorylineMonikerResult.None, StorylineMonikerRequest.Parse(new[] { "/import" }).Result);
        }
    }
}
