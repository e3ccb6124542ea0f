/*
 * Opens the publish dialog for the current project and drives the steps around it. OnExecute lets
 * the project veto the publish, builds the publish targets through the subclass, picks the active
 * target and the dialog's first page from the command arguments, commits pending work and stops
 * playback. It then starts the Review and Reach target initializations as joinable tasks, which
 * run while the modal dialog is shown. After the dialog closes it waits at most five seconds for
 * those tasks, updates the main window caption, and in its finally block disposes the targets.
 * Subclasses supply the metadata, dialog size, targets and commit step.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using Zaldaren.Configuration;
using Zaldaren.Design.UI.Options;
using Zaldaren.Model;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Publishing;
using System.Windows.Forms;
using System.Collections.Generic;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.ThreeSixty.ViewModel;
using Zaldaren.Design.Publish.ReachThreeSixty;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Design.ReachThreeSixty;
using static Zaldaren.Instances;
using Zaldaren.Translation;
using Autofac;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Publishes the current project.
    /// </summary>
    public abstract class PublishCommand : BaseCommand
    {
        /// <summary>
        /// Static initializers resolve these from the container when the type is first used, so the
        /// container must already be built by then.
        /// </summary>
        private static readonly Zaldaren.ThreeSixty.Model.IServiceToggles ServiceToggles =
            ContainerFactoryBase.Container.Resolve<Zaldaren.ThreeSixty.Model.IServiceToggles>();
        private static readonly IEngagementWindowLauncher EngagementWindowLauncher =
            ContainerFactoryBase.Container.Resolve<IEngagementWindowLauncher>();

        protected abstract IProjectMetadata ProjectMetadata { get; }
        protected abstract Size DialogClientSize { get; }

        public abstract PublishTargets CreatePublishTargets();
        protected abstract void Commit();

        public override string Text => Properties.Resources.PublishCommandText;
        public override string ToolTipTitle => Resources.Properties.Resources.PublishToolTip;

        protected virtual string CancelText => Resources.Properties.Resources.CantPublish;

        /// <summary>
        /// Resolved again on every access, with the log context set to PublishCommand.
        /// </summary>
        private static Serilog.ILogger Logger =>
            ContainerFactoryBase.Container.Resolve<Serilog.ILogger>().ForContext<PublishCommand>();

        protected PublishCommand()
        {
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
            Image = StockResources.GetSharedImage(StockImages.BrightnessSaveTransparent);
        }

        protected override void OnUpdate()
        {
            // Also disabled in the alternate view, in addition to the cases with no publishable
            // project.
            Enabled = HasProject && Project.CanPublish && View != UI.ViewType.Alternate;
            Visible = true;
        }

        protected override void OnExecute(params object[] values)
        {
            var project = Project;
            if (project is null)
                return;

            if (project.IsMultiLanguageProject)
            {
                EngagementWindowLauncher.ShowWindow(new[] { EngagementAction.PublishDialogOpenMlp });
            }

            // Created with false here, while preview passes true. A handler that sets Cancel stops
            // the publish and shows CancelText.
            CancelPublishEventArgs cancelPublish = new CancelPublishEventArgs(false);
            project.OnPublish(cancelPublish);
            if (cancelPublish.Cancel)
            {
                MessageBoxEx.Show(CancelText);
                return;
            }

            CancelPreview();
            // The targets are owned here and disposed in the finally block.
            var publishTargets = CreatePublishTargets();
            try
            {
                // Determine target to publish based on the invariant target name
                if (!CommandBase.IsNullOrEmpty(values))
                {
                    // values[0] is read here as a target name and below as a page Type. Only the
                    // cast that matches yields a value, so the first argument selects either a
                    // target or a page.
                    string invariantTargetName = values[0] as string;

                    if (invariantTargetName is not null)
                    {
                        // An unknown name leaves the default active target in place.
                        var targetIndex = FindTargetIndex(publishTargets, invariantTargetName);
                        if (targetIndex >= 0)
                            publishTargets.ActiveTargetIndex = targetIndex;
                    }
                }

                Commit();
                Timeline?.StopPlayback();

                var joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

                JoinableTask initializeTask = null;
                JoinableTask reachInitializeTask = null;

                if (ServiceToggles.IsPublishToReviewEnabled)
                {
                    // Single throws unless exactly one Review target exists. That throw happens
                    // outside the task, so it ends OnExecute after the finally block disposes the
                    // targets.
                    var reviewTarget = publishTargets.Targets.OfType<ReviewTargetContext>().Single();
                    // Failures inside the task are reported through ErrorReporter rather than
                    // rethrown, so they do not prevent the dialog from opening.
                    initializeTask = joinableTaskFactory.RunAsync(async () =>
                    {
                        try
                        {
                            await reviewTarget.InitializeAsync(
                                    ProjectMetadata, 
                                    publishTargets, 
                                    Factory.ReviewItemFactory, 
                                    Factory.Connection,
                                    joinableTaskFactory, 
                                    ContainerFactoryBase.Container.Resolve<IProjectProvider>()
                                ).ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            await ErrorReporter.HandleForegroundExceptionAsync(ex).ConfigureAwait(false);
                        }
                    });

                    if (FeatureExtensions.IsAvailable(Features.Localization))
                    {
                        // Load current languages that are selected
                        if (!CommandBase.IsNullOrEmpty(values) && values.Length >= 2)
                        {
                            if (values[1] is IEnumerable<ILanguage> languages)
                            {
                                reviewTarget.UI.Languages = languages.ToList();
                            }
                        }
                    }
                }
                
                if (ServiceToggles.IsReachEnabled)
                {
                    reachInitializeTask = joinableTaskFactory.RunAsync(async () =>
                    {
                        try
                        {
                            // Here Single runs inside the task's try block, so a missing or
                            // duplicate Reach target is reported instead of ending the command.
                            var reachContext = publishTargets.Targets.OfType<Zaldaren.Design.Publish.ReachThreeSixty.TargetContext>().Single();
                            await reachContext.InitializeAsync(
                                ProjectMetadata,
                                publishTargets,
                                new ReachPublisher(Factory.ReachFactory.Publisher, Logger),
                                ServiceToggles,
                                Factory.Connection
                            ).ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            await ErrorReporter.HandleForegroundExceptionAsync(ex).ConfigureAwait(false);
                        }
                    });
                }

                Type defaultPage = null;
                if (!CommandBase.IsNullOrEmpty(values))
                {
                    defaultPage = values[0] as Type;
                }

                // When localization is available and no form is active, the main form owns the
                // dialog. In every other case the active form is used, and that may be null.
                var dlgOwner = FeatureExtensions.IsAvailable(Features.Localization)
                               && Form.ActiveForm == null
                                   ? UICommandBase.MainFormBase
                                   : Form.ActiveForm;

                // The factory lambda builds a failure dialog titled with the project title. The
                // follow-up engagement window is shown only when Show returns true and a
                // multi-language project had Review as its active target.
                if (Zaldaren.Windows.Forms.Publishing.Publish.Show(dlgOwner, new PlayerWriterFactory(), publishTargets,
                    defaultPage, true, DialogClientSize, (args) =>
                    {
                        return new PublishFailureDialog(((IProjectMetadata)Project).Title, args);
                    }, GetPublishHeader()))
                {
                    if (project.IsMultiLanguageProject &&
                        publishTargets.ActiveTarget is ReviewTargetContext)
                    {
                        EngagementWindowLauncher.ShowWindow(new[] { EngagementAction.MlpPublishedToReview });
                    }
                }

                // Each Join waits for its initialization until the shared five-second token fires.
                // The resulting OperationCanceledException is swallowed; it ends only the wait,
                // not the task.
                using (var cancelUploads = new CancellationTokenSource(TimeSpan.FromSeconds(5)))
                {
                    try
                    {
                        initializeTask?.Join(cancelUploads.Token);
                        reachInitializeTask?.Join(cancelUploads.Token);
                    }
                    catch (OperationCanceledException) { }
                }

                MainForm.UpdateCaption();
            }
            finally
            {
                publishTargets?.Dispose();
            }
        }

        /// <summary>
        /// Returns the index of the first target whose InvariantLanguageName matches the name
        /// exactly, using an ordinal, case-sensitive comparison, or -1 if none matches. For targets
        /// named "A", "B", "B" and the name "B", it returns 1.
        /// </summary>
        private static int FindTargetIndex(PublishTargets publishTargets, string invariantTargetName)
        {
            for (int i = 0; i < publishTargets.Targets.Count; i++)
            {
                if (string.Equals(publishTargets.Targets[i].InvariantLanguageName, invariantTargetName, StringComparison.Ordinal))
                {
                    return i;
                }
            }

            return -1;
        }


        /// <summary>
        /// Picks the header shown above the publish dialog. Demo files get the localization demo
        /// header. Multi-language projects get the localization PLG header when that feature is on
        /// but publishing translations is not. Every other case gets the accessibility issues
        /// header.
        /// </summary>
        private PublishHeaderControl GetPublishHeader()
        {
            if (Project?.IsLocalizationDemoFile ?? false)
            {
                return new Zaldaren.Design.Localization.View.LocalizationDemoPublishHeaderControl();
            }
            else if (Zaldaren.Configuration.FeatureExtensions.IsAvailable(Zaldaren.Configuration.Features.LocalizationPlg) &&
                    !Zaldaren.Configuration.FeatureExtensions.IsAvailable(Zaldaren.Configuration.Features.LocalizationCanPublishTranslations))
            {
                if (Project?.IsMultiLanguageProject ?? false)
                {
                    return new Zaldaren.Design.Localization.View.LocalizationPlgPublishHeaderControl();
                }
            }

            return new Zaldaren.Design.ErrorList.View.AccessibilityIssuesPublishHeaderControl();
        }
    }
}
