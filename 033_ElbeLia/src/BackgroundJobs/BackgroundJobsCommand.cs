/*
 * Shows a ribbon status-bar command that reports the state of background jobs and opens a job
 * popup. The constructor subscribes to job-change notifications from the container-resolved job
 * manager. Each notification recomputes the label text and then refreshes and updates the command.
 * The command is visible only while at least one job exists. Disposal ends the subscription.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.BackgroundJobs;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon.Items.Containers;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;

namespace ElbeLia.BackgroundJobs;

class BackgroundJobsCommand : BaseCommand
{
    private readonly IBackgroundJobManager backgroundJobManager;

    /// <summary>
    /// Label returned by Text. It is null when there are no jobs, and otherwise holds the
    /// processing or processing-complete resource text.
    /// </summary>
    private string display;
    /// <summary>handles observing notifications of jobs changing</summary>
    private IDisposable jobsChangedSubscription;

    public override string Text => display;

    public override string ToolTipTitle => Resources.BackgroundJobsToolTip;

    public BackgroundJobsCommand()
    {
        backgroundJobManager = ContainerFactoryBase.Container.Resolve<IBackgroundJobManager>();
        // Every job change recomputes the label. The subscription is kept so that Dispose can
        // detach it from the manager.
        jobsChangedSubscription = backgroundJobManager.JobsChangedObservable.Subscribe(e =>
        {
            OnJobsChanged(e);

        });
        Visible = false;
    }

    protected override void Dispose(bool disposing)
    {
        // Nulling the field after disposing makes a second Dispose skip the subscription.
        jobsChangedSubscription?.Dispose();
        jobsChangedSubscription = null;
        base.Dispose(disposing);
    }

    protected override void OnUpdate()
    {
        // The command hides itself as soon as the job list is empty, for example after the last
        // job is removed.
        Visible = backgroundJobManager.GetJobs().Count > 0;
        Enabled = true;
    }

    private void OnJobsChanged(BackgroundJobsChangedEventArgs e)
    {
        var jobs = backgroundJobManager.GetJobs();

        // With three jobs where one is still Busy, the label reads as processing. Once all three
        // have left Busy, it switches to the completion text.
        if(jobs.Count is 0)
        {
            display = null;
        }
        else if(jobs.Any(j => j.Status is BackgroundJobStatus.Busy))
        {
            display = Resources.BackgroundJobsProcessing;
        }
        else 
        {
            display = Resources.BackgroundJobsProcessingComplete;
        }
        
        Refresh();
        Update();
    }

    protected override void OnExecute(params object[] values)
    {
        // Fallback popup position, used when no status-bar button bound to this command is found.
        var x = 30;
        var y = 60;
        if (MainForm.Controls.OfType<RibbonStatusBar>().FirstOrDefault()
            ?.ExtendedStrip?.Items.OfType<RibbonStatusBarButton>().FirstOrDefault(b => ReferenceEquals(b.Command, this)) is { } button)
        {
            // Converts the button's top-left corner to screen coordinates and moves right by the
            // button width, so the popup opens beside the button's right edge.
            var point = button.HostControl.PointToScreen(button.Bounds.Location);
            x = point.X + button.Bounds.Width;
            y = point.Y;
        }
        BackgroundJobsPopup.Show(backgroundJobManager, x, y);
    }
}
