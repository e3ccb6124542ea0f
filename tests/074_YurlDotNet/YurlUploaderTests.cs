using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;
using YurlDotNet;
using Zaldaren.Stubs.ThreeSixty;

namespace Zaldaren.Tests.Yurl
{
    public class YurlUploaderTests
    {
        private static async Task<string> SignInAsync(ThreeSixtyStandIn service)
        {
            using var http = new HttpClient();
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code",
                ["code"] = service.SignInUser("author@example.com"),
                ["client_id"] = "desktop"
            });
            var response = await http.PostAsync(new Uri(service.BaseAddress, "connect/token"), form);
            return (string)JObject.Parse(await response.Content.ReadAsStringAsync())["id_token"];
        }

        [Fact]
        public async Task UploadedFileIsStoredUnderItsKeyAndServedBack()
        {
            using var service = ThreeSixtyStandIn.Start();
            var token = await SignInAsync(service);
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            var content = new byte[70000];
            new Random(7).NextBytes(content);
            File.WriteAllBytes(path, content);
            try
            {
                var progress = new List<Tuple<long, long>>();
                var uploader = new YurlUploader(service.BaseAddress, "review/uploads", TimeSpan.FromSeconds(30));

                var result = await uploader.UploadAsync(token, path, new Progress<Tuple<long, long>?>(p => { lock (progress) progress.Add(p); }));

                var uploaded = Assert.IsType<YurlResponse>(result);
                Assert.StartsWith("review/uploads/", uploaded.Key);
                Assert.EndsWith(Path.GetFileName(path), uploaded.Key);
                Assert.Equal("application/zip", uploaded.Type);
                using var http = new HttpClient();
                Assert.Equal(content, await http.GetByteArrayAsync(uploaded.Uri));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task UploadWithATokenTheServiceDidNotIssueIsRefused()
        {
            using var service = ThreeSixtyStandIn.Start();
            var path = Path.GetTempFileName();
            try
            {
                var uploader = new YurlUploader(service.BaseAddress, "review/uploads", TimeSpan.FromSeconds(30));

                var result = await uploader.UploadAsync("not-a-token", path, new Progress<Tuple<long, long>?>());

                Assert.Equal(new YurlError(HttpStatusCode.Unauthorized), result);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
