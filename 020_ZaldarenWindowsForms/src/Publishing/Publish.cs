using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// The publish dialog: one tab per publish target down the left side and the selected
    /// target's settings panel on the right. Only the selected target's panel is enabled and on
    /// top; while a publish runs the tabs and panels are locked.
    /// </summary>
    public class Publish : BaseForm, IPublish
    {
        private readonly Panel panelTabs;
        private readonly Panel panelContainer;
        private readonly Button buttonClose;
        private readonly Button buttonPublish;
        private readonly object playerWriterFactory;
        private readonly Func<PublishArgs, IPublishFailureDialog> createFailureDialog;
        private readonly PublishHeaderControl header;
        private readonly ElementHostEx headerHost;
        private readonly IPublishTargets publishTargets;
        private readonly List<TargetTab> tabs = new List<TargetTab>();
        private TargetTab selectedTab;
        private bool isValid = true;
        private bool publishing;
        private int tabHeight = 60;
        private readonly PublishAutomationState automation = new PublishAutomationState();
        private bool successDialogOpen;

        public Publish(IPublishTargets publishTargets)
            : this(publishTargets, null, null, null)
        {
        }

        public Publish(IPublishTargets publishTargets, object playerWriterFactory,
            Func<PublishArgs, IPublishFailureDialog> createFailureDialog, PublishHeaderControl header)
        {
            this.publishTargets = publishTargets ?? throw new ArgumentNullException(nameof(publishTargets));
            this.playerWriterFactory = playerWriterFactory;
            this.createFailureDialog = createFailureDialog;
            this.header = header;

            SuspendLayout();
            panelTabs = new Panel { Name = "panelTabs", Dock = DockStyle.Left, Width = 220 };
            panelContainer = new Panel { Name = "panelContainer", Dock = DockStyle.Fill };
            var panelButtons = new Panel { Name = "panelButtons", Dock = DockStyle.Bottom, Height = 40 };
            buttonPublish = new Button { Name = "buttonPublish", Text = "Publish", Dock = DockStyle.Right, Width = 100 };
            buttonClose = new Button { Name = "buttonClose", Text = "Close", Dock = DockStyle.Right, Width = 100 };
            buttonPublish.Click += (sender, e) => PublishSelectedTarget();
            buttonClose.Click += (sender, e) => CloseOrCancel();
            panelButtons.Controls.Add(buttonPublish);
            panelButtons.Controls.Add(buttonClose);
            Controls.Add(panelContainer);
            Controls.Add(panelTabs);
            Controls.Add(panelButtons);
            if (header != null && header.ShouldShow)
            {
                // The header is a WPF control, hosted at the top of the dialog.
                headerHost = new ElementHostEx
                {
                    Name = "headerHost",
                    Dock = DockStyle.Top,
                    Height = header.DesiredHeight,
                    BackColor = header.BackgroundColor,
                    Child = header,
                };
                header.CloseRequested += (sender, e) => Close();
                header.HideRequested += (sender, e) => headerHost.Hide();
                header.ShowRequested += (sender, e) => headerHost.Show();
                Controls.Add(headerHost);
            }
            AcceptButton = buttonPublish;
            CancelButton = buttonClose;
            ClientSize = new Size(860, 560);
            Name = "Publish";
            Text = "Publish";
            ResumeLayout(false);

            LoadTargets();
        }

        [DefaultValue(60)]
        public int TabHeight
        {
            get => tabHeight;
            set
            {
                if (tabHeight == value)
                    return;

                tabHeight = value;
                foreach (var tab in tabs)
                    tab.Height = tabHeight;
            }
        }

        /// <summary>
        /// The selected tab: its target is activated and its panel enabled and brought to front
        /// before the previous tab's panel is disabled.
        /// </summary>
        internal TargetTab SelectedTab
        {
            get => selectedTab;
            set
            {
                if (selectedTab == value)
                    return;

                var lastTab = selectedTab;
                selectedTab = value;

                if (selectedTab != null)
                {
                    selectedTab.Invalidate();
                    var ui = selectedTab.Target.UI;
                    ui.Activate();
                    ui.Enabled = true;
                    ui.BringToFront();
                    IsValid = ui.IsValid;
                    publishTargets.ActiveTargetIndex = publishTargets.Targets.IndexOf(selectedTab.Target);
                    header?.NotifyTargetChanged(selectedTab.Target);
                    if (headerHost != null)
                        headerHost.Visible = !header.ShouldHideForTarget(selectedTab.Target);
                }

                if (lastTab != null)
                {
                    lastTab.Invalidate();
                    lastTab.Target.UI.Enabled = false;
                }
            }
        }

        ITargetTab IPublish.SelectedTab => SelectedTab;

        public bool IsValid
        {
            get => isValid;
            set
            {
                isValid = value;
                buttonPublish.Enabled = isValid && !publishing;
            }
        }

        /// <summary>
        /// True while a publish runs: tabs and settings are locked and the wait cursor shows.
        /// </summary>
        public bool Publishing
        {
            get => publishing;
            set
            {
                if (publishing == value)
                    return;

                publishing = value;
                panelTabs.Enabled = !publishing;
                panelContainer.Enabled = !publishing;
                buttonPublish.Enabled = isValid && !publishing;
                UseWaitCursor = publishing;
                header?.NotifyPublishingChanged(publishing);
            }
        }

        /// <summary>
        /// The outcome of a publish: the published folder and files on success, else the failure.
        /// </summary>
        public void ShowPublishResult(PublishArgs args)
        {
            if (args == null || args.Cancelled)
                return;

            if (args.Success)
            {
                var text = string.IsNullOrEmpty(args.SuccessDescription) ? args.OutputFolder : args.SuccessDescription;
                successDialogOpen = true;
                try
                {
                    using var success = CreateSuccessDialog(text ?? string.Empty, args);
                    success.ShowDialog(this);
                }
                finally
                {
                    successDialogOpen = false;
                }
            }
            else if (args.FailureException != null)
            {
                MessageBox.Show(this, args.FailureException.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Shows the dialog on the targets, starting on the target whose type (or panel type) is
        /// <paramref name="defaultPage" /> when <paramref name="setTarget" />; true when a publish
        /// succeeded.
        /// </summary>
        public static bool Show(IWin32Window owner, object playerWriterFactory, IPublishTargets targets, Type defaultPage,
            bool setTarget, Size clientSize, Func<PublishArgs, IPublishFailureDialog> createFailureDialog,
            PublishHeaderControl header)
        {
            if (setTarget && defaultPage != null)
            {
                var index = targets.Targets.ToList().FindIndex(target => defaultPage.IsInstanceOfType(target) || defaultPage.IsInstanceOfType(target.UI));
                if (index >= 0)
                    targets.ActiveTargetIndex = index;
            }

            using var dialog = new Publish(targets, playerWriterFactory, createFailureDialog, header);
            if (!clientSize.IsEmpty)
                dialog.ClientSize = clientSize;

            return dialog.ShowDialog(owner) == DialogResult.OK;
        }

        /// <summary>
        /// Validates the selected target's panel and publishes with its folder and languages; a
        /// success saves the publish settings and closes the dialog, a failure is shown.
        /// </summary>
        private async void PublishSelectedTarget()
        {
            if (selectedTab == null)
                return;

            automation.Validate();
            if (!selectedTab.NotifyValidating())
            {
                automation.Fail();
                return;
            }

            var target = selectedTab.Target;
            var ui = target.UI;
            var args = new PublishArgs
            {
                OutputFolder = ui.Folder,
                Languages = ui.Languages?.Count > 0 ? ui.Languages : null,
                PrimaryLanguage = Zaldaren.Design.ProjectProvider.Current?.Languages.PrimaryLanguage,
                LanguageOutputType = ui.LanguageOutputType,
            };
            foreach (var action in publishTargets.Actions)
                args.Actions.Add(action);

            Publishing = true;
            automation.Begin();
            try
            {
                // The targets' publish gate (tracking, translation credits) decides first: it may
                // stop the publish or narrow it to the source language.
                var decision = publishTargets is IPublishTrackingHooks hooks
                    ? await hooks.BeforePublishAsync(target, Guid.NewGuid())
                    : PublishGateDecision.Proceed;
                if (decision == PublishGateDecision.Cancel)
                {
                    Publishing = false;
                    automation.Cancel();
                    return;
                }

                if (decision == PublishGateDecision.PublishSourceLanguageOnly)
                    args.Languages = null;

                target.Publish(playerWriterFactory, args, (sender, e) => PublishCompleted(e));
            }
            catch (Exception ex)
            {
                args.FailureException = ex;
                PublishCompleted(args);
            }
        }

        private void PublishCompleted(PublishArgs args)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => PublishCompleted(args)));
                return;
            }

            Publishing = false;
            automation.Complete(args);
            if (publishTargets is IPublishTrackingHooks hooks)
                _ = hooks.AfterPublishAsync(args.Success ? Zaldaren.Design.Publish.PublishOutcome.Success
                    : args.Cancelled ? Zaldaren.Design.Publish.PublishOutcome.Cancelled : Zaldaren.Design.Publish.PublishOutcome.Failed);
            if (args.Success)
            {
                publishTargets.SaveState();
                if (args.ShowSuccess)
                    ShowPublishResult(args);
                DialogResult = DialogResult.OK;
            }
            else if (!args.Aborted && !args.Cancelled && createFailureDialog != null)
            {
                using var failureDialog = createFailureDialog(args);
                failureDialog?.ShowCenteredDialog(Handle);
            }
            else
            {
                ShowPublishResult(args);
            }
        }

        /// <summary>
        /// The success page: what was published and a button for each of the publish's actions
        /// (e-mail, FTP, zip, open the folder, view), which it runs on the published files.
        /// </summary>
        private Form CreateSuccessDialog(string text, PublishArgs args)
        {
            var dialog = new Form { Text = Text, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(460, 180), MinimizeBox = false, MaximizeBox = false };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var actions = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (var action in args.Actions.Where(a => a.Visible))
            {
                var button = new PublishActionMetroButton(action.Name, action.Icon) { Width = 140, Height = 40 };
                button.Click += (sender, e) => ExecuteAction(action, args);
                actions.Controls.Add(button);
            }

            if (args.ViewButtonVisible)
            {
                var view = new PublishActionMetroButton(args.ViewButtonText ?? "View", null) { Width = 140, Height = 40 };
                view.Click += (sender, e) => publishTargets.View(args.Files, PublishedLanguage(args));
                actions.Controls.Add(view);
            }

            dialog.Controls.Add(actions);
            dialog.Controls.Add(new Label { Text = text, Dock = DockStyle.Top, Height = 50 });
            dialog.Controls.Add(ok);
            dialog.AcceptButton = ok;
            return dialog;
        }

        /// <summary>Runs a success page's action on the published files (the link of the published course's language for a multi-language one).</summary>
        internal static void ExecuteAction(IPublishAction action, PublishArgs args)
        {
            if (action is IFilePublishAction fileAction)
                fileAction.Execute(args.Files);
            else if (action is IMultiLanguagePublishAction languageAction)
                languageAction.Execute(PublishedLanguage(args));
        }

        /// <summary>The language the success page opens and links: the primary one, else the first published.</summary>
        private static Zaldaren.Translation.ILanguage PublishedLanguage(PublishArgs args) => args.PrimaryLanguage ?? args.Languages?.FirstOrDefault();

        /// <summary>
        /// Close cancels a running publish, else closes the dialog.
        /// </summary>
        private void CloseOrCancel()
        {
            if (publishing)
            {
                automation.Cancel();
                selectedTab?.Target.Cancel();
            }
            else
                DialogResult = DialogResult.Cancel;
        }

        /// <summary>The publish dialog that is open, for an automation client.</summary>
        public static bool TryGetActiveInstance(out Publish publish)
        {
            publish = Application.OpenForms.OfType<Publish>().LastOrDefault(form => !form.IsDisposed);
            return publish != null;
        }

        /// <summary>"ready", "queued", "validating", "publishing", or how the last publish ended.</summary>
        public string AutomationPhase => automation.Phase;

        public string AutomationOutputDirectory => automation.OutputDirectory;

        public IReadOnlyList<string> AutomationOutputFiles => automation.OutputFiles;

        public bool AutomationIsPublishButtonEnabled => buttonPublish.Enabled;

        /// <summary>True while the box that reports a successful publish is shown.</summary>
        public bool IsPublishSuccessDialogOpen => successDialogOpen;

        public IReadOnlyList<string> GetTargetInvariantNames() => tabs.Select(tab => tab.Target.InvariantLanguageName).ToList();

        public string GetActiveTargetInvariantName() => selectedTab?.Target.InvariantLanguageName ?? string.Empty;

        /// <summary>Selects the target's tab; false while a publish runs or when no target has that name.</summary>
        public bool TrySelectTargetByInvariantName(string invariantTargetName)
        {
            if (publishing)
                return false;

            var tab = tabs.FirstOrDefault(t => string.Equals(t.Target.InvariantLanguageName, invariantTargetName, StringComparison.OrdinalIgnoreCase));
            if (tab == null)
                return false;

            SelectedTab = tab;
            return true;
        }

        public void AutomationQueuePublish() => automation.Queue();

        public void AutomationPerformPublishClick() => buttonPublish.PerformClick();

        public void AutomationRecordPublishFailure() => automation.Fail();

        public void AutomationPerformCancelClick() => buttonClose.PerformClick();

        /// <summary>Closes the success box as its OK button would; false when it is not shown.</summary>
        public bool AutomationDismissSuccess()
        {
            if (!successDialogOpen)
                return false;

            SendKeys.SendWait("{ENTER}");
            return true;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            header?.NotifyPublishClosed();
        }

        private void LoadTargets()
        {
            foreach (var target in publishTargets.Targets)
            {
                // Every panel is added disabled; SelectedTab enables only the active one.
                if (target.UI is Control ui)
                {
                    panelContainer.Controls.Add(ui);
                    ui.Enabled = false;
                }

                var tab = new TargetTab(target, this);
                tabs.Add(tab);
                panelTabs.Controls.Add(tab);
            }

            // Docked tabs stack in reverse z-order: bring each to front so the first target's tab
            // is at the top.
            foreach (var tab in tabs)
                tab.BringToFront();

            if (tabs.Count == 0)
                return;

            var index = publishTargets.ActiveTargetIndex;
            SelectedTab = tabs.FirstOrDefault(t => publishTargets.Targets.IndexOf(t.Target) == index) ?? tabs[0];
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            selectedTab?.Target?.UI?.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            // The target panels belong to the targets, not to this form.
            panelContainer.Controls.Clear();
            base.Dispose(disposing);
        }
    }
}
