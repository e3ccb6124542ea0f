/*
 * Compares character configurations by value rather than by reference, with one rule for each
 * kind. Illustrated configurations match on character id, expression, pose and perspective.
 * Photographic configurations match on character id and pose id. Each hash folds the same fields
 * with Hash and Combine, so configurations that are equal produce the same hash.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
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

			// The static object.Equals treats two null fields as equal and one null field as
			// unequal, so no field needs its own null check.
			return Equals(x.CharacterId, y.CharacterId) && Equals(x.Expression, y.Expression) &&
			       Equals(x.Pose, y.Pose)
			       && Equals(x.Perspective, y.Perspective);
		}

		/// <summary>
		/// Hashing combines the compared fields, so equal configurations that are distinct
		/// objects land in the same hash bucket.
		/// </summary>
		public int GetHashCode(IIllustratedCharacterConfiguration characterConfiguration) =>
			Combine(Combine(Combine(Hash(characterConfiguration.CharacterId), Hash(characterConfiguration.Expression)),
				Hash(characterConfiguration.Pose)), Hash(characterConfiguration.Perspective));

		/// <summary>
		/// A null field hashes to 0 instead of throwing.
		/// </summary>
		private static int Hash(object value) => value?.GetHashCode() ?? 0;

		/// <summary>
		/// Multiplying by 397 before the XOR makes order count: Combine(1, 2) is 397 ^ 2 = 399,
		/// while Combine(2, 1) is 794 ^ 1 = 795. The unchecked block lets overflow wrap around.
		/// </summary>
		private static int Combine(int first, int second) => unchecked(first * 397 ^ second);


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

			return Equals(x.CharacterId, y.CharacterId) && Equals(x.PoseId, y.PoseId);
		}

		/// <summary>
		/// Hashes exactly the two fields that Equals compares.
		/// </summary>
		public int GetHashCode(IPhotographicCharacterConfiguration characterConfiguration) =>
			Combine(Hash(characterConfiguration.CharacterId), Hash(characterConfiguration.PoseId));
	}
}
