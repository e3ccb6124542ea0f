using System.Text.RegularExpressions;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal.Subscription
{
    /// <summary>
    /// Maps perpetual pose ids (letters, then the pose number and crop letters) to the subscription
    /// pose id, which is the pose number; other ids pass through unchanged.
    /// </summary>
    internal sealed class PhotographicCharacterPoseMap : IPhotographicCharacterPoseMap
    {
        public string Map(string characterId, string poseId)
        {
            if (!Regex.IsMatch(poseId, @"^[a-zA-Z]+\d"))
            {
                return poseId;
            }

            return Regex.Match(poseId, @"\d+", RegexOptions.RightToLeft).Value;
        }
    }
}
