using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MessagePack;
using MessagePack.Resolvers;
using Xunit;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.Tests.RemotingModel
{
    public class RpcContractTests
    {
        /// <summary>
        /// The remoting model's generated resolver is internal to the library, as it was to its
        /// assembly; the test reaches its instance by name.
        /// </summary>
        private static IFormatterResolver RemotingModelResolver() =>
            (IFormatterResolver)typeof(RpcProductMeta).Assembly.GetType("MessagePack.RemotingModelGeneratedMessagePackResolver", true)
                .GetField("Instance").GetValue(null);

        [Fact]
        public void ProductMetaRoundTripsThroughTheRemotingModelResolver()
        {
            var resolver = RemotingModelResolver();
            var options = MessagePackSerializerOptions.Standard.WithResolver(CompositeResolver.Create(resolver, StandardResolver.Instance));
            Assert.NotNull(resolver.GetFormatter<RpcProductMeta>());
            var meta = new RpcProductMeta("storyline-beta", "Storyline 360", null, new DateTimeOffset(2026, 12, 1, 0, 0, 0, TimeSpan.Zero),
                ProductChannel.Beta, ProductFamily.Storyline360, new Version(3, 98, 1), Guid.NewGuid(),
                new RpcPlatform(PlatformOs.Windows, PlatformType.Desktop), "https://example.invalid/notes", Architecture.X64);

            var back = MessagePackSerializer.Deserialize<RpcProductMeta>(MessagePackSerializer.Serialize(meta, options), options);

            Assert.Equal(meta.Id, back.Id);
            Assert.Equal(ProductChannel.Beta, back.ProductChannel);
            Assert.Equal(ProductFamily.Storyline360, back.ProductFamily);
            Assert.Equal(new Version(3, 98, 1), back.Version);
            Assert.Equal(meta.UpgradeCode, back.UpgradeCode);
            Assert.Equal(PlatformOs.Windows, back.Platform.Os);
            Assert.Equal(Architecture.X64, back.PlatformArchitecture);
        }
    }
}
