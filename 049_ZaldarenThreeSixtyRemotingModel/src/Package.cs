using System;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Internal;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Provides models for Content Library packages.
    /// </summary>
    [Serializable]
    public sealed class Package : ApiAsset, IPackage
    {
        /// <inheritdoc/>
        public ulong FileSizeBytes { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Package"/> class.
        /// </summary>
        /// <param name="package">Package.</param>
        internal Package(IPackage package) : base(package)
        {
            // The size is copied here because the serialization constructor sets nothing itself
            // and relies on the base to restore public properties.
            FileSizeBytes = package.FileSizeBytes;
        }

        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private Package(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }
    }
}
