using System;

namespace Zaldaren.Design.Triggers.EmphasisAnimation;

/// <summary>
/// Links a shape to the emphasis animation it plays.
/// </summary>
public interface IEmphasisAnimationData
{
	/// <summary>
	/// Gets or sets the Unique identifier of the Shape
	/// </summary>
	Guid ShapeGuid { get; set; }

	/// <summary>
	/// Gets or sets the emphasis animation unique identifier.
	/// </summary>
	/// <value>
	/// The emphasis animation unique identifier.
	/// </value>
	Guid EmphasisAnimationGuid { get; set; }
}
