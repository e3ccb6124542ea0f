/*
 * Works out how many slides a learner must view before slide-view tracking is met. The stored
 * threshold is either a percentage or a count, and it is applied to a total slide count. That
 * total comes from the slide numbers provider, and the setting chosen decides which of its figures
 * is used. The properties can be changed after construction, and each call to
 * CalculateRequiredSlidesViewedCount reads their current values.
 */
using System;
using Zaldaren.Enums;
using Quiz = Zaldaren.Bridgewater.Player.Quizzing;

namespace Zaldaren.Design.Publish;

public sealed class SlidesViewedTrackingData : ISlidesViewedTrackingData {
    private readonly ISlideNumbersProvider slideNumbersProvider;

    public SlidesViewedTrackingData(ISlideNumbersProvider slideNumbersProvider, double slidesViewedNumber, SlidesViewedUnit slidesViewedUnit, Quiz.SlidesViewedMode totalSlidesSource) {
        this.slideNumbersProvider = slideNumbersProvider;
        SlidesViewedNumber = slidesViewedNumber;
        SlidesViewedUnit = slidesViewedUnit;
        TotalSlidesSource = totalSlidesSource;
    }

    public double SlidesViewedNumber { get; set; }

    public SlidesViewedUnit SlidesViewedUnit { get; set; }

    public Quiz.SlidesViewedMode TotalSlidesSource { get; set; }

    public int CalculateRequiredSlidesViewedCount() {
        // The total is taken from one element of the provider's slide numbers tuple, chosen by the
        // source setting; an unlisted mode throws.
        var totalSlideCount = TotalSlidesSource switch {
            Quiz.SlidesViewedMode.AllSlidesInProject => slideNumbersProvider.SlideNumbers.Item2,
            Quiz.SlidesViewedMode.SlidesInMenu => slideNumbersProvider.SlideNumbers.Item5,
            Quiz.SlidesViewedMode.NumberedSlidesInProject => slideNumbersProvider.SlideNumbers.Item1,
            _ => throw new ArgumentOutOfRangeException()
        };

        // A percentage rounds up, so 25% of 10 slides gives ceil(2.5) = 3. A count is capped at
        // the total.
        var requiredSlides = SlidesViewedUnit switch {
            SlidesViewedUnit.Percentage => (int)Math.Ceiling(totalSlideCount * SlidesViewedNumber / 100d),
            SlidesViewedUnit.Count => (int)Math.Min(SlidesViewedNumber, totalSlideCount),
            _ => throw new ArgumentOutOfRangeException()
        };

        // The result is -1 when the requirement is not a strict part of the deck: 100% of 10
        // slides gives 10, and 10 >= 10 returns -1. A count of 0 also returns -1, while 50% of 10
        // slides returns 5.
        return requiredSlides >= totalSlideCount || requiredSlides <= 0 ? -1 : requiredSlides;
    }
}
