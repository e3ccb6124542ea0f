namespace ElbeLia.Internal.Moniker;

using System;

/// <summary>
/// Schedules a <see cref="IStorylineLinkFollowUpAction.RunWhenShown"/> once the action has run and
/// the main form has shown.
///
/// <para>
/// The two are independent: either can finish first. The action is dispatched
/// (posted) only once both are done.
/// </para>
/// </summary>
public sealed class StorylineLinkFollowUpScheduler
{
    /// <summary>
    /// Both flags only ever go from false to true, so the follow-up is posted at most once through
    /// PostIfReady.
    /// </summary>
    private bool hasRun;

    private bool isShown;

    private readonly IStorylineLinkFollowUpAction action;

    private readonly Action<Action> post;

    public StorylineLinkFollowUpScheduler(IStorylineLinkFollowUpAction action, Action<Action> post)
    {
        this.action = action;
        this.post = post;
    }

    /// <summary>
    /// Runs the action, then posts its follow-up if the main form has already shown.
    /// </summary>
    public void Run()
    {
        // hasRun is set only after Run returns, so an exception thrown by Run means the follow-up
        // is never posted.
        this.action.Run();
        this.hasRun = true;
        this.PostIfReady();
    }

    /// <summary>
    /// For the main form's <c>Shown</c> event.
    /// </summary>
    public void OnShown()
    {
        // Repeated Shown events are ignored, so they cannot post the follow-up a second time.
        if (this.isShown)
        {
            return;
        }

        this.isShown = true;
        this.PostIfReady();
    }

    private void PostIfReady()
    {
        if (this.hasRun && this.isShown)
        {
            // Posted rather than called, so RunWhenShown runs after the current handler returns.
            this.post(this.action.RunWhenShown);
        }
    }
}
