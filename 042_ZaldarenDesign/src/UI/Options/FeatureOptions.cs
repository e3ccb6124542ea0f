/*
 * Features-tab option control that works straight on the settings objects and ignores the XML
 * state it is given. LoadState copies the translation, upgraded-text, notification and
 * captions-on-project-open settings into check boxes. It shows the AI section only when the AI
 * assistant is available. SaveState writes the boxes back, but the AI import-caption and alt-text
 * settings are written only when the AI assistant is available. No change here ever requires a
 * restart.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Globalization;
using static Zaldaren.Instances;
using Zaldaren.Properties;
using static Zaldaren.Windows.Forms.Instances;
using Autofac;
using System.Collections.Generic;

namespace Zaldaren.Design.UI.Options
{
    internal sealed partial class FeatureOptions : OptionBase
    {
        /// <summary>
        /// Resolved once in the constructor; SaveState compares its Enabled value with the check
        /// box to detect a change.
        /// </summary>
        private readonly TranslationSettings translationSettings;
        private readonly IEngagementWindowLauncher engagementWindowLauncher;
        
        public FeatureOptions()
        {
            InitializeComponent();
            
            // Resolved after InitializeComponent, so the container must exist before this control
            // is created.
            translationSettings = ContainerFactoryBase.Container.Resolve<TranslationSettings>();
            engagementWindowLauncher = ContainerFactoryBase.Container.Resolve<IEngagementWindowLauncher>();

            // Overrides the text the designer applied from resources.
            checkboxTranslation.Text = Resources.Properties.Resources.SettingEnhancedTranslationDescription;
        }
        
        /// <summary>
        /// The AI section counts as available only when the subscription feature is available and
        /// the assistant's status does not trigger the engagement window.
        /// </summary>
        private bool IsAiAssistantAvailable => Features.AiAssistantSubscription.IsAvailable() && !engagementWindowLauncher.StatusTriggersEngagement(SubscriptionFeatures.AiAssistant.Status);
        /// <summary>
        /// Needs both the new-prompts feature and the AI subscription. LoadState reads it only
        /// after IsAiAssistantAvailable is true.
        /// </summary>
        private bool IsAutoGenerateCaptionsOnProjectOpenAvailable => Features.AutoGenerateCaptionsNewPrompts.IsAvailable() && Features.AiAssistantSubscription.IsAvailable();

        public bool IsRestartRequired()
        {
            return false;
        }

        public override void SaveState(System.Xml.XmlTextWriter writer)
        {
            // Compared before assigning. For example, if Enabled is true and the box is unchecked,
            // the change is logged with opted-out true.
            bool translationChanged = translationSettings.Enabled != checkboxTranslation.Checked;
            translationSettings.Enabled = checkboxTranslation.Checked;
            // Logged only when the translation setting changed.
            if (translationChanged)
                Zaldaren.Instances.Analytics.Track("open-xml-translation-feature-changed", new Dictionary<string, object>{{"opted-out", !checkboxTranslation.Checked}});
            Windows.Forms.Instances.EnvironmentSettings.NewProjectsUseUpgradedText = checkBoxUpgradeText.Checked;
            Windows.Forms.Instances.EnvironmentSettings.InAppNotificationsEnabled = checkBoxAppNotifications.Checked;
            // Written even when the AI section is hidden; the hidden box then holds the value
            // LoadState gave it.
            Workspace.GenerateAiCaptionsOnProjectOpen = checkBoxAutoAiProjectOpenClosedCaptions.Checked;

            // When unavailable, the import-caption and alt-text settings keep their stored values.
            if (!IsAiAssistantAvailable)
                return;
            
            Workspace.GenerateAiCaptionsOnImport = checkBoxAutoAiClosedCaptions.Checked;
            Workspace.GenerateAiAltTextWhenMissing = checkBoxAutoAiAltText.Checked;
        }

        public override void LoadState(string state)
        {
            // General
            checkboxTranslation.Checked = translationSettings.Enabled;
            checkBoxUpgradeText.Checked = Windows.Forms.Instances.EnvironmentSettings.NewProjectsUseUpgradedText;
            checkBoxAppNotifications.Checked = Windows.Forms.Instances.EnvironmentSettings.InAppNotificationsEnabled;
            // Loaded before the availability check, so a hidden box still carries the stored value
            // back through SaveState.
            checkBoxAutoAiProjectOpenClosedCaptions.Checked = Workspace.GenerateAiCaptionsOnProjectOpen;

            if (!IsAiAssistantAvailable)
            {
                labelAiAssistant.Visible = false;
                checkBoxAutoAiClosedCaptions.Visible = false;
                checkBoxAutoAiAltText.Visible = false;
                labelAiDisclaimer.Visible = false;
                checkBoxAutoAiProjectOpenClosedCaptions.Visible = false;
                autoAiProjectOpenClosedCaptionsDisclaimer.Visible = false;
                return;
            }
            
            checkBoxAutoAiClosedCaptions.Checked = Workspace.GenerateAiCaptionsOnImport;
            checkBoxAutoAiAltText.Checked = Workspace.GenerateAiAltTextWhenMissing;
            // Even with the AI section shown, the project-open box and its disclaimer also depend
            // on the extra feature flag.
            checkBoxAutoAiProjectOpenClosedCaptions.Visible = IsAutoGenerateCaptionsOnProjectOpenAvailable;
            autoAiProjectOpenClosedCaptionsDisclaimer.Visible = IsAutoGenerateCaptionsOnProjectOpenAvailable;

        }

        /// <summary>
        /// Disposes the designer's component container, if one was created, before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
