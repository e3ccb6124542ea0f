/*
 * Maps a JSON product entry to fields of raw strings and converts them on each access into the
 * typed views of IProductMeta. Before ruby-case conversion and enum parsing, the family loses its
 * "_x64" marker, and it falls back to Unknown when parsing fails. The architecture is X64 whenever
 * the raw family contains "x64", and X86 otherwise.
 */
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    public sealed class ProductMeta : PackageMeta, IProductMeta, IArchitectureAwareProduct
    {
        [JsonProperty(Required = Required.Always)]
        public string ProductChannel { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string ProductFamily { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Version { get; set; }

        [JsonProperty(Required = Required.Always)]
        public Platform Platform { get; set; }

        [JsonProperty(Required = Required.Default)]
        public string ReleaseNotesUri { get; set; }

        /// <summary>
        /// Joins the raw family string with the typed channel and version, so the id depends on
        /// both conversions below.
        /// </summary>
        string IPackageMeta.Id => $"{ProductFamily}.{((IProductMeta)this).ProductChannel}.{((IProductMeta)this).Version}";

        ProductFamily IProductMeta.ProductFamily => Enum.TryParse(ProductFamily.Replace("_x64", string.Empty).FromRubyCase(), out ProductFamily parsedValue) ?
            parsedValue : Zaldaren.Model.ProductFamily.Unknown;

        ProductChannel IProductMeta.ProductChannel => ProductChannelIds.GetProductChannel(ProductChannel);

        /// <summary>
        /// new Version throws on a malformed string such as "abc", so a bad version surfaces when
        /// this property is first read, not at deserialization.
        /// </summary>
        Version IProductMeta.Version => new Version(Version);

        Guid IProductMeta.UpgradeCode => Guid.Empty;

        IPlatform IProductMeta.Platform => Platform;

        Architecture IArchitectureAwareProduct.PlatformArchitecture => ProductFamily.Contains("x64", StringComparison.Ordinal)
            ? Architecture.X64
            : Architecture.X86;

        public bool Equals(IProductMeta other)
        {
            return base.Equals(other);
        }
    }
}
