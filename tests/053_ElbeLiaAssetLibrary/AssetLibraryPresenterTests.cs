using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Autofac;
using ElbeLia;
using ElbeLia.AssetLibrary;
using ElbeLia.AssetLibrary.Internal;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Zaldaren.Video.Design;

namespace Zaldaren.Tests.AssetLibrary
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class AssetLibraryPresenterTests
    {
        private readonly ProductContainerFixture fixture;

        public AssetLibraryPresenterTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The "from media library" commands resolve the presenter from the program's container; the
        // library it opens lists the project's picture and video (not a picture hidden while
        // unused), and a pick of videos returns, as AssetInfo, only the selected items of its kind.
        [Fact]
        public void TheLibraryListsTheProjectsMediaAndAVideoPickReturnsTheSelectedVideo()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var folder = Path.Combine(Path.GetTempPath(), "asset-library-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
                b.RegisterModule<ElbeLia.AssetLibrary.Module>();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var file = new StoryFile();
                try
                {
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    Assert.IsType<AssetLibraryPresenter>(ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>());
                    var assets = ProjectProvider.Current.Assets;

                    var movie = Path.Combine(folder, "intro.mp4");
                    File.WriteAllBytes(movie, new byte[64]);
                    var video = assets.CreateVideoAsset(new VideoImportAsset { InputFilePath = movie });
                    var png = Path.Combine(folder, "logo.png");
                    using (var bitmap = new Bitmap(4, 4))
                    {
                        bitmap.Save(png, ImageFormat.Png);
                    }

                    var picture = assets.CreateAsset(png);
                    var hidden = assets.CreateAsset(png, asset => asset.IsHiddenIfNotUsed = true);

                    using var viewModel = AssetLibraryPresenter.CreateViewModel(assets);
                    Assert.Equal(
                        new[] { (AssetLibraryItemType.Image, picture.Guid), (AssetLibraryItemType.Video, video.Guid) }.OrderBy(x => x.Guid),
                        viewModel.Items.Select(item => (item.ItemType, item.Asset.Guid)).OrderBy(x => x.Guid));
                    Assert.DoesNotContain(viewModel.Items, item => item.Asset == hidden);

                    viewModel.SelectFilterForItemType(AssetLibraryItemType.Video);
                    viewModel.SelectedItems = viewModel.Items.ToList();
                    var picked = AssetLibraryPresenter.SelectedItemsOfType(viewModel, AssetLibraryItemType.Video).Select(AssetLibraryPresenter.ToAssetInfo).ToList();
                    Assert.Same(video, picked.Single().Asset);
                }
                finally
                {
                    file.Close();
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
