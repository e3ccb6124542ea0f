/*
 * Shows a WPF engagement window over the WinForms main form, either because a subscription feature
 * is unavailable or because the growth service returned an engagement to display. The public entry
 * points move onto the main form's thread and build an EngagementViewModel through one of two
 * GetViewModelAsync paths. ShowWindowCoreAsync then opens a modal window owned by the main form
 * and closes it when the view model raises CloseRequested. A static flag limits the identity-based
 * path to one showing per process, while feature-unavailable windows can appear every time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.Growth;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Size = System.Drawing.Size;
using GrowthIdentityResponse = Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse;
using StorylineEngagement = Zaldaren.ThreeSixty.Model.Growth.StorylineEngagement;
// ReSharper disable AssignNullToNotNullAttribute

namespace ElbeLia.Engagement;

internal partial class EngagementWindow : IDisposable
{
    /// <summary>
    /// Resolved once, when the type is first used, so the container must be ready before any member
    /// here is touched.
    /// </summary>
    private static readonly IGrowth Growth = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IGrowth>();
    
    private const int FeatureUnavailableWidth = 900;
    private const int FeatureUnavailableHeight = 500;
    /// <summary>
    /// Process-wide flag, set only after the identity path actually produces an engagement with a
    /// URL.
    /// </summary>
    private static bool alreadyShown;

    public EngagementWindow(EngagementViewModel viewModel)
    {
        DataContext = viewModel;
        InitializeComponent();
    }

    public void Dispose()
    {
        BrowserControl.Dispose();
    }

    /// <summary>
    /// Shows a window whenever a user is attempting to access a feature-gated section of the application which they are not subscribed for.
    /// </summary>
    /// <param name="feature">Any feature with a status that is not available will trigger the window.</param>
    /// <param name="callingClassFullName">Calling class full name to track user actions</param>
    public static bool ShowWindowIfFeatureUnavailable(ISubscriptionFeature feature, string callingClassFullName = "")
    {
        // The force flag acts as if the feature were active, and the window always opens.
        var status = Features.EngagementWindowForce.IsAvailable() ? SubscriptionFeatureStatus.Active : feature.Status;

        // Analytics are sent for every check, whether or not the window opens.
        TrackAnalytics(
            string.IsNullOrEmpty(callingClassFullName) ? GetCallingClassName() : callingClassFullName, 
            feature.Name, status.ToString());

        // True tells the caller the feature may be used; false means the window was shown instead.
        if (!StatusTriggersEngagement(status)) return true;

        ShowWindow(feature);

        return false;
    }

    /// <summary>
    /// Indicates whether engagement window should trigger.
    /// </summary>
    public static bool StatusTriggersEngagement(SubscriptionFeatureStatus status)
    {
        // With the force flag on, every status triggers the window, including Active, Trial and
        // Paid.
        if (Features.EngagementWindowForce.IsAvailable()) return true;
        
        switch (status)
        {
            case SubscriptionFeatureStatus.TrialEnded:
            case SubscriptionFeatureStatus.TrialDisabled:
            case SubscriptionFeatureStatus.Inactive:
            case SubscriptionFeatureStatus.Prohibited:
            case SubscriptionFeatureStatus.Flagged:
            case SubscriptionFeatureStatus.ProEnded:
            case SubscriptionFeatureStatus.NoAccess:
            case SubscriptionFeatureStatus.Cancelled:
                return true;

            case SubscriptionFeatureStatus.Active:
            case SubscriptionFeatureStatus.Trial:
            case SubscriptionFeatureStatus.Paid:
                return false;

            default:
                // Any status not listed above throws rather than defaulting either way.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Shows a window to remind someone of the benefits of the cloud functionality.
    /// </summary>
    public static void ShowWindow(ISubscriptionFeature? unavailableFeature = null)
    {
        var mainForm = MainFormBase.Current;
        // Does nothing when there is no current main form. Invoke runs the start on that form's UI
        // thread, and the show itself is not awaited.
        mainForm?.Invoke(() =>
        {
            ShowWindowCoreAsync(mainForm, () => GetViewModelAsync(unavailableFeature, mainForm.ProductVersion)).Forget();
        });
    }
    
    /// <summary>
    /// Shows a window when one of the engagement action has to be processed..
    /// </summary>
    public static void ShowWindow(IEnumerable<EngagementAction> engagementActions, string? forceEngagement = null)
    {
        var mainForm = MainFormBase.Current;
        mainForm?.Invoke(() =>
        {
            ShowWindowCoreAsync(mainForm, () => GetViewModelAsync(engagementActions, mainForm.ProductVersion, forceEngagement)).Forget();
        });
    }

    /// <summary>
    /// Gets the full name of the outermost class declaring the method two frames up the call stack.
    /// </summary>
    public static string GetCallingClassName()
    {
        try
        {
            // Frame 0 is this method and frame 1 is its direct caller, so frame 2 is the caller's
            // caller. When called from EngagementWindowLauncher, it names whoever used the
            // launcher.
            var frame = new StackFrame(2);
            var type = frame.GetMethod()?.DeclaringType;

            // Walks out of nested types, so the outermost declaring class is the one reported.
            while (type?.ReflectedType is not null)
            {
                type = type.ReflectedType;
            }

            return type?.FullName ?? string.Empty;
        }
        catch (Exception e)
        {
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(e).Forget();
            return string.Empty;
        }
    }

    private static async Task ShowWindowCoreAsync(System.Windows.Forms.Form mainForm, Func<Task<EngagementViewModel?>> viewModelTask)
    {
        try
        {
            // ConfigureAwait(true) keeps the rest of the method on the UI thread, where the window
            // must be created.
            var viewModel = viewModelTask is not null ? await viewModelTask().ConfigureAwait(true) : default;
            // No view model means there is nothing to show, for example when the legacy window has
            // already appeared or no engagement URL came back.
            if (viewModel is null) return;
            
            var window = new EngagementWindow(viewModel);
            // Once loaded, the window takes the main form's position and size, so it covers the
            // form whatever size the view model holds.
            window.Loaded += (_, _) =>
            {
                window.Left = mainForm.Left;
                window.Top = mainForm.Top;
                window.Width = mainForm.Width;
                window.Height = mainForm.Height;
            };

            viewModel.CloseRequested += (_, _) =>
            {
                var form = MainFormBase.Current;
                // ReSharper disable once UsePatternMatching
                if (form == null || !form.Enabled) return;

                // Close and Dispose are queued onto the form's thread; nothing happens when there
                // is no current form or when it is disabled.
                form.BeginInvoke(() =>
                {
                    window.Close();
                    window.Dispose();
                });
            };

            // Makes the main form's window handle the owner of this WPF window, which keeps the
            // window above the form.
            new WindowInteropHelper(window) { Owner = mainForm.Handle };
            window.ShowDialog();
        }
        catch (Exception)
        {
            // ignore errors
        }
    }

    private static async Task<EngagementViewModel?> GetViewModelAsync(ISubscriptionFeature? unavailableFeature, string productVersion)
    {
        // Feature-unavailable windows use a fixed 900 by 500 size with no URL, and they skip the
        // once-only check.
        if (unavailableFeature is not null)
        {
            return new EngagementViewModel(new Size(FeatureUnavailableWidth, FeatureUnavailableHeight), unavailableFeature: unavailableFeature);
        }

        // Legacy engagement window shouldn't be shown more than once
        if (alreadyShown) return null;

        var identityParameters = new EngagementIdentityParameters
        {
            Location = productVersion,
            ForceEngagement = Features.EngagementWindowForce.IsAvailable() ? "ai_slider_modal" : null,
        };
        
        // Asks the growth service for the identity engagement for this product version; a response
        // without an engagement URL shows nothing and leaves the flag unset.
        var response = await Growth.GetIdentityAsync(identityParameters, CancellationToken.None).ConfigureAwait(true);
        if (!ShouldShowWindow(response)) return null;
        alreadyShown = true;
            
        // The engagement's X and Y parameters become the browser width and height.
        return new EngagementViewModel(new Size(response.Engagement.Parameters.X, response.Engagement.Parameters.Y), response.Engagement.Url);
    }
    
    private static async Task<EngagementViewModel?> GetViewModelAsync(IEnumerable<EngagementAction> engagementActions, string productVersion, string? forceEngagement = null)
    {
        // Actions are queried one at a time in order. The first engagement with a URL wins, and
        // later actions are never requested.
        foreach (var action in engagementActions)
        {
            // The action's description attribute text is sent as its name, and Lang is the current
            // UI culture name, such as en-US.
            var payloadParameters = new EngagementPayloadParameters
            {
                Action = Zaldaren.CommonUtils.GetDescriptionAttribute(action),
                Lang = System.Globalization.CultureInfo.CurrentUICulture.Name,
                Location = productVersion,
                ForceEngagement = forceEngagement
            };
            
            var engagement = await Growth.GetEngagementPayloadAsync(payloadParameters, CancellationToken.None).ConfigureAwait(true);
            if (ShouldShowWindow(engagement))
            {
                return new EngagementViewModel(new Size(engagement.Parameters.X, engagement.Parameters.Y), engagement.Url);
            }
        }
        
        return null;
    }

    /// <summary>
    /// Two StorylineEngagement types from different namespaces are checked the same way: a window
    /// is shown only when the engagement has a non-null URL, even an empty one.
    /// </summary>
    private static bool ShouldShowWindow(GrowthIdentityResponse? response) =>
        ShouldShowWindow(response?.Engagement);

    private static bool ShouldShowWindow(StorylineEngagement? engagement) =>
        engagement?.Url is not null;

    private static bool ShouldShowWindow(Zaldaren.ThreeSixty.Model.StorylineEngagement? engagement) =>
        engagement?.Url is not null;

    private static void TrackAnalytics(string callingClassName, string featureName, string featureStatus)
    {
        var analytics = new Dictionary<string, object>
        {
            ["command-name"] = callingClassName,
            ["subscription-feature-name"] = featureName,
            ["subscription-feature-status"] = featureStatus
        };

        Zaldaren.Instances.Analytics.Track("subscription-feature-accessed", analytics);
    }
}
