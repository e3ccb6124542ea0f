/*
 * Serializes photographic character poses into a stream that is returned to the caller.
 */
using System.Collections.Generic;
using System.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

internal interface IPhotographicCharacterPoseSerializer
{
    Stream Serialize(IEnumerable<IPhotographicCharacterPose> photographicCharacterPoses);
}
