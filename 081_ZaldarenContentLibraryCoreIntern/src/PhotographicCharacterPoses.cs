/*
 * Gives a list of PhotographicCharacterPose items its own type name.
 */
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    public sealed class PhotographicCharacterPoses : List<PhotographicCharacterPose>
    {
    }
}
