namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using ElbeLia.Slides;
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
    /// Previous and Next are resolved relative to the trigger's own slide; that only works for
    /// slides of that base type, otherwise nothing happens.
    /// </summary>
    public void Edit()
    {
        switch (this.Trigger.ActionSubType)
        {
            case ActionSubType.JumpToPrevious:
                if (ProjectProvider.Current.GetSlide(this.Trigger.Slide.Guid) is exZoomPanSlideBase slideBase)
                {
                    ProjectNavigator.ShowSlide(slideBase.GetPreviousSlide());
                }

                break;
            case ActionSubType.JumpToNext:
                if (ProjectProvider.Current.GetSlide(this.Trigger.Slide.Guid) is exZoomPanSlideBase nextSlideBase)
                {
                    ProjectNavigator.ShowSlide(nextSlideBase.GetNextSlide());
                }

                break;
            default:
                // Every other subtype uses the stored jump target Guid.
                ProjectNavigator.ShowSlide(ProjectProvider.Current.GetSlide(this.Trigger.JumpToSlideGuid));
                break;
        }
    }
}
