/*
 * Describes a feature with localized text, an associated flag, a restart requirement and
 * availability checks made against an IFeaturePrerequisiteCriteria. The generic form adds a typed
 * list of prerequisites and a membership test. It is covariant in the mutability markers of the
 * feature and of its prerequisites.
 */
using System.Collections.Generic;

namespace Zaldaren.Configuration
{
	public interface IFeature
	{
		string FeatureName { get; }

		bool IsSerializedToPlayer { get; }

		string LocalizedFeatureName { get; }

		string LocalizedDescription { get; }

		string LocalizedTurnOffWarning { get; }

		string Description { get; }

		bool IsAvailable(IFeaturePrerequisiteCriteria criteria);

		bool AreParentPrerequisitesAvailable(IFeaturePrerequisiteCriteria criteria);

		IFeatureFlag AssociatedFlag { get; }

		bool RequiresApplicationRestart { get; }
	}

	public interface IFeature<out TSelfMut, out TPrereqMut> : IFeature
		where TSelfMut : IMutability
		where TPrereqMut : IMutability
	{
		IReadOnlyList<IFeaturePrerequisite<TPrereqMut>> Prerequisites { get; }

		bool HasPrerequisite(IFeature prerequisite);
	}
}
