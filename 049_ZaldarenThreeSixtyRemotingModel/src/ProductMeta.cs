using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Internal;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Provides models for Zaldaren 360 products.
    /// </summary>
    [Serializable]
    public sealed class ProductMeta : PackageMeta, IProductMeta
    {
        /// <inheritdoc/>
        public ProductChannel ProductChannel { get; private set; }

        /// <inheritdoc/>
        public ProductFamily ProductFamily { get; private set; }

        /// <inheritdoc/>
        public Version Version { get; private set; }

        /// <inheritdoc/>
        public Guid UpgradeCode => Guid.Empty;

        /// <inheritdoc cref="IProductMeta.Platform"/>
        public Platform Platform { get; private set; }

        /// <summary>
        /// Release notes URI.
        /// </summary>
        public string ReleaseNotesUri { get; private set; }

        /// <inheritdoc/>
        IPlatform IProductMeta.Platform => Platform;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductMeta"/> class.
        /// </summary>
        /// <param name="productMeta">Product identifier.</param>
        public ProductMeta(IProductMeta productMeta) : base(productMeta)
        {
            // Id, Name, Package and PublishedAt are set by the base constructor, which also
            // rejects a non-UTC PublishedAt.
            ProductChannel = productMeta.ProductChannel;
            ProductFamily = productMeta.ProductFamily;
            Version = productMeta.Version;
            // Platform is rewrapped so the serialized graph holds the concrete serializable type,
            // not whatever implementation the source used.
            Platform = new Platform(productMeta.Platform);
            ReleaseNotesUri = productMeta.ReleaseNotesUri;
        }

        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ProductMeta(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }
        
        /// <inheritdoc />
        public override string ToString()
        {
            // The doubled braces are literal braces, so a product prints like "{Family, Channel,
            // 1.2.3}".
            return $"{{{ProductFamily}, {ProductChannel}, {Version}}}";
        }

        /// <inheritdoc />
        public bool Equals(IProductMeta other)
        {
            // Equality is the base rule: same Id ignoring case, so channel, family and version
            // play no part.
            return base.Equals(other);
        }

        /// <inheritdoc />
        public Architecture PlatformArchitecture
        {
            get
            {
                // The architecture comes only from the Id: any Id containing "x64"
                // (case-sensitive) is X64, and every other Id, including one without an
                // architecture marker, is reported as X86.
                return Id.Contains("x64", StringComparison.Ordinal) ? Architecture.X64 : Architecture.X86;
            }
        }
    }
}
