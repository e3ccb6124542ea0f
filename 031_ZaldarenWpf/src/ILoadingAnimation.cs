/*
 * Settings for a loading animation with left, middle and right parts. Each part has its own center
 * point and begin time. All three share the start and finish radius and the growth and storyboard
 * durations, while size and both brushes can be set.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Wpf;

public interface ILoadingAnimation
{
    int StartRadius { get; }

    int FinishRadius { get; }

    Duration GrowthDuration { get; }

    Duration StoryboardDuration { get; }

    TimeSpan LeftBeginTime { get; }

    TimeSpan MiddleBeginTime { get; }

    TimeSpan RightBeginTime { get; }

    Point LeftCenter { get; }

    Point MiddleCenter { get; }

    Point RightCenter { get; }

    int Width { get; set; }

    int Height { get; set; }

    Brush BackColor { get; set; }

    Brush ForeColor { get; set; }
}
