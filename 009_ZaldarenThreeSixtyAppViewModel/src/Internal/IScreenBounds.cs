/*
 * Reports the rectangles of all screens plus the primary screen's width and height as doubles.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IScreenBounds
{
    List<Rectangle> AllScreens { get; }
    double PrimaryScreenWidth { get; }
    double PrimaryScreenHeight { get; }
}
