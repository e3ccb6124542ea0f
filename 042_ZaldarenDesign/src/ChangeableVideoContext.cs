using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design;

/// <summary>
/// Provides context for changeable videos.
/// </summary>
public static class ChangeableVideoContext
{
    /// <summary>
    /// Gets whether the video can be changed.
    /// </summary>
    public static bool CanChange => ChangeableVideo != null;

    /// <summary>
    /// Gets the video to change.
    /// </summary>
    public static IVideoShape VideoToChange => ChangeableVideo ?? FormatterContext.Video;

    /// <summary>
    /// Gets the changeable video.
    /// </summary>
    public static IVideoShape? ChangeableVideo
    {
        get
        {
            // Anything other than exactly one selected shape gives null, and then VideoToChange
            // falls back to the formatter's video.
            if (ProjectProvider.CurrentSlideBase is not { Shapes.Selected.Count: 1 })
            {
                return null;
            }

            var shape = ProjectProvider.CurrentSlideBase.Shapes.Selected[0];
            // An AI avatar that has no video asset yet is not treated as a changeable video.
            if (shape is AiAvatarVideo { HasVideoAsset: false })
            {
                return null;
            }

            return shape as IVideoShape;
        }
    }
}
