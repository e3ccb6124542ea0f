using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
	/// <summary>
	/// Value equality over the fields that identify a configuration, for both illustrated and
	/// photographic kinds.
	/// </summary>
	internal sealed class CharacterConfigurationComparer : IEqualityComparer<IIllustratedCharacterConfiguration>,
		IEqualityComparer<IPhotographicCharacterConfiguration>
	{
		public bool Equals(IIllustratedCharacterConfiguration x, IIllustratedCharacterConfiguration y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			if (x is null || y is null)
			{
				return false;
			}

			return Equals(x.CharacterId, y.CharacterId) && Equals(x.Expression, y.Expression) &&
			       Equals(x.Pose, y.Pose)
			       && Equals(x.Perspective, y.Perspective);
		}

		/// <summary>
		/// Hashing uses the instance's own GetHashCode, not the compared fields. Equal
		/// configurations that are distinct objects may therefore land in different hash buckets.
		/// </summary>
		public int GetHashCode(IIllustratedCharacterConfiguration characterConfiguration) =>
			characterConfiguration.GetHashCode();


		public bool Equals(IPhotographicCharacterConfiguration x, IPhotographicCharacterConfiguration y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			if (x is null || y is null)
			{
				return false;
			}

			// Photographic configurations count as equal when character and pose ids match.
			return Equals(x.CharacterId, y.CharacterId) && Equals(x.PoseId, y.PoseId);
		}

		public int GetHashCode(IPhotographicCharacterConfiguration characterConfiguration) =>
			characterConfiguration.GetHashCode();
	}
}
