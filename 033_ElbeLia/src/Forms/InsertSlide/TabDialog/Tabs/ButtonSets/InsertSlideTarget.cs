namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;

using Zaldaren.Attributes;

/// <summary>
/// A descriptor of where a new slide will be placed
/// </summary>
[LocalizableDescription(typeof(InsertSlideTargetInfo))]
public enum InsertSlideTarget
{
    /// <summary>
    /// Add the slide(s) to the current scene.
    /// </summary>
    CurrentScene,

    /// <summary>
    /// Add the slide(s) to the same scene as the selected slide.
    /// </summary>
    SameAs,

    /// <summary>
    /// Add the slide(s) to a new scene.
    /// </summary>
    NewScene,
}
