/*
 * Copies one answer choice from a source object into a serializable record, reading each value by
 * property name through the ImportBase helpers.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class Answer : ImportBase
{
    public Answer(object answer)
    {
        this.Correct = GetProperty<bool>(answer, "Correct");
        this.Points = GetProperty<int>(answer, "Points");
        this.FeedbackText = GetProperty<string>(answer, "FeedbackText");
        this.Text = GetProperty<string>(answer, "Text");
        this.IncludeInShuffle = GetProperty<bool>(answer, "IncludeInShuffle");
        // The two numbers and the value type are read only when the runtime type is named
        // NumericAnswer; any other answer leaves them at 0. The source property ValueType is
        // stored as NumericValueType.
        if (answer.GetType().Name == "NumericAnswer")
        {
            this.NumberA = GetProperty<float>(answer, "NumberA");
            this.NumberB = GetProperty<float>(answer, "NumberB");
            this.NumericValueType = GetProperty<int>(answer, "ValueType");
        }
    }

    public bool Correct { get; private set; }

    public string FeedbackText { get; private set; }

    public bool IncludeInShuffle { get; private set; }

    public float NumberA { get; private set; }

    public float NumberB { get; private set; }

    public int NumericValueType { get; private set; }

    public int Points { get; private set; }

    public string Text { get; private set; }
}
