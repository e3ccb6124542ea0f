namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using ElbeLia.Triggers.Properties;
using static ElbeLia.Triggers.Internal.ViewModel.TriggersListStyles;
using Color = System.Drawing.Color;

/// <summary>
/// Block whose edit navigates the editor to the slide the trigger jumps to.
/// </summary>
internal class NavigateToSlideBlock(ITrigger trigger) : EditableBlock(trigger), IJavaScriptBlock
{
    public override string DisplayText => "è";

    public override EditorType EditorType => EditorType.JavaScript;

    protected override Color AssignedColor => ObjectFontColor;

    protected override Color AssignedSelectedColor => SelectedObjectFontColor;

    public override bool IsAssigned => true;

    public override FontStyle FontStyle => FontStyle.Normal;

    /// <summary>
    /// Previous and Next are resolved relative to the trigger's own slide; at the project's first or
    /// last slide nothing happens.
    /// </summary>
    public void Edit()
    {
        switch (this.Trigger.ActionSubType)
        {
            case ActionSubType.JumpToPrevious:
                ProjectNavigator.ShowSlide(GetNeighbourSlide(ProjectProvider.Current.GetSlide(this.Trigger.Slide.Guid), -1));

                break;
            case ActionSubType.JumpToNext:
                ProjectNavigator.ShowSlide(GetNeighbourSlide(ProjectProvider.Current.GetSlide(this.Trigger.Slide.Guid), 1));

                break;
            default:
                // Every other subtype uses the stored jump target Guid.
                ProjectNavigator.ShowSlide(ProjectProvider.Current.GetSlide(this.Trigger.JumpToSlideGuid));
                break;
        }
    }

    /// <summary>
    /// The slide a step before or after the given one in the project's order: across scenes, so the
    /// slide before a scene's first is the last slide of the nearest earlier scene with slides.
    /// </summary>
    private static ISlide GetNeighbourSlide(ISlide slide, int step)
    {
        if (slide?.Scene?.Scenes == null)
        {
            return null;
        }
        List<ISlide> slides = slide.Scene.Scenes.SelectMany(scene => scene.GetSlides()).ToList();
        int index = slides.IndexOf(slide) + step;
        return index >= 0 && index < slides.Count && slides.Contains(slide) ? slides[index] : null;
    }
}
