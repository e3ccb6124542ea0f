using System;

namespace Zaldaren.Design;

/// <summary>
/// The stage's state flags that a slide view's stage keeps (LayeredImage.SetState): ZoomPan while a
/// zoom region is grabbed on the stage.
/// </summary>
[Flags]
public enum SlideViewState
{
    None = 0,
    ZoomPan = 1,
}
