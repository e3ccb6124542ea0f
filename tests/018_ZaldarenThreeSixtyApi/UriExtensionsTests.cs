using System;
using System.Collections.Generic;
using Xunit;
using Zaldaren.ThreeSixty.Api;

namespace Zaldaren.Tests.ThreeSixtyApi
{
    /// <summary>
    /// The query that a request's parameters are merged into (Client's requests, the clients'
    /// fixed parameters): a new parameter replaces one of its key, the others stay.
    /// </summary>
    public class UriExtensionsTests
    {
        private static readonly IList<KeyValuePair<string, string>> Page = new[] { new KeyValuePair<string, string>("page", "2") };

        [Fact]
        public void AQueryThatRepeatsAKeyKeepsBothValues()
        {
            var uri = new Uri("https://api.example.com/items?tag=a&tag=b").ApplyParameters(Page);

            Assert.Equal("?page=2&tag=a&tag=b", uri.Query);
        }

        [Fact]
        public void AQueryKeyWithoutAValueIsKept()
        {
            var uri = new Uri("items?draft", UriKind.Relative).ApplyParameters(Page);

            Assert.Equal("items?page=2&draft=", uri.OriginalString);
        }
    }
}
