using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.ThreeSixtyCore
{
    /// <summary>
    /// Publishing to review as the service's publisher does it for a product's clients: the
    /// package and its thumbnail uploaded (Yurl), then the review item made from the two uploads.
    /// </summary>
    [Collection(ServiceContainerCollection.Name)]
    public sealed class ReviewPublishTests
    {
        private readonly ServiceContainerFixture fixture;

        public ReviewPublishTests(ServiceContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task ReviewItemIsPublishedWithTheUploadedPackage()
        {
            await fixture.Container.Resolve<ISignIn>().ExchangeCodeAsync(fixture.Service.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");
            var publisher = fixture.Container.Resolve<Func<Product, IReviewItemPublisher>>()(Product.Storyline);
            var package = new byte[] { 0x50, 0x4B, 3, 4, 9 };
            var thumbnail = new byte[] { 0x89, 0x50, 0x4E, 0x47 };

            // Each upload answers the package as the review item's arguments name it (key, MD5 checksum).
            var packageUpload = await UploadAsync(publisher, "course.zip", package);
            var thumbnailUpload = await UploadAsync(publisher, "thumbnail.png", thumbnail);
            var created = JObject.Parse(await publisher.CreateAsync(JsonConvert.SerializeObject(new
            {
                product = "storyline",
                project_id = "project-1",
                title = "Safety course",
                package = packageUpload,
                thumbnail = thumbnailUpload
            })));

            Assert.Equal("Safety course", (string)created["title"]);
            Assert.Equal(package, fixture.Service.GetUpload((string)packageUpload["key"]));
        }

        private async Task<JObject> UploadAsync(IReviewItemPublisher publisher, string fileName, byte[] content)
        {
            var path = Path.Combine(fixture.Home, fileName);
            File.WriteAllBytes(path, content);
            return JObject.Parse(await publisher.CreatePackageAsync(path, new Progress<int>(), CancellationToken.None));
        }
    }
}
