/*
 * Copies one free-form interaction choice: its text, shape GUIDs, numeric comparison bounds and
 * type, and scoring data fetched by calling the source's GetScoringDataInstance method.
 */
using System;
namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class InteractionFreeFormChoice : ImportBase
{
    public InteractionFreeFormChoice(object freeFormChoice)
    {
        this.Text = GetProperty<string>(freeFormChoice, "Text");
        this.ShapeGuid = GetProperty<Guid>(freeFormChoice, "ShapeGuid");
        this.MatchShapeGuid = GetProperty<Guid>(freeFormChoice, "MatchShapeGuid");
        this.NumberA = GetProperty<double>(freeFormChoice, "NumberA");
        this.NumberB = GetProperty<double>(freeFormChoice, "NumberB");
        this.NumericCompareType = GetProperty<int>(freeFormChoice, "NumericCompareType");

        // The method is called with no arguments, and whatever it returns is wrapped in
        // ScoringData.
        object? scoringData = InvokeMethod<object>(freeFormChoice, "GetScoringDataInstance", Array.Empty<object?>());
        this.ScoringData = new ScoringData(scoringData);
    }
    public string Text {get; private set;}
    public Guid ShapeGuid {get; private set;}
    public Guid MatchShapeGuid { get; private set; }
    public double NumberA { get; private set; }
    public double NumberB { get; private set; }
    public int NumericCompareType { get; private set; }
    public ScoringData ScoringData { get; private set; }
}
