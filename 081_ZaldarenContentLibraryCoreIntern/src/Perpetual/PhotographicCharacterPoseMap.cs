/*
 * Turns a pose id into the id of a matching perpetual pose for a given character. It finds the
 * character's meta by a case-insensitive id match. It then compares the digits of the requested
 * pose id with the trailing digit-and-letter run of each pose id that meta holds. In every case
 * where nothing matches, it returns the requested id unchanged.
 */
namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text.RegularExpressions;

	using Zaldaren.ThreeSixty.Model;

	internal sealed class PhotographicCharacterPoseMap : IPhotographicCharacterPoseMap
	{
		private readonly IEnumerable<IPhotographicCharacterMeta> photographicCharacterMetas;

		public PhotographicCharacterPoseMap(IEnumerable<IPhotographicCharacterMeta> photographicCharacterMetas)
		{
			this.photographicCharacterMetas = photographicCharacterMetas;
		}

		public string Map(string characterId, string poseId)
		{
			IPhotographicCharacterMeta photographicCharacterMeta = this.photographicCharacterMetas.FirstOrDefault(photographicCharacterMeta => photographicCharacterMeta.Id.Equals(characterId, StringComparison.OrdinalIgnoreCase));

			// A pose id that starts with letters followed by a digit is returned as it is, whether
			// or not the character is known.
			if (IsPerpetual(poseId))
			{
				return poseId;
			}

			if (photographicCharacterMeta == null)
			{
				return poseId;
			}

			// The digits taken from the subscription id, for example "12" from "pose12", match a
			// perpetual pose whose trailing digits-and-abc run equals them, with or without the
			// full-crop file-name suffix.
			IPhotographicCharacterPoseMeta pose = photographicCharacterMeta.Poses.FirstOrDefault(pose => Matches(pose.Id, GetSubscriptionId(poseId)));
			if (pose != null)
			{
				return pose.Id;
			}

			return poseId;
		}

		private static bool IsPerpetual(string poseId)
		{
			// Because of the ^ anchor, only the start of the string is tested, even though the
			// search runs right to left.
			Match match = Regex.Match(poseId, @"^[a-zA-Z]+\d", RegexOptions.RightToLeft);
			return match.Success;
		}

		private static bool Matches(string perpetualPhotographicPoseId, string subscriptionPhotographicPoseId)
		{
			const string notAssigned = @"\d+[abc]*";
			// Searching right to left takes the last run in the id. For example, "a\\x12b.png"
			// yields "12b".
			Match match = Regex.Match(perpetualPhotographicPoseId, notAssigned, RegexOptions.RightToLeft);
			return match.Success && (match.Value.Equals(subscriptionPhotographicPoseId + CropType.Full.GetFileNameSuffix(), StringComparison.OrdinalIgnoreCase) || match.Value.Equals(subscriptionPhotographicPoseId, StringComparison.OrdinalIgnoreCase));
		}

		private static string GetSubscriptionId(string perpetualPhotographicPoseId)
		{
			const string numbers = @"\d+";

			// When the id holds no digits, a failed Match has an empty Value, so an empty string
			// is returned.
			Match match = Regex.Match(perpetualPhotographicPoseId, numbers, RegexOptions.RightToLeft);
			return match.Value;
		}
	}
}
