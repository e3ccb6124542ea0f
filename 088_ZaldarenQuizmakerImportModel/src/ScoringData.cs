using System;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// How a choice scores: whether it is correct, its points, its feedback and its branch.
/// </summary>
[Serializable()]
public sealed class ScoringData : ImportBase
{
    public ScoringData(object scoringData)
    {
        Correct = GetProperty<bool>(scoringData, "Correct");
        Points = GetProperty<int>(scoringData, "Points");
        FeedbackGuid = GetProperty<Guid>(scoringData, "FeedbackGuid");
        ShowFeedback = GetProperty<bool>(scoringData, "ShowFeedback");
        IncludeInShuffle = GetProperty<bool>(scoringData, "IncludeInShuffle");
        BranchingData = new BranchingData(GetProperty<object>(scoringData, "BranchingData"));
    }

    public BranchingData BranchingData { get; private set; }

    public bool Correct { get; private set; }

    public Guid FeedbackGuid { get; private set; }

    public bool IncludeInShuffle { get; private set; }

    public int Points { get; private set; }

    public bool ShowFeedback { get; private set; }
}
