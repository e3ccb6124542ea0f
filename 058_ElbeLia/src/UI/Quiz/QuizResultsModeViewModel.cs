/*
 * Wraps a QuizResultsMode for binding, pairing the fixed mode with display text computed once at
 * construction.
 */
using Zaldaren.Enums;
using ElbeLia.Quiz;

namespace ElbeLia.UI.Quiz;

public sealed class QuizResultsModeViewModel
    : global::NotifyPropertyChangedSource
{
    public QuizResultsMode Mode { get; }

    public string Label { get; }

    public QuizResultsModeViewModel(QuizResultsMode mode)
    {
        Mode = mode;
        Label = mode.ToDisplayString();
    }
}
