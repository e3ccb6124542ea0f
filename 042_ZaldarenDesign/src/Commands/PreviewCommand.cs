/*
 * Runs a preview of the open project as an async command. OnExecuteAsync lets the project veto the
 * preview, remembers the current view and ribbon tab, switches the main form to the preview view
 * and hands a completion callback to Preview. It then waits on a TaskCompletionSource until
 * PreviewCompleted finishes it. Static fields hold the in-progress flag, the last view and the
 * last tab, so every preview subclass and the static Close can restore the editor afterwards.
 * Subclasses can change the content provider, the starting ID and the device, and can hook
 * BeginPreview and EndPreview around the run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.ThreeSixty.ViewModel;
using Zaldaren.Design.Publish.ReachThreeSixty;
using Zaldaren.Design.ReachThreeSixty;
using Zaldaren.Design.UI;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Resources;
using Zaldaren.Translation;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Ribbon;
using Microsoft.VisualStudio.Threading;
using RibbonForm = Zaldaren.Windows.Forms.Ribbon.RibbonForm;
using RibbonTab = Zaldaren.Ribbon.Controls.RibbonTab;

namespace Zaldaren.Design.Commands
{
    using RibbonForm = Zaldaren.Windows.Forms.Ribbon.RibbonForm;
    using RibbonTab = Zaldaren.Ribbon.Controls.RibbonTab;

    public class PreviewCommand : AsyncBaseCommand
    {
        /// <summary>
        /// Completed by PreviewCompleted. While it is still pending, a second execution on the same
        /// instance throws.
        /// </summary>
        private TaskCompletionSource<bool> completionSource;
        /// <summary>
        /// Ribbon tab that Close reselects when it restores the view. Save records it, and it is
        /// shared by all preview commands.
        /// </summary>
        private static RibbonTab LastTab;
        /// <summary>
        /// Static, so one running preview disables every preview command through OnUpdate. The
        /// finally block of OnExecuteAsync and Close both reset it.
        /// </summary>
        protected static bool isPreviewInProgress;
        /// <summary>
        /// Time manager that was selected before the preview. PreviewCompleted restores it and then
        /// clears it.
        /// </summary>
        private ITimeManager oldTimeManager;

        /// <summary>
        /// Null keeps the current responsive preview device. A subclass returns a device to force
        /// before launch.
        /// </summary>
        protected virtual Zaldaren.Design.UI.ResponsivePreviewDevice Device => null;
        private bool ChangeDeviceBeforeLaunch => Device != null;

        protected PreviewCommand()
        {
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
            Enabled = false;
            Visible = true;
            Image = null;
            Shortcut = Shortcut.F12;
        }

        public override string Text => Resources.Properties.Resources.Preview;

        public override string ToolTipTitle => Resources.Properties.Resources.PreviewToolTip;

        protected virtual string CancelText => Resources.Properties.Resources.CantPreview;

        /// <summary>
        /// Ends the preview state. With restoreView true it also returns to the view saved in
        /// lastView and reselects the saved ribbon tab, ignoring any failure while touching the
        /// ribbon.
        /// </summary>
        public static void Close(bool restoreView)
        {
            isPreviewInProgress = false;
            if (restoreView)
            {
                View = lastView;

                try
                {
                    CustomRibbon ribbon = ((RibbonForm)MainForm)?.Ribbon;
                    if (ribbon != null)
                    {
                        // set the last tab we were browsing.
                        ribbon.SelectedTab = LastTab;
                    }
                }
                catch
                {
                    // Ignored
                }
            }
        }

        /// <summary>
        /// Records the view and ribbon tab to come back to, but only outside the preview view, so a
        /// repeated call cannot overwrite them with the preview view itself.
        /// </summary>
        private void Save()
        {
            if (View != Views.Preview)
            {
                CancelPreview();
                lastView = View;
                LastTab = ((RibbonForm)MainForm).Ribbon.SelectedTab;
            }
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            if (completionSource != null && !completionSource.Task.IsCompleted)
                throw new InvalidOperationException();

            // Returns before the flag is set, so a preview that is already running keeps its
            // in-progress state.
            if (MainForm.View == Views.Preview || isPreviewInProgress)
                return;

            isPreviewInProgress = true;
            try
            {

                if (HasProject)
                {
                    // A project handler can set Cancel to veto the preview. The user then sees
                    // CancelText, and the finally block still clears the flag.
                    var cancelPreview = new CancelPublishEventArgs(true);
                    Project.OnPublish(cancelPreview);
                    if (cancelPreview.Cancel)
                    {
                        MessageBoxEx.Show(CancelText);
                        return;
                    }

                    BeginPreview();

                    SlideView?.Commit(false, true);

                    Timeline?.Service.StopPlayback();
                    if (Timeline?.TimeManagerController != null)
                    {
                        // The controller itself is selected as the time manager for the preview.
                        // The previous selection is kept so PreviewCompleted can put it back.
                        oldTimeManager = Timeline.TimeManagerController.SelectedTimeManager;
                        Timeline.TimeManagerController.SetSelectedTimeManager(Timeline.TimeManagerController, TimeManagerChangeReason.Selected);
                    }

                    using (new WaitCursor())
                    {
                        if (View != Views.Preview)
                        {
                            // save
                            Save();

                            if (MainForm?.PreviewView is not null)
                            {
                                MainForm.PreviewView.ContentProvider = ContentProvider;
                            }
                            // show before we go in case 360 takes awhile.
                            View = Views.Preview;
                        }

                        // preview
                        completionSource = new TaskCompletionSource<bool>();
                        // A device from a subclass takes priority. Otherwise, a 360-degree image
                        // preview is switched to the desktop device.
                        if (ChangeDeviceBeforeLaunch)
                        {
                            Instances.ResponsivePreview.Device = Device;
                        }
                        else if (MainForm?.PreviewView?.IsPreviewingThreeSixtyDegreeImage ?? false)
                        {
                            Instances.ResponsivePreview.Device = ResponsivePreviewDevice.Desktop;
                        }

                        // Preview starts the work and reports back through PreviewCompleted, which
                        // completes completionSource. The wait cursor stays until then.
                        Preview(PreviewCompleted);

                        await completionSource.Task.ConfigureAwait(false);
                    }
                }
            }
            finally
            {
                isPreviewInProgress = false;
            }
        }

        /// <summary>
        /// Restores the saved time manager first. On error it reports the error and leaves the
        /// preview through Close(true). Otherwise it runs EndPreview, passes StartingID to the
        /// preview view and shows the preview window, unless the run was cancelled or the view has
        /// changed. An exception here faults completionSource so that it surfaces from the awaiting
        /// OnExecuteAsync; otherwise the source gets true.
        /// </summary>
        private void PreviewCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (MainForm == null) return;
            try
            {
                if (oldTimeManager != null)
                {
                    Timeline?.TimeManagerController?.SetSelectedTimeManager(oldTimeManager, TimeManagerChangeReason.Selected);
                    oldTimeManager = null;
                }

                if (e.Error != null)
                {
                    // Show the error here.
                    ErrorReporter.HandleForegroundExceptionAsync(e.Error).Forget();
                    // leave the preview.
                    Close(true);
                }
                else
                {
                    EndPreview();
                    PreviewView.StartingID = StartingID;
                    if (!e.Cancelled && View == Views.Preview)
                    {
                        // show the preview window.
                        MainForm.ShowPreview();
                    }
                }
            }
            catch (Exception ex)
            {
                completionSource.SetException(ex);
                return;
            }

            completionSource.SetResult(true);
        }

        protected virtual void BeginPreview()
        { }

        protected virtual void EndPreview()
        { }

        /// <summary>
        /// Defaults to the whole project; subclasses can narrow it.
        /// </summary>
        protected virtual IPlayerContentProvider ContentProvider
        {
            get { return Project; }
        }

        /// <summary>
        /// An empty string by default. QuickPreviewCommand returns the key of the current slide or
        /// scene instead.
        /// </summary>
        protected virtual string StartingID
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the preview from ContentProvider. completedCallback must eventually run, because
        /// OnExecuteAsync waits for it.
        /// </summary>
        protected virtual void Preview(RunWorkerCompletedEventHandler completedCallback)
        {
            Project.PreparePreview(ContentProvider, true, completedCallback);
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        protected override void OnUpdate()
        {
            // Disabled when there is no project, when the project cannot be published, while any
            // preview runs, and in the accessibility view.
            Enabled = HasProject &&
                Project.CanPublish &&
                !isPreviewInProgress && View != UI.ViewType.Accessibility;
            Visible = true;
        }

        /// <summary>
        /// View to restore after a preview. It starts as the project view and is shared by all
        /// preview commands.
        /// </summary>
        public static int lastView = Views.Project;
    }
}
