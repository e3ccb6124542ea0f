using System.Linq;
using System.Net;
using Xunit;
using Zaldaren.Media.Provider;

namespace Zaldaren.Tests.MediaProvider
{
    public class ImageResultCollectionTests
    {
        [Fact]
        public void AddMergesResultsAndTakesTheLaterPagesState()
        {
            var first = Page(HttpStatusCode.OK, "first", new ImageResult(), new ImageResult());
            var second = Page(HttpStatusCode.PartialContent, "second", new ImageResult());

            first.Add(second);
            first.Add(new ImageResultCollection());

            Assert.Equal(3, first.Results.Count);
            Assert.Same(second.Results.Single(), first[2]);
            Assert.Same(second.Cursor, first.Cursor);
            Assert.Equal(HttpStatusCode.PartialContent, first.ResponseStatus);
            Assert.Equal("first,second", first.ResponseDetails);
        }

        private static ImageResultCollection Page(HttpStatusCode status, string details, params ImageResult[] results)
        {
            var page = new ImageResultCollection { Cursor = new Cursor(), ResponseStatus = status, ResponseDetails = details };
            page.Results.AddRange(results);
            return page;
        }
    }
}
