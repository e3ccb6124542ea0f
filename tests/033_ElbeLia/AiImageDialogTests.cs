using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using ElbeLia.AI.Utils;
using ElbeLia.Ai.Images.ViewModel;
using Xunit;
using Zaldaren.Design.Ai;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// The AI image dialog's request and result, through its view model over an AI Connect image
    /// route stand-in that makes pictures of the asked size, served from a local address.
    /// </summary>
    public sealed class AiImageDialogTests
    {
        // The description, format and custom style go into the request; the picked images come back
        // at the asked size with what they were generated from.
        [Fact]
        public void GeneratedImagesArePickedWithTheirRequest()
        {
            using var service = new ImageService();
            var aiConnect = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAiConnect>(service);
            using var viewModel = new AiImageDialogViewModel(aiConnect, new AiConnectImagesHelper(aiConnect), "project-1", isReplace: false, multiSelect: true)
            {
                Description = "  A lighthouse at dawn ",
                CustomStyle = "watercolour",
                SelectedSize = AiImageSize.Landscape,
            };

            viewModel.GenerateAsync().GetAwaiter().GetResult();
            viewModel.Images[1].IsSelected = true;
            viewModel.Images[3].IsSelected = true;
            using var results = viewModel.GetResults();

            var request = Assert.Single(service.Requests);
            Assert.Equal(("A lighthouse at dawn", "1536x1024", "watercolour", AiImageDialogViewModel.ImageCount, "project-1"), request);
            Assert.Equal(AiImageDialogViewModel.ImageCount, viewModel.Images.Count);
            Assert.Equal(new[] { service.Address + "1536x1024/1", service.Address + "1536x1024/3" }, results.Select(result => result.DownloadUrl).ToArray());
            Assert.All(results, result => Assert.Equal(new Size(1536, 1024), result.Image.Size));
            Assert.Equal("A lighthouse at dawn", results.GenerationData.Description);
            Assert.Equal("landscape", results.GenerationData.FormatId);
            Assert.Equal(AiImageStyle.CustomImageStyle.GetIdAttribute(), results.GenerationData.StyleId);
        }

        // With a single pick (replacing a picture), picking another image unpicks the first.
        [Fact]
        public void ASinglePickKeepsOnlyTheLastImage()
        {
            using var service = new ImageService();
            var aiConnect = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAiConnect>(service);
            using var viewModel = new AiImageDialogViewModel(aiConnect, new AiConnectImagesHelper(aiConnect), "project-1", isReplace: true, multiSelect: true)
            {
                Description = "A red kite",
            };

            viewModel.GenerateAsync().GetAwaiter().GetResult();
            viewModel.Images[0].IsSelected = true;
            viewModel.Images[2].IsSelected = true;
            using var results = viewModel.GetResults();

            Assert.Equal(new[] { service.Address + "1024x1024/2" }, results.Select(result => result.DownloadUrl).ToArray());
            Assert.False(viewModel.Images[0].IsSelected);
        }

        // A refused request leaves no images and names why.
        [Fact]
        public void AFailedRequestShowsItsError()
        {
            using var service = new ImageService { Refuse = true };
            var aiConnect = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAiConnect>(service);
            using var viewModel = new AiImageDialogViewModel(aiConnect, new AiConnectImagesHelper(aiConnect), "project-1", isReplace: false, multiSelect: false)
            {
                Description = "A storm",
            };

            viewModel.GenerateAsync().GetAwaiter().GetResult();

            Assert.Empty(viewModel.Images);
            Assert.Equal(new[] { AiImageErrorType.Timeout }, viewModel.Errors.ToArray());
            Assert.Empty(viewModel.GetResults());
        }

        /// <summary>
        /// AI Connect's image route: answers a request with as many addresses as images asked, each
        /// a picture of the asked size served on 127.0.0.1; any other call is not served.
        /// </summary>
        private sealed class ImageService : IInterceptor, IDisposable
        {
            private readonly HttpListener listener = new();

            public ImageService()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Address = $"http://127.0.0.1:{port}/";
                listener.Prefixes.Add(Address);
                listener.Start();
                _ = Task.Run(ServeAsync);
            }

            public string Address { get; }

            public bool Refuse { get; set; }

            public ConcurrentQueue<(string Prompt, string Size, string Style, int Count, string ResourceId)> Requests { get; } = new();

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name != nameof(IAiConnect.GetImagesAsync) || invocation.Arguments.Length != 6)
                {
                    throw new NotSupportedException(invocation.Method.Name);
                }

                var a = invocation.Arguments;
                Requests.Enqueue(((string)a[0], (string)a[1], (string)a[2], (int)a[3], (string)a[4]));
                invocation.ReturnValue = Refuse
                    ? Task.FromException<AiConnectImagesResponse>(new TimeoutException())
                    : Task.FromResult(new AiConnectImagesResponse
                    {
                        Outputs = Enumerable.Range(0, (int)a[3]).Select(i => $"{Address}{a[1]}/{i}").ToArray(),
                        Status = "success",
                    });
            }

            public void Dispose() => listener.Close();

            private async Task ServeAsync()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    var size = context.Request.Url!.Segments[1].TrimEnd('/').Split('x').Select(int.Parse).ToArray();
                    using var bitmap = new Bitmap(size[0], size[1]);
                    using var png = new MemoryStream();
                    bitmap.Save(png, ImageFormat.Png);
                    context.Response.ContentType = "image/png";
                    context.Response.ContentLength64 = png.Length;
                    await context.Response.OutputStream.WriteAsync(png.ToArray(), 0, (int)png.Length);
                    context.Response.Close();
                }
            }
        }
    }
}
