using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.ThreeSixtyCore
{
    /// <summary>
    /// Stock media search through the service's searcher with the signed-in tokens, and a refused
    /// sign-in: a code the sign-in server does not know (or already redeemed) is refused, and the
    /// session stays signed out with invalid credentials.
    /// </summary>
    [Collection(ServiceContainerCollection.Name)]
    public sealed class StockMediaAndRefusalTests
    {
        private readonly ServiceContainerFixture fixture;

        public StockMediaAndRefusalTests(ServiceContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        private Task<ISession> ExchangeCodeAsync(string code) =>
            fixture.Container.Resolve<ISignIn>().ExchangeCodeAsync(code, null, "http://127.0.0.1/callback");

        [Fact]
        public async Task StockMediaSearchFindsTheStoredPhotoByItsName()
        {
            await ExchangeCodeAsync(fixture.Service.SignInUser("author@example.com"));
            using (var http = new HttpClient())
            {
                http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await fixture.Container.Resolve<ISignIn>().GetAccessTokenAsync());
                var photo = new byte[] { 1, 2, 3, 4 };
                string md5;
                using (var hash = MD5.Create())
                {
                    md5 = Convert.ToBase64String(hash.ComputeHash(photo));
                }

                var ticket = JObject.Parse(await http.GetStringAsync(new Uri(fixture.Service.BaseAddress, "files/yurl?keyPrefix=stock-media/photo&fileName=sunset-beach.jpg&md5=" + Uri.EscapeDataString(md5))));
                var content = new ByteArrayContent(photo);
                content.Headers.ContentMD5 = Convert.FromBase64String(md5);
                (await http.PutAsync((string)ticket["url"], content)).EnsureSuccessStatusCode();
            }

            var response = await fixture.Container.Resolve<IStockMediaSearcher>().SearchAsync("sunset", StockMediaType.Photo, 1, CancellationToken.None);

            Assert.EndsWith("/sunset-beach.jpg", Assert.Single(response.Results).Id);
            Assert.False(response.MoreResultsAvailable);
        }

        [Fact]
        public async Task CodeTheServerDoesNotKnowIsRefused()
        {
            var code = fixture.Service.SignInUser("author@example.com");
            await ExchangeCodeAsync(code);

            var session = await ExchangeCodeAsync(code);

            Assert.Equal(SignInResult.SignedOutInvalidCredentials, session.SignInResult);
        }
    }
}
