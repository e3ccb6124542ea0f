/*
 * Decides whether an AI caption or alt text generation may run automatically, and may ask the user
 * first with a settings dialog. PromptUserForAutomaticAiGenerationAsync runs on the main thread.
 * When the subscription status calls for engagement it refuses at once. When no dialog is due, it
 * returns the stored setting. Otherwise it shows one dialog, shared by callers that arrive at the
 * same time through the activePrompt field. After that it rereads the settings and confirms that
 * the feature is available. The settings are read from and written to Workspace, and ResetSettings
 * turns the writable ones back on.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.UI.AiAutoGenSettings;
using Zaldaren.Windows.Forms.Forms;
using Microsoft.VisualStudio.Threading;
using System.Threading.Tasks;
using System;

namespace Zaldaren.Design.Ai.AiAutoGeneration
{
    public sealed class AiAutoGenSettings : IAiAutoGenSettings
    {
        /// <summary>
        /// Holds the dialog task while a dialog is open, so that concurrent callers wait for it
        /// instead of opening a second dialog. It is null at other times.
        /// </summary>
        private JoinableTask activePrompt;

        private readonly IEngagementWindowLauncher engagementWindowLauncher;
        private readonly JoinableTaskFactory joinableTaskFactory;

        private bool ShouldGenerateAiCaptionsOnImport
        {
            get => Workspace.GenerateAiCaptionsOnImport;
            set => Workspace.GenerateAiCaptionsOnImport = value;
        }

        private bool ShouldGenerateAiCaptionsOnProjectOpen => Workspace.GenerateAiCaptionsOnProjectOpen;

        private bool ShouldGenerateAiAltTextWhenMissing
        {
            get => Workspace.GenerateAiAltTextWhenMissing;
            set => Workspace.GenerateAiAltTextWhenMissing = value;
        }

        private bool ShouldShowAiAutoGenSettingsDialog
        {
            get => Workspace.ShowAiAutoGenSettingsDialog;
            set => Workspace.ShowAiAutoGenSettingsDialog = value;
        }

        private bool ShouldShowNewAiAutoGenSettingsDialog => Workspace.ShowNewAiAutoGenSettingsDialog;

        public AiAutoGenSettings(IEngagementWindowLauncher engagementWindowLauncher, JoinableTaskFactory joinableTaskFactory)
        {
            this.engagementWindowLauncher = engagementWindowLauncher;
            this.joinableTaskFactory = joinableTaskFactory;
        }

        public async Task<bool> PromptUserForAutomaticAiGenerationAsync(AiAutoGenerationType aiAutoGenerationType)
        {
            // The settings, the dialog and activePrompt are all used on the main thread, which
            // keeps the check and assignment of activePrompt free of races between callers.
            await joinableTaskFactory.SwitchToMainThreadAsync();

            if (engagementWindowLauncher.StatusTriggersEngagement(SubscriptionFeatures.AiAssistant.Status))
            {
                return false;
            }

            // The new prompt setting only counts for captions, and only when the new prompts
            // feature is available. For alt text, only ShouldShowAiAutoGenSettingsDialog can
            // trigger the dialog.
            bool shouldTriggerDialog = ShouldShowAiAutoGenSettingsDialog ||
                (aiAutoGenerationType == AiAutoGenerationType.Captions && Configuration.Features.AutoGenerateCaptionsNewPrompts.IsAvailable() && ShouldShowNewAiAutoGenSettingsDialog);

            if (!shouldTriggerDialog)
            {
                return IsSettingEnabledForGeneration(aiAutoGenerationType);
            }

            if (activePrompt != null)
            {
                // A second caller waits here for the dialog that is already open. It then rereads
                // the settings like the caller that opened the dialog.
                await activePrompt.JoinAsync().ConfigureAwait(true);
            }
            else
            {
                activePrompt = joinableTaskFactory.RunAsync(async () =>
                {
                    // Yielding lets RunAsync return before the dialog is shown, so activePrompt is
                    // assigned before the dialog loop starts. Without the yield, the dialog could
                    // run inside RunAsync, and a concurrent caller would find activePrompt still
                    // null and open another dialog.
                    await joinableTaskFactory.SwitchToMainThreadAsync(alwaysYield: true);

                    // The feature flag picks which of the two dialogs is shown. The dialogs are
                    // expected to update the Workspace settings that are read afterward.
                    if (Configuration.Features.AutoGenerateCaptionsNewPrompts.IsAvailable())
                    {
                        var dialog = new ImproveCourseAccessibilityDialog(new ImproveCourseAccessibilityViewModel());
                        dialog.ShowCenteredDialog(MainFormBase.Current.Handle);
                    }
                    else
                    {
                        var dialog = new AiAutoGenSettingsDialog(new AiAutoGenSettingsViewModel());
                        dialog.ShowCenteredDialog(MainFormBase.Current.Handle);
                    }
                });

                try
                {
                    await activePrompt.JoinAsync().ConfigureAwait(true);
                }
                finally
                {
                    // Cleared in finally, so that a failed or cancelled dialog does not leave a
                    // finished task that later callers would join instead of prompting again.
                    activePrompt = null;
                }
            }

            // Setting may have been changed to true from default false, so recheck that's still true, and if so, make sure user has access
            bool allowed = IsSettingEnabledForGeneration(aiAutoGenerationType);

            // An allowed generation still returns false when the feature window reports the AI
            // feature as unavailable.
            if (allowed && !engagementWindowLauncher.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
            {
                return false;
            }

            return allowed;
        }

        public void ResetSettings()
        {
            // Only the three writable settings are reset. GenerateAiCaptionsOnProjectOpen and
            // ShowNewAiAutoGenSettingsDialog are left as they are.
            ShouldGenerateAiCaptionsOnImport = true;
            ShouldGenerateAiAltTextWhenMissing = true;
            ShouldShowAiAutoGenSettingsDialog = true;
        }

        private bool IsSettingEnabledForGeneration(AiAutoGenerationType aiAutoGenerationType)
        {
            // Captions are enabled if either the import setting or the project open setting is on.
            // Any type other than Captions or AltText throws.
            return aiAutoGenerationType switch
            {
                AiAutoGenerationType.Captions => ShouldGenerateAiCaptionsOnImport || ShouldGenerateAiCaptionsOnProjectOpen,
                AiAutoGenerationType.AltText => ShouldGenerateAiAltTextWhenMissing,
                _ => throw new ArgumentOutOfRangeException(nameof(aiAutoGenerationType))
            };
        }
    }
}
