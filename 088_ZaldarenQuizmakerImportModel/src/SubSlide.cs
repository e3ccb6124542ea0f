/*
 * Extends a slide with the layer-specific flags for modality, pausing the main timeline, stopping
 * other layers, hiding at time end, topmost display and extended-time hiding, plus a raw seek mode
 * number.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable()]
public class SubSlide : SlideBase
{
    public bool Modal { get; private set; }
    public bool PauseMainTimeline { get; private set; }
    public bool StopOtherSubSlides { get; private set; }
    public bool HideAtTimeEnd { get; private set; }
    public int SeekMode { get; private set; }
    public bool HideAllDuringExtendedTime { get; private set; }
    public bool TopMost { get; private set; }

    /// <summary>
    /// The base constructor runs first, so shapes, triggers and slide-level values are already
    /// filled before these flags are read from the same source object.
    /// </summary>
    public SubSlide(object subSlide, QuizProject project) : base(subSlide, project)
    {
        Modal = GetProperty<bool>(subSlide, "Modal");
        PauseMainTimeline = GetProperty<bool>(subSlide, "PauseMainTimeline");
        StopOtherSubSlides = GetProperty<bool>(subSlide, "StopOtherSubSlides");
        HideAtTimeEnd = GetProperty<bool>(subSlide, "HideAtTimeEnd");
        SeekMode = GetProperty<int>(subSlide, "SeekMode");
        HideAllDuringExtendedTime = GetProperty<bool>(subSlide, "HideAllDuringExtendedTime");
        TopMost = GetProperty<bool>(subSlide, "TopMost");
    }
}
