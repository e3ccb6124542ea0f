using System.Linq;
using Autofac;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class SlideLayerManagerTests
    {
        private readonly ProductContainerFixture fixture;

        public SlideLayerManagerTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The layers panel's manager over a new slide: new layers, moves (the panel lists the newest
        // on top) and a delete reach the slide's layers. (Its layer list takes WPF's Color, which Mono lacks.)
        [Fact]
        public void NewLayersMovesAndDeletesReachTheSlidesLayers()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    var file = new ElbeLia.StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(System.Array.Empty<object>());
                    var slide = Assert.Single(file.Story.Scenes.SelectMany(s => s.Slides));
                    ProjectProvider.CurrentSlide = slide;

                    using (var manager = new SlideLayerManager(slide.TimeManagerController, new SlideLayerSelection(), null, null))
                    {
                        manager.Create();
                        manager.Create();
                        var first = slide.SubSlides[0];
                        var second = slide.SubSlides[1];

                        // The panel lists the newest layer on top: its bottom is the start of the slide's layers.
                        manager.MoveItems(SlideLayerMoveOperation.Bottom, new[] { Layer(second.Guid) });
                        Assert.Equal(new[] { second, first }, slide.SubSlides.ToArray());
                        manager.MoveItems(new[] { Layer(second.Guid) }, 0);
                        Assert.Equal(new[] { first, second }, slide.SubSlides.ToArray());

                        using (SlideLayerDeleteConfirmationScope.Enter())
                        {
                            manager.Delete(new[] { Layer(first.Guid) });
                        }

                        Assert.Equal(new[] { second }, slide.SubSlides.ToArray());
                    }

                    file.Close();
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        private static ISlideLayer Layer(System.Guid identifier) =>
            new SlideLayer(identifier, string.Empty, true, false, null!, false, false, Zaldaren.Enums.SlideLayerPresentAs.Layer, SlideLayerType.SubSlide);
    }
}
