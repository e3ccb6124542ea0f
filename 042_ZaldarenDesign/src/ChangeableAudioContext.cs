using Zaldaren.Design.Shapes;

namespace Zaldaren.Design;

/// <summary>
/// Provides context for changeable audio.
/// </summary>
public static class ChangeableAudioContext
{
    /// <summary>
    /// Gets whether audio can be changed.
    /// </summary>
    public static bool CanChange => ChangeableAudio != null;

    /// <summary>
    /// Gets the changeable audio.
    /// </summary>
    public static ISound? ChangeableAudio
    {
        get
        {
            // Only a single selected shape counts; none or several give null, and so does a shape
            // that is not a sound.
            return ProjectProvider.CurrentSlideBase is { Shapes.Selected.Count: 1 }
                ? ProjectProvider.CurrentSlideBase.Shapes.Selected[0] as ISound
                : null;
        }
    }
}
