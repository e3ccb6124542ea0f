using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class PhotographicCharacterPoseDeserializer : IPhotographicCharacterPoseDeserializer
    {
        private static XmlSerializer Serializer => new XmlSerializer(typeof(PhotographicCharacterPoses));

        public IEnumerable<IPhotographicCharacterPose> Deserialize(Stream stream)
        {
            return (IEnumerable<IPhotographicCharacterPose>)Serializer.Deserialize(stream);
        }
    }
}
