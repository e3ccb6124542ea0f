/*
 * Shows a list of background jobs near a given screen corner and keeps it in step with the job
 * manager. The constructor subscribes to manager changes and wraps each job in a view model whose
 * Dismissed event removes and deregisters it. It also animates the list's height to fit. The
 * window closes when its last job is dismissed, when the manager reports no jobs, or when it is
 * deactivated, and closing disposes the subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using Zaldaren.BackgroundJobs;
using Zaldaren.Configuration;
using ElbeLia.Properties;
using Zaldaren.Wpf;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Window = System.Windows.Window;

namespace ElbeLia.BackgroundJobs
{
    using Storyboard = System.Windows.Media.Animation.Storyboard;

    public partial class BackgroundJobsPopup : Window
    {
        private readonly IBackgroundJobManager backgroundJobManager;
        private readonly IDisposable jobsChangedSubscription;
        public ObservableCollection<BackgroundJobViewModel> Jobs { get; }
        public const double ItemHeight = 35;
        private const double BottomMargin = 7;
        private const double MaxItemsToShow = 6;
        private const int MillisecondsPerItem = 50;
        private bool closing;
        private JoinableTaskFactory joinableTaskFactory;
        /// <summary>
        /// Resolved from the container on first use and then cached.
        /// </summary>
        private JoinableTaskFactory JoinableTaskFactory => joinableTaskFactory ?? (joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>());

        private BackgroundJobsPopup(IBackgroundJobManager backgroundJobManager)
        {
            this.backgroundJobManager = backgroundJobManager;
            jobsChangedSubscription = this.backgroundJobManager.JobsChangedObservable.Subscribe(OnJobsChanged);
            var jobs = backgroundJobManager.GetJobs();

            InitializeComponent();

            // The window height is fixed here. Resize caps the list's animated height at this
            // value.
            Height = 10 + 200 + MainItemsControl.Margin.Top + MainItemsControl.Margin.Bottom;

            var initialJobs = jobs.Select(j => new BackgroundJobViewModel(j)).ToList();

            foreach (var job in initialJobs)
            {
                // The handler reads Jobs only when it runs, after the collection below has been
                // assigned.
                job.Dismissed += delegate (object sender, EventArgs _)
                {
                    if (sender is BackgroundJobViewModel c)
                    {
                        Jobs.Remove(c);
                        Resize(MillisecondsPerItem);
                        backgroundJobManager.DeRegisterJob(c.Job);
                    }
                    if (Jobs.Count == 0)
                    {
                        // Set before Close so the Deactivated handler below does not call Close a
                        // second time while the window is closing.
                        closing = true;
                        Close();
                    }
                };
            }


            Jobs = new ObservableCollection<BackgroundJobViewModel>(initialJobs);
            Loaded += delegate (object _, RoutedEventArgs _) { Focus(); };
            Deactivated += delegate (object _, EventArgs _)
            {
                if (!closing)
                {
                    Close();
                }
            };

            DataContext = Jobs;
            Resize(MillisecondsPerItem * Jobs.Count);
        }

        private void Resize(int milliseconds)
        {
            // The target height is the item rows plus margins, capped at the window height. With 3
            // jobs, zero margins and a window height of 210, it animates from the current border
            // height to 105 over the given milliseconds.
            var min = (Jobs.Count * ItemHeight) + MainItemsControl.Margin.Top + MainItemsControl.Margin.Bottom;
            min = Math.Min(min, Height);
            var storyboard = new Storyboard();
            var heightAnimation = new DoubleAnimation(MainBorder.Height, min, TimeSpan.FromMilliseconds(milliseconds));
            Storyboard.SetTarget(heightAnimation, MainBorder);
            Storyboard.SetTargetProperty(heightAnimation, new PropertyPath(HeightProperty));
            storyboard.Children.Add(heightAnimation);
            storyboard.Begin();
        }

        private void OnJobsChanged(BackgroundJobsChangedEventArgs e)
        {
            // Only an empty job list matters here, and other changes are ignored.
            if (backgroundJobManager.GetJobs().Count != 0) return;

            JoinableTaskFactory.RunAsync(
                async () =>
                {
                    // The notification may arrive off the UI thread, and Close must run on it.
                    await JoinableTaskFactory.SwitchToMainThreadAsync();
                    closing = true;
                    Close();
                });
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            jobsChangedSubscription?.Dispose();
        }

        public static void Show(IBackgroundJobManager backgroundJobManager, int right, int bottom)
        {
            var popup = new BackgroundJobsPopup(backgroundJobManager);
            // Places the popup's right edge at right and its bottom BottomMargin above bottom.
            popup.Left = right - popup.Width;
            popup.Top = bottom - popup.Height - BottomMargin;
            popup.Show();
        }
    }

    /// <summary>
    /// Wraps one job for binding. It exposes the job's synchronous action, its async function, and
    /// a dismiss command that raises Dismissed for the popup to handle.
    /// </summary>
    public class BackgroundJobViewModel
    {
        public IBackgroundJob Job { get; }
        public event EventHandler Dismissed;
        public System.Windows.Input.ICommand ActionCommand { get; }
        public System.Windows.Input.ICommand AsyncFuncCommand { get; }
        public System.Windows.Input.ICommand DismissCommand { get; }

        public BackgroundJobViewModel(IBackgroundJob job)
        {
            Job = job;
            ActionCommand = new Command(() => { job.Action.Invoke(job); });
            AsyncFuncCommand = new AsyncCommand(async _ => { await job.AsyncFunc(); });
            DismissCommand = new Command(() => { Dismissed?.Invoke(this, EventArgs.Empty); });
        }
    }
}
