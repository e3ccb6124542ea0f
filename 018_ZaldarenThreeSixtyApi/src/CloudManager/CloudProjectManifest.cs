using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api.CloudManager
#nullable enable
{

    using Zaldaren.ThreeSixty.Model.CloudManager;

    /// <summary>
    /// Stored on object storage for this project
    /// </summary>
    public sealed record CloudProjectManifest
    {
        /// <summary>
        /// The version of the system currently supported
        /// </summary>
        public const int NewestFormatVersion = 1;

        /// <summary>
        /// The format version
        /// </summary>
        public required int FormatVersion { get; init; } = NewestFormatVersion;

        /// <summary>
        /// The title of the file bundle
        /// </summary>
        public required string Title { get; init; }

        /// <summary>
        /// The <see cref="CloudProjectSummary" />
        /// </summary>
        public required CloudProjectSummary Summary { get; init; }

        /// <summary>
        /// The parts on object storage
        /// </summary>
        public required List<CloudProjectManifestPart> Parts { get; init; } = new List<CloudProjectManifestPart>();

        /// <summary>
        /// The structure bundle
        /// </summary>
        public required CloudProjectStructureBundle? StructureBundle { get; init; }

    }
}
