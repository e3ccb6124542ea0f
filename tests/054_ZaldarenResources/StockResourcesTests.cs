using Xunit;
using Zaldaren.Resources;

namespace Zaldaren.Tests.Resources
{
    public class StockResourcesTests
    {
        [Fact]
        public void AddedImageLibraryServesItsImagesAndNullForUnknownNames()
        {
            StockResources.AddImageResources("Zaldaren.Tests.Images", typeof(StockResourcesTests).Assembly);

            using (var image = StockResources.GetImage("red.png"))
            {
                Assert.NotNull(image);
                Assert.Equal(1, image.Width);
            }

            Assert.Null(StockResources.GetImage("no-such-image.png"));
        }
    }
}
