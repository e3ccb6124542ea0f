/*
 * Keeps a ribbon check box in step with the current video's pause-on-click setting and writes
 * changes back. A user toggle reaches OnCheckChanged, which calls Execute, and that copies Checked
 * into the formatter context. OnUpdate reads the setting back into Checked. Because setting
 * Checked raises OnCheckChanged again, the isUpdating flag and the base's IsUpdating stop the sync
 * from writing back. On the first update it also hooks the play-movie and video-controls combo
 * boxes, so a change made there refreshes this check box.
 */
using System;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Utility;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonPauseVideoOnClickCommand : BaseCommand
{
    /// <summary>
    /// True while OnVideoSettingChanged runs OnUpdate, so a Checked change made by that refresh is
    /// not treated as a user action.
    /// </summary>
    private bool isUpdating;
    /// <summary>
    /// Set after the first subscription attempt, so the handlers are attached at most once.
    /// </summary>
    private bool isSubscribed;

    public override string Text => Properties.Resources.PauseOnClick;
    
    public override string ToolTipTitle => Properties.Resources.PauseOnClickTooltip;

    public RibbonPauseVideoOnClickCommand()
    {
        Events = ProjectEvent.ViewChanged |
                 ProjectEvent.CurrentSlideChanged |
                 ProjectEvent.ShapeSelectionChanged |
                 ProjectEvent.ShapeAnimationChanged;
    }

    protected override void OnExecute(params object[] values)
    {
        // Checked already holds the new state by the time Execute runs, so the context simply
        // takes it.
        FormatterContext.PauseOnClickSetting = Checked;
    }
    
    protected override void OnCheckChanged(EventArgs e)
    {
        // Skipping here breaks the loop in which syncing Checked from the context would execute
        // and write the same value back.
        if (IsUpdating || isUpdating)
        {
            return;
        }
        
        Execute();
    }
    
    protected override void OnUpdate()
    {
        Visible = true;
        
        // always enabled if we have a video that supports pause on click
        IVideoShape video = FormatterContext.Video;
        // Both a current video and support for the choice are required; a null video disables the
        // box whatever the support flag says.
        Enabled = video != null && FormatterContext.SupportsPauseOnClickChoice;

        // During Execute the context may not yet hold the new value, so syncing Checked now could
        // flip the box back.
        if (IsExecuting)
        {
           return;
        }
        
        // sync from the active video — called on project/slide/selection/animation events
        Checked = FormatterContext.PauseOnClickSetting;
        
        // one-time subscription to video setting changes that alter PauseOnClick
        SubscribeToVideoChange();
    }
    
    private void OnVideoSettingChanged()
    {
        // The old value is saved and restored rather than cleared, so a nested call does not end
        // the outer call's protection early.
        var wasUpdating = isUpdating;
        isUpdating = true;
        try
        {
            OnUpdate();
        }
        finally
        {
            isUpdating = wasUpdating;
        }
    }

    /// <summary>
    /// isSubscribed is set even when neither command or combo box is found, so a missing control is
    /// never looked up again.
    /// </summary>
    private void SubscribeToVideoChange()
    {
        if (isSubscribed)
        {
            return;
        }
        
        var playMovie = GetCommand<RibbonPlayMovieCommand>()?.ComboBox;
        if (playMovie != null)
        {
            // The handler ignores the event arguments and only triggers a refresh from the
            // context.
            playMovie.PlayMovieSelected += (_, _) => OnVideoSettingChanged();
        }
        
        var videoControls = GetCommand<RibbonShowVideoControlsCommand>()?.ComboBox;
        if (videoControls != null)
        {
            videoControls.VideoDropdownSelected += (_, _) => OnVideoSettingChanged();
        }
        
        isSubscribed = true;
    }
}
