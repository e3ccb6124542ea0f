/*
 * Scoring settings: correctness, points, feedback Guid and visibility, shuffle inclusion,
 * read-only branching data and a settable Shape.
 */
using System;
namespace Zaldaren.Design;

public interface IScoringData : Zaldaren.Runtime.Serialization.IXElementCreator {
	bool Correct { get; set; }
	int Points { get; set; }
	Guid FeedbackGuid { get; set; }
	bool ShowFeedback { get; set; }
	bool IncludeInShuffle { get; set; }

	IBranchingData BranchingData { get; }

	IShape Shape { get; set; }
}
