/*
 * Stores a slides-viewed target as a number, a unit and a total-slides source, and yields the
 * required count as an int.
 */
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Enums;

namespace Zaldaren.Design.Publish;

public interface ISlidesViewedTrackingData
{
    double SlidesViewedNumber { get; set; }
    SlidesViewedUnit SlidesViewedUnit { get; set; }
    SlidesViewedMode TotalSlidesSource { get; set; }
    int CalculateRequiredSlidesViewedCount();
}
