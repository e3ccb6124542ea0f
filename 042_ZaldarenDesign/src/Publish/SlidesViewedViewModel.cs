/*
 * Holds one slide-count option for display, pairing a count and a slide-viewed mode with a label
 * built from a resource format string.
 */
using System;
using Quiz = Zaldaren.Bridgewater.Player.Quizzing;

namespace Zaldaren.Design.Publish;

internal sealed class SlidesViewedViewModel : NotifyPropertyChangedSource {
    public SlidesViewedViewModel(int count, Quiz.SlidesViewedMode mode) {
        Count = count;
        Mode = mode;

        // Each mode selects its own resource format, and an unknown mode throws before any label
        // is built.
        var format = mode switch {
            Quiz.SlidesViewedMode.AllSlidesInProject => Properties.Resources.AllSlidesInProject,
            Quiz.SlidesViewedMode.SlidesInMenu => Properties.Resources.SlidesInMenu,
            Quiz.SlidesViewedMode.NumberedSlidesInProject => Properties.Resources.SlidesInProject,
            _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, null)
        };

        // The count fills the format's placeholder.
        Label = string.Format(format, count);
    }

    public int Count { get; }

    public Quiz.SlidesViewedMode Mode { get; }

    public string Label { get; }

    public bool IsEnabled => true;
}
