using System.Collections.Generic;
using System.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class PhotographicCharacterMetadataParser : IMetadataParser<IPhotographicCharacterPose>
    {
        private readonly IPhotographicCharacterPoseDeserializer photographicCharacterPoseDeserializer;

        public PhotographicCharacterMetadataParser(IPhotographicCharacterPoseDeserializer photographicCharacterPoseDeserializer)
        {
            this.photographicCharacterPoseDeserializer = photographicCharacterPoseDeserializer;
        }

        public IEnumerable<IPhotographicCharacterPose> Parse(Stream metadataStream)
        {
            return photographicCharacterPoseDeserializer.Deserialize(metadataStream);
        }
    }
}
