using System;

namespace Zaldaren.Player;

/// <summary>
/// Values are bit flags; 8 is unassigned, so Slide starts at 16.
/// </summary>
[Flags]
public enum PlayerWriterType
{
    None = 0,
    /// <summary>
    /// Publish and Preview are separate bits, so one value can combine a mode with a scope such as
    /// Slide or Scene.
    /// </summary>
    Publish = 1,
    Preview = 2,
    Scrubbing = 4,
    /// <summary>
    /// The whole project's scope (the publish scope dialog's and the selected items' players).
    /// </summary>
    Project = 8,
    Slide = 16,
    Scene = 32,
    FrameOnly = 64,
    SelectedSlidesQuestionBank = 128,
    InteractionOnly = 256,

    /// <summary>
    /// The Flash players' XAML and HTML writers (Flash is no longer written; nothing sets these).
    /// </summary>
    XAML = 512,
    HTML = 1024,

    /// <summary>
    /// A SCORM package published as an MSIX app (its player always scales to the window).
    /// </summary>
    MSIXScorm = 2048,

    /// <summary>
    /// The slides of a slide-bank scene are written as well (a preview of question bank slides).
    /// </summary>
    SceneSlides = 4096,

    Review = 8192
}
