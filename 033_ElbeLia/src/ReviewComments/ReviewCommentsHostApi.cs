/*
 * Connects the review comments side panel's embedded browser page to the host application. Host
 * state flows into the page: once the page reports ready, it subscribes to the review comments
 * provider's linked item ids, current slide id and slide dictionary, and forwards each value as a
 * script call. Calls from the page flow the other way, to insert text or images, open snapshots
 * through the shell, move to a slide or unlink a review item, and most of them are logged on entry
 * and on return. The three subscriptions are created in JsAppIsReady and released on disconnect or
 * disposal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Diagnostics;
using Zaldaren.Net.Http;
using ElbeLia.Internal;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Autofac;
using CefSharp;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace ElbeLia.ReviewComments
{
    internal sealed class ReviewCommentsHostApi : BrowserControlHostApiBase
    {
        private readonly string localTestFilePath;
        private readonly ReviewContentInserter reviewContentInserter;
        /// <summary>
        /// Assigned only in JsAppIsReady, so these stay null until the page has reported ready;
        /// this is why every disposal uses the null-conditional call.
        /// </summary>
        private IDisposable projectIdSubscription;
        private IDisposable slideIdSubscription;
        private IDisposable slideNamesSubscription;

        /// <summary>
        /// Supplies the base class with the constant "comments" as the destination name.
        /// </summary>
        protected override string StorylineComponentsDestination => SlComponentsDestination;

        protected override ILogger Logger => Loggers.ReviewComments;

        public ReviewCommentsHostApi(IWebBrowser webBrowser, ReviewCommentsViewModel reviewCommentsViewModel, IHttpClientWrapper httpClient, IProjectProvider projectProvider, Func<string, string, string, string, string[], string> showMessageBoxBox) : 
            base(webBrowser, reviewCommentsViewModel, projectProvider, showMessageBoxBox)
        {
            // Resolved once at construction; GetDebugUrl falls back to this local test page when
            // no registry URL is set.
            localTestFilePath = ChromiumHelper.GetFilePath("review-comments-test.html");
            reviewContentInserter = new ReviewContentInserter(httpClient);
        }

        public override void JsAppIsReady()
        {
            base.JsAppIsReady();
            // The provider's observables are backed by behavior subjects, so each subscription
            // pushes the current value at once and the page starts with complete state. The linked
            // ids are copied to an array so that SetProjectIds serializes a JSON array.
            projectIdSubscription = ContainerFactoryBase.Container.Resolve<IReviewCommentsProvider>().LinkedItemsObservable
                .Select(ids => ids.ToArray())
                .Subscribe(SetProjectIds);

            slideIdSubscription = ContainerFactoryBase.Container.Resolve<IReviewCommentsProvider>().SlideIdObservable
                .Subscribe(SetSlideId);

            slideNamesSubscription = ContainerFactoryBase.Container.Resolve<IReviewCommentsProvider>().SlideNamesObservable
                .Subscribe(SetSlides);
        }

        /// <summary>
        /// All three subscriptions are disposed here; DisposeSubscriptions also disposes them.
        /// </summary>
        public override void JsAppDisconnected()
        {
            base.JsAppDisconnected();
            projectIdSubscription?.Dispose();
            slideIdSubscription?.Dispose();
            slideNamesSubscription?.Dispose();
        }

        public void InsertText(string text)
        {
            Logger.LogInformation("ReviewCommentsHostApi.InsertText({Text})", text ?? string.Empty);
            reviewContentInserter.InsertText(text);
            Logger.LogInformation("ReviewCommentsHostApi.InsertText({Text}) returned", text ?? string.Empty);
        }

        public void InsertImage(string url)
        {
            Logger.LogInformation("ReviewCommentsHostApi.InsertImage({ImageUrl})", url ?? string.Empty);
            // Only absolute http or https URLs reach the inserter. A relative path such as
            // images/a.png, or a file URI, is dropped silently, but both log lines still run.
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                reviewContentInserter.InsertImage(uri);
            }
            Logger.LogInformation("ReviewCommentsHostApi.InsertImage({ImageUrl}) returned", url ?? string.Empty);
        }

        public void OpenSnapshot(string url)
        {
            // Uses the same scheme check as InsertImage, so only web URLs are handed to the shell,
            // which opens them with the system's default handler.
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                var startInfo = new ProcessStartInfo(url) { UseShellExecute = true };
                // The returned Process, which can be null, is disposed at once, so the opened
                // snapshot is not tracked.
                using (Process.Start(startInfo))
                { 
                }
            }
        }

        public void NavigateToSlide(string slideId)
        {
            Logger.LogInformation("ReviewCommentsHostApi.NavigateToSlide({SlideId})", slideId ?? string.Empty);
            // The navigator marshals itself onto the main form's thread with Invoke, so this can
            // be called from the browser's callback thread.
            ReviewCommentsSlideNavigator.NavigateToSlide(slideId);
            Logger.LogInformation("ReviewCommentsHostApi.NavigateToSlide({SlideId}) returned", slideId ?? string.Empty);
        }

        public void UnlinkReviewItem(string reviewItemId)
        {
            Logger.LogInformation("ReviewCommentsHostApi.UnlinkReviewItem({ReviewItemId})", reviewItemId ?? string.Empty);
            ProjectProvider.Project.UnlinkReviewItem(reviewItemId);
            Logger.LogInformation("ReviewCommentsHostApi.UnlinkReviewItem({ReviewItemId}) returned", reviewItemId ?? string.Empty);
        }

        protected override void IncrementBrowserPageLoadCount()
        {
            Zaldaren.Instances.AnalyticsSession.IncrementCommentsBrowserPageLoadCount();
        }

        protected override string GetDebugUrl()
        {
            // When the feature is off, this returns an empty string whatever the registry holds.
            if (!Features.CommentsSidePanelDebugUrl.IsAvailable())
            {
                return string.Empty;
            }

            var debugUrl = RegistryHelper.ReadFromCommonSettingsRegistryPath("commentsUrl")?.ToString();
            // If the commentsUrl registry value is missing or only whitespace, the local test file
            // path is returned; otherwise the registry string is returned as stored.
            return string.IsNullOrWhiteSpace(debugUrl) ? localTestFilePath : debugUrl;
        }

        /// <summary>
        /// Runs the base cleanup first, then releases the three provider subscriptions, which
        /// JsAppDisconnected may already have disposed.
        /// </summary>
        protected override void DisposeSubscriptions()
        {
            base.DisposeSubscriptions();
            projectIdSubscription?.Dispose();
            slideIdSubscription?.Dispose();
            slideNamesSubscription?.Dispose();
        }

        private void SetSlideId(string slideId)
        {
            Logger.LogInformation("ReviewCommentsHostApi.SetSlideId({SlideId})", slideId ?? string.Empty);
            // The slide id can be null when there is no current slide, or the "Storyboard" string
            // the provider uses while that view is active.
            ExecuteScriptAsync(SetSlideIdMethodName, slideId);
            Logger.LogInformation("ReviewCommentsHostApi.SetSlideId({SlideId}) returned", slideId ?? string.Empty);
        }

        private void SetProjectId(string projectIdData)
        {
            Logger.LogEnter(LoggingTypeName, SetProjectIdMethodName, new List<object>
            {
                projectIdData
            });
            ExecuteScriptAsync(SetProjectIdMethodName, projectIdData);
            Logger.LogExit(LoggingTypeName, SetProjectIdMethodName, new List<object>
            {
                projectIdData
            });
        }

        private void SetProjectIds(string[] projectIds)
        {
            Logger.LogInformation("ReviewCommentsHostApi.SetProjectIds({ProjectCount})", projectIds?.Length);
            // The whole array goes to the page's SetProjectId function as one JSON argument: ids a
            // and b give SetProjectId(["a","b"]); and a null array gives SetProjectId(null);.
            ExecuteScriptAsync($"SetProjectId({JsonConvert.SerializeObject(projectIds)});");
            Logger.LogInformation("ReviewCommentsHostApi.SetProjectIds({ProjectCount}) returned", projectIds?.Length);
        }

        private void SetSlides(Dictionary<string, SlideInfo> slideNames)
        {
            Logger.LogInformation("ReviewCommentsHostApi.SetSlides({SlideCount})", slideNames?.Count);
            // Each slide's unique key maps to its serialized SlideInfo. An empty dictionary gives
            // SetSlides({}); and a null one gives SetSlides(null);.
            ExecuteScriptAsync($"SetSlides({JsonConvert.SerializeObject(slideNames)});");
            Logger.LogInformation("ReviewCommentsHostApi.SetSlides({SlideCount}) returned", slideNames?.Count);
        }

        private const string SlComponentsDestination = "comments";
        private const string SetSlideIdMethodName = "SetSlideId";
        private const string SetProjectIdMethodName = "SetProjectId";
        private const string SetSlidesMethodName = "SetSlides";
    }
}
