using Xunit;
using ElbeLia.Shared;
using Zaldaren.Resources;

namespace Zaldaren.Tests.SharedResources
{
    public class SharedResourcesTests
    {
        [Fact]
        public void StockImagesAddedByTheSharedAssemblyAreFoundThroughStockResources()
        {
            SR.AddStockResources();

            using (var image = StockResources.GetImage("PublishLogo.png"))
            {
                Assert.NotNull(image);
            }
        }
    }
}
