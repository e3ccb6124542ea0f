using Zaldaren.Design.Commands;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design;

/// <summary>
/// Moves the editor to a scene, slide or shape of the current project: a scene or a slide in the
/// project (story) view is shown there, a slide otherwise opens in the slide view (its tab synced by
/// the project's shape container), and a shape is selected on its slide. The static members serve the
/// callers that navigate directly; an instance is the <see cref="IProjectNavigator"/> that the
/// container hands out.
/// </summary>
public sealed class ProjectNavigator : IProjectNavigator
{
    /// <summary>
    /// The timeline is the first docked tab below the slide.
    /// </summary>
    private const int TimelineTabIndex = 0;

    public static void ShowScene(IScene scene)
    {
        var project = ProjectProvider.Current;
        if (project == null || scene == null)
        {
            return;
        }
        Command.View = Views.Project;
        project.Scene = scene;
    }

    /// <summary>
    /// With projectView the slide's scene is shown in the project view; otherwise the slide opens in
    /// the slide view (a master or layout in the master view) and, with focusTimelineTab, the timeline
    /// tab is selected.
    /// </summary>
    public static void ShowSlide(ISlideBase slide, bool focusTimelineTab = true, bool projectView = false)
    {
        var project = ProjectProvider.Current;
        if (project == null || slide == null)
        {
            return;
        }
        if (projectView)
        {
            ShowScene(((IShapeContainer)(slide.RootSlide ?? slide)).Scene);
            return;
        }
        Command.View = slide is IBaseLayout ? Views.Master : Views.Slide;
        project.ShapeContainer = (IShapeContainer)slide;
        if (focusTimelineTab)
        {
            Command.MainForm?.SlideView?.Timeline?.TabControl?.SelectDockedTab(TimelineTabIndex);
        }
    }

    /// <summary>
    /// Opens the shape's slide and makes the shape the only selected one.
    /// </summary>
    public static void ShowShape(IShape shape, bool focusTimelineTab = true)
    {
        if (shape?.Slide == null)
        {
            return;
        }
        ShowSlide(shape.Slide, focusTimelineTab);
        shape.Layer?.Select(true, SelectionReason.Unknown);
    }

    void IProjectNavigator.ShowScene(IScene scene) => ShowScene(scene);

    void IProjectNavigator.ShowSlide(ISlideBase slide, bool focusTimelineTab, bool projectView) =>
        ShowSlide(slide, focusTimelineTab, projectView);

    void IProjectNavigator.ShowShape(IShape shape, bool focusTimelineTab) => ShowShape(shape, focusTimelineTab);
}
