using System;
using System.IO;

namespace Zaldaren.ThreeSixty.Model
{
    // Represents the old character format, used <U55 and only
    // supported for backwards compatibility.
    public interface IIllustratedCharacter : ICharacter
    {
        /// <summary>
        /// Head and body are returned together for a single expression, pose and perspective.
        /// </summary>
        Tuple<IIllustratedCharacterHead, IIllustratedCharacterBody> GetParts(
            IllustratedCharacterExpression expression, IllustratedCharacterPose pose,
            IllustratedCharacterPerspective perspective);

        /// <summary>
        /// The caller disposes the returned stream.
        /// </summary>
        Stream GetStream(IIllustratedCharacterPart part);
    }
}
