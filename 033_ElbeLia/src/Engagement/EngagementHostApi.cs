/*
 * Adds the engagement-specific actions to a browser host API and chooses which URL the page loads.
 * Most public methods pass straight through, either to the view model (feature name, close, create
 * and update from JSON) or to application services (focusing the AI chat side panel, opening a
 * link). GetUrl tries three sources in order: a non-empty debug URL from the registry when that
 * feature is available, then the view model's engagement URL, then the base class URL. Page loads
 * are not counted, because the count hook is overridden with an empty body.
 */
using System;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using Zaldaren.Design.Commands;
using ElbeLia.Commands;
using ElbeLia.FontUsage;
using ElbeLia.Forms;
using ElbeLia.Internal;
using Zaldaren.Windows.Forms.Forms;
using CefSharp;
using Microsoft.Extensions.Logging;
using ResourcesStrings = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Engagement
{
    /// <summary>
    /// The host API for the ai engagement windows that are hosted in a browser control
    /// </summary>
    internal sealed class EngagementHostApi : BrowserControlHostApiBase
    {
        /// <summary>
        /// Handed to the base class through StorylineComponentsDestination.
        /// </summary>
        private const string SlComponentsDestination = "engagements";
        private readonly EngagementViewModel viewModel;

        internal EngagementHostApi(
            IWebBrowser webBrowser,
            EngagementViewModel viewModel,
            IProjectProvider projectProvider,
            Func<string, string, string, string, string[], string> showMessageBoxBox) : base(webBrowser, viewModel, projectProvider, showMessageBoxBox)
        {
            // Kept as the concrete type because the engagement members used here are not on the
            // base class's view model parameter.
            this.viewModel = viewModel;
        }

        protected override string StorylineComponentsDestination => SlComponentsDestination;

        protected override ILogger Logger => Loggers.AiPanel;

        public string GetFeatureName()
        {
            return viewModel.UnavailableFeatureName;
        }

        public void RequestClose()
        {
            viewModel.RequestCloseCommand.Execute(null);
        }

        public void OpenChat()
        {
            ((exMainForm)MainFormBase.Current).FocusRightSidePanel(
                Command.GetCommand<SidePanelAiChatCommand>());
        }

        public void OpenUrl(string url)
        {
            Zaldaren.CommonUtils.OpenLink(url);
        }

        public void CreateEngagement(string json)
        {
            viewModel.CreateEngagement(json);
        }

        public void UpdateEngagement(string json)
        {
            viewModel.UpdateEngagement(json);
        }

        protected override string GetUrl()
        {
            if (Features.EngagementWindowDebugUrl.IsAvailable())
            {
                // Example: if the registry value is missing or empty, the pattern fails and the
                // engagement URL is tried next.
                if (GetDebugUrl() is { Length: > 0 } debugUrl)
                {
                    return debugUrl;
                }
            }

            if (!string.IsNullOrEmpty(viewModel.EngagementUrl))
            {
                return viewModel.EngagementUrl;
            }

            return base.GetUrl();
        }

        protected override string GetDebugUrl()
        {
            // Reads the engagementUrl value, defaulting to null; ToString turns a stored value
            // into text, and null stays null.
            return RegistryHelper.ReadFromCommonSettingsRegistryPath("engagementUrl", null)?.ToString();
        }

        // don't track ai panel page load
        protected override void IncrementBrowserPageLoadCount() { }
    }
}
