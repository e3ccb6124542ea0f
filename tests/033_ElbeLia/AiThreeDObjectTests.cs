using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Autofac;
using Castle.DynamicProxy;
using ElbeLia.Ai.ThreeDObjects;
using ElbeLia.Ai.ThreeDObjects.ViewModel;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Ai.ThreeDObjects;
using Zaldaren.Design.ThreeDMedia;
using Zaldaren.Enums;
using Zaldaren.Tests.Foundation;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// The AI 3D object dialog's job through its view model (the dialog itself is WPF): a picture
    /// of the author's is sent to AI Connect's 3D route (a stand-in that answers with the address of
    /// a model made of the picture sent), the model comes back as a 3D asset of the story, and
    /// Insert hands that asset on. The engagement window that stands before the request is WPF: a
    /// launcher answering for it says whether the subscription allows the feature.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class AiThreeDObjectTests
    {
        private readonly ProductContainerFixture fixture;

        public AiThreeDObjectTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void APictureIsMadeIntoA3DAssetThatInsertHandsOn()
        {
            InNewStory(allowed: true, (viewModel, service, picture) =>
            {
                IThreeDObjectAsset previewed = null, inserted = null;
                var closed = false;
                viewModel.PreviewModel += (_, asset) => previewed = asset;
                viewModel.InsertModel += (_, asset) => inserted = asset;
                viewModel.RequestClose += (_, _) => closed = true;
                viewModel.IsImageTo3DSelected = true;
                viewModel.ImportedImages.Add(new ImportedImage(picture));

                Generate3D(viewModel);

                var sent = Assert.Single(service.Requests);
                Assert.Equal(new[] { SubscriptionFeatures.AiAssistant.Name }, service.FeaturesAsked.ToArray());
                using (var image = Image.FromStream(new MemoryStream(Convert.FromBase64String(sent))))
                {
                    Assert.Equal(new Size(320, 160), image.Size);
                }

                Assert.Equal(string.Empty, viewModel.ErrorMessage);
                Assert.NotNull(previewed);
                Assert.Same(previewed, ProjectProvider.Current.Assets.OfType<IThreeDObjectAsset>().Single());
                // Named after the picture, numbered as the program numbers new assets, with the model's extension.
                Assert.Equal("lighthouse 1.glb", previewed.DisplayName);
                Assert.True(previewed.IsHiddenIfNotUsed);
                Assert.Equal(new[] { picture }, ((AiImageToThreeDGenerationData)previewed.GenerationData).ImagePaths.ToArray());
                Assert.Equal(service.Models.Single(), previewed.GetBuffer());
                Assert.True(viewModel.InsertEnabled);

                viewModel.InsertCommand.Execute(null);

                Assert.Same(previewed, inserted);
                Assert.True(closed);
            });
        }

        // Generating again replaces the earlier model in the story rather than keeping both.
        [Fact]
        public void GeneratingAgainReplacesTheEarlierModel()
        {
            InNewStory(allowed: true, (viewModel, service, picture) =>
            {
                IThreeDObjectAsset previewed = null;
                viewModel.PreviewModel += (_, asset) => previewed = asset;
                viewModel.IsImageTo3DSelected = true;
                viewModel.ImportedImages.Add(new ImportedImage(picture));

                Generate3D(viewModel);
                var first = previewed;
                Generate3D(viewModel);

                Assert.Equal(2, service.Models.Count);
                Assert.NotSame(first, previewed);
                Assert.Same(previewed, ProjectProvider.Current.Assets.OfType<IThreeDObjectAsset>().Single());
            });
        }

        // Without the AI subscription nothing is sent and no asset is made.
        [Fact]
        public void WithoutTheSubscriptionNothingIsSent()
        {
            InNewStory(allowed: false, (viewModel, service, picture) =>
            {
                viewModel.IsImageTo3DSelected = true;
                viewModel.ImportedImages.Add(new ImportedImage(picture));

                Generate3D(viewModel);

                Assert.Equal(new[] { SubscriptionFeatures.AiAssistant.Name }, service.FeaturesAsked.ToArray());
                Assert.Empty(service.Requests);
                Assert.Empty(ProjectProvider.Current.Assets.OfType<IThreeDObjectAsset>());
                Assert.False(viewModel.InsertEnabled);
            });
        }

        /// <summary>Runs the view model's Generate 3D command to its end.</summary>
        private static void Generate3D(AiThreeDObjectViewModel viewModel)
        {
            var done = new TaskCompletionSource<bool>();
            var started = false;
            viewModel.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(AiThreeDObjectViewModel.IsLoading3D))
                {
                    started |= viewModel.IsLoading3D;
                    if (!viewModel.IsLoading3D)
                    {
                        done.TrySetResult(true);
                    }
                }
            };
            viewModel.Generate3DCommand.Execute(null);
            if (!started && !viewModel.IsLoading3D)
            {
                done.TrySetResult(true);
            }

            Assert.True(done.Task.Wait(TimeSpan.FromMinutes(2)), "the 3D generation did not end");
        }

        private void InNewStory(bool allowed, Action<AiThreeDObjectViewModel, ThreeDRoute, string> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var folder = Path.Combine(Path.GetTempPath(), "zaldaren-3d-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // No larger than the 512 pixels a picture is cut down to (the cut uses the Intel
            // primitives' resize, which the test run lacks).
            var picture = Path.Combine(folder, "lighthouse.png");
            using (var bitmap = new Bitmap(320, 160))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.SteelBlue);
                }

                bitmap.Save(picture, ImageFormat.Png);
            }

            using var service = new ThreeDRoute(allowed);
            var generator = new ProxyGenerator();
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                AuthoringStart.CreateStoryTests.RegisterProgramModules(b, fixture);
                b.RegisterInstance(generator.CreateInterfaceProxyWithoutTarget<IAiConnect>(service)).As<IAiConnect>();
                b.RegisterType<ElbeLia.AI.Utils.AiConnectImagesHelper>().AsSelf().SingleInstance();
                b.RegisterInstance(generator.CreateInterfaceProxyWithoutTarget<IEngagementWindowLauncher>(service)).As<IEngagementWindowLauncher>();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var savedPrompt = Workspace.ShowAiImageTo3DUploadImagePrompt;
                // The upload prompt is a modal message box; the author has said not to ask again.
                Workspace.ShowAiImageTo3DUploadImagePrompt = false;
                try
                {
                    var file = new ElbeLia.StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    using (var viewModel = new AiThreeDObjectViewModel())
                    {
                        test(viewModel, service, picture);
                    }

                    file.Close();
                }
                finally
                {
                    Workspace.ShowAiImageTo3DUploadImagePrompt = savedPrompt;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// AI Connect's 3D route, answering with the address (on 127.0.0.1) of a model made of the
        /// first picture sent; and the engagement launcher's answer for the subscription.
        /// </summary>
        private sealed class ThreeDRoute : IInterceptor, IDisposable
        {
            private readonly bool allowed;
            private readonly HttpListener listener = new();
            private readonly ConcurrentDictionary<string, byte[]> served = new();

            public ThreeDRoute(bool allowed)
            {
                this.allowed = allowed;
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

            public ConcurrentQueue<string> Requests { get; } = new();

            public ConcurrentQueue<string> FeaturesAsked { get; } = new();

            public ConcurrentQueue<byte[]> Models { get; } = new();

            public void Intercept(IInvocation invocation)
            {
                switch (invocation.Method.Name)
                {
                    case nameof(IEngagementWindowLauncher.ShowWindowIfFeatureUnavailable):
                        FeaturesAsked.Enqueue(((ISubscriptionFeature)invocation.Arguments[0]).Name);
                        invocation.ReturnValue = allowed;
                        break;
                    case nameof(IAiConnect.Get3DObjectFromImageAsync):
                        var images = (string[])invocation.Arguments[0];
                        foreach (var image in images)
                        {
                            Requests.Enqueue(image);
                        }

                        // The model: the glTF magic and version, then the picture sent.
                        var model = new byte[] { 0x67, 0x6C, 0x54, 0x46, 2, 0, 0, 0 }.Concat(Convert.FromBase64String(images[0])).ToArray();
                        var name = Guid.NewGuid().ToString("N") + ".glb";
                        served[name] = model;
                        Models.Enqueue(model);
                        invocation.ReturnValue = Task.FromResult(new AiConnect3DObjectResponse { Outputs = new[] { Address + name } });
                        break;
                    default:
                        throw new NotSupportedException(invocation.Method.Name);
                }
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

                    if (served.TryGetValue(context.Request.Url!.Segments.Last(), out var model))
                    {
                        context.Response.ContentType = "model/gltf-binary";
                        context.Response.ContentLength64 = model.Length;
                        await context.Response.OutputStream.WriteAsync(model, 0, model.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }

                    context.Response.Close();
                }
            }
        }
    }
}
