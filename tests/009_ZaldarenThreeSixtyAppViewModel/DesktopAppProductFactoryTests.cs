using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Xunit;
using Zaldaren.ThreeSixty.App.ViewModel.Internal;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Core.Internal;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.ThreeSixtyApp
{
    /// <summary>
    /// The app's product rows from the product manifest's entries (the desktop service's product
    /// metas), with 32-bit editions off (the default).
    /// </summary>
    public class DesktopAppProductFactoryTests
    {
        [Fact]
        public void A_channel_with_only_the_64_bit_edition_gives_its_row_and_one_with_only_the_32_bit_edition_none()
        {
            var products = new RecordingProductFactory();
            var factory = new DesktopAppProductFactory(null, null, new Is32BitEnabledSetting(), products, null, null, null, new LoggerConfiguration().CreateLogger());

            factory.CreateProducts(new[]
            {
                Meta("storyline_x64", ProductChannelIds.StableStage, "4.0.1"),
                Meta("storyline_x64", ProductChannelIds.StableStage, "4.0.2"),
                Meta("storyline", ProductChannelIds.BetaStage, "3.9.0"),
            });

            var row = Assert.Single(products.Rows);
            Assert.Equal(new[] { "storyline_x64.Stable.4.0.1", "storyline_x64.Stable.4.0.2" }, row.Select(meta => meta.Id));
        }

        private static ProductMeta Meta(string family, string channel, string version) =>
            new ProductMeta { Id = $"{family}.{channel}.{version}", Name = family, ProductFamily = family, ProductChannel = channel, Version = version };

        internal sealed class Is32BitEnabledSetting : IIs32BitEnabledSetting
        {
            public event EventHandler<bool> Is32BitEnabledChanged { add { } remove { } }

            public bool Is32BitEnabled { get; set; }
        }

        internal sealed class RecordingProductFactory : INotifiableProductFactory
        {
            public List<List<IProductMeta>> Rows { get; } = new List<List<IProductMeta>>();

            public INotifiableProduct Create(IEnumerable<IProductMeta> productMetas)
            {
                Rows.Add(productMetas.ToList());
                return null;
            }

            public void EnsureConsistency(List<IProductMeta> productMetas) => throw new NotSupportedException();
        }
    }
}
