/*
 * Adds a translation entry to the application menu that hosts a promotional callout panel while
 * localization features are unavailable. On the first update where the application menu has items,
 * the panel is inserted into this command's submenu and its events are wired. Each time the
 * submenu opens, new instance ids are issued and "CTA Shown" is tracked, and the click handlers
 * reuse those ids for "CTA Clicked". The download button fetches a demo file behind a progress
 * dialog, saves the current project, then opens the demo and shows an engagement window. Dispose
 * detaches the popup handler and disposes the panel.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Localization;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Items.Specialized;
using Zaldaren.Runtime;

using Zaldaren.ThreeSixty.Model;
using Zaldaren.Threading;
using Zaldaren.Wpf;
using Autofac;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RibbonForm = Zaldaren.Windows.Forms.Ribbon.RibbonForm;
using RibbonMainMenuItem = Zaldaren.Windows.Forms.Ribbon.RibbonMainMenuItem;

namespace Zaldaren.Design.Commands.Ribbon;

public class TranslationItemCommand : BaseCommand
{
    private static readonly Zaldaren.Model.IStandardAnalytics StandardAnalytics = ContainerFactoryBase.Container.Resolve<Zaldaren.Model.IStandardAnalytics>();
    /// <summary>
    /// Both button texts are read with the invariant culture, so analytics receive the same text
    /// whatever the UI language. The panel itself shows the current-culture strings.
    /// </summary>
    private static readonly string DiscoverButtonText = Design.Properties.Resources.ResourceManager.GetString("LocalizationCalloutButtonText", System.Globalization.CultureInfo.InvariantCulture);
    private static readonly string DownloadButtonText = Design.Properties.Resources.ResourceManager.GetString("LocalizationCalloutDownloadButtonText", System.Globalization.CultureInfo.InvariantCulture);

    private LocalizationCalloutPanel? calloutPanel;
    private Popup? calloutParentPopup;
    /// <summary>
    /// Set each time the submenu opens and read by the click handlers. They stay null until the
    /// first opening, and the download id is set only when the download button is shown; while
    /// null, no click event is tracked.
    /// </summary>
    private Guid? calloutDiscoverInstanceId;
    private Guid? calloutDownloadInstanceId;
    /// <summary>
    /// Guards the one-time insertion of the callout panel.
    /// </summary>
    private bool isInitialized;

    protected internal TranslationItemCommand()
    {
        Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.PublishTranslationRibbonPart);
    }

    public override string Text => Design.Properties.Resources.TranslationItemCommandText;

    public override string ToolTipTitle => Design.Properties.Resources.TranslationItemCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        // Do nothing
    }

    protected override void OnUpdate()
    {
        Enabled = HasProject;
        // Visible only when neither localization feature is available; Enabled follows whether a
        // project is open.
        Visible = !Features.Localization.IsAvailable() && !Features.LocalizationPlg.IsAvailable();

        if (!isInitialized)
        {
            var applicationMenu = MainForm is RibbonForm ribbonForm ? ribbonForm.Ribbon?.ApplicationMenu : null;
            if (applicationMenu?.Items != null)
            {
                // Set before the menu item search, so if no item carries this command, the
                // insertion is not retried on later updates.
                isInitialized = true;

                var thisMenuItem = applicationMenu.Items.OfType<RibbonMainMenuItem>().FirstOrDefault(item => item.Command is TranslationItemCommand);
                if (thisMenuItem != null)
                {
                    // The download button needs both the demo feature and the publish-to-review
                    // toggle, and it can be primary only when it is shown.
                    var showDownloadButton = Features.LocalizationDemoExperience.IsAvailable() && ContainerFactoryBase.Container.Resolve<Zaldaren.ThreeSixty.Model.IServiceToggles>().IsPublishToReviewEnabled;

                    calloutPanel = new LocalizationCalloutPanel
                    {
                        BodyText = Design.Properties.Resources.LocalizationCalloutContent,
                        ButtonText = Design.Properties.Resources.LocalizationCalloutButtonText,
                        DownloadButtonText = Design.Properties.Resources.LocalizationCalloutDownloadButtonText,
                        ShowDownloadButton = showDownloadButton,
                        IsDownloadButtonPrimary = showDownloadButton && Features.LocalizationCalloutDownloadPrimary.IsAvailable(),
                        Visible = true
                    };

                    calloutPanel.CalloutClicked += OnCalloutClicked;
                    calloutPanel.DownloadExampleClicked += OnDownloadExampleClicked;

                    // Index 0 places the callout above the submenu's other items.
                    thisMenuItem.Items.Insert(0, calloutPanel);

                    // The BeforePopup hook is attached only if inserting the panel gave it a Popup
                    // parent. Otherwise no "CTA Shown" events are tracked and the instance ids
                    // stay null.
                    calloutParentPopup = calloutPanel.ParentItem as Popup;
                    if (calloutParentPopup != null)
                    {
                        calloutParentPopup.BeforePopup += OnCalloutSubmenuBeforePopup;
                    }
                }
            }
        }
    }

    private void OnCalloutSubmenuBeforePopup(object sender, Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        // A fresh id for each opening lets a later click be matched with the opening it followed.
        var instanceId = Guid.NewGuid();
        calloutDiscoverInstanceId = instanceId;

        StandardAnalytics.Track("CTA Shown", new Dictionary<string, object>
        {
            { "cta_instance_id", instanceId.ToString() },
            { "cta_location", "translation_menu_callout" },
            { "cta_text", DiscoverButtonText }
        });

        if (calloutPanel!.ShowDownloadButton)
        {
            var downloadInstanceId = Guid.NewGuid();
            calloutDownloadInstanceId = downloadInstanceId;

            StandardAnalytics.Track("CTA Shown", new Dictionary<string, object>
            {
                { "cta_instance_id", downloadInstanceId.ToString() },
                { "cta_location", "translation_menu_callout" },
                { "cta_text", DownloadButtonText }
            });
        }
    }

    private void OnCalloutClicked(object sender, EventArgs e)
    {
        // The same query parameters feed both the tracked destination URL and the link that is
        // opened, so the two agree.
        var queryParams = new Dictionary<string, string> { { "sent_from", "storyline_menu" } };

        if (calloutDiscoverInstanceId is { } calloutId)
        {
            // The discover button is reported as primary exactly when the download button is not.
            StandardAnalytics.Track("CTA Clicked", new Dictionary<string, object>
            {
                { "cta_instance_id", calloutId.ToString() },
                { "cta_location", "translation_menu_callout" },
                { "cta_type", "button" },
                { "cta_text", DiscoverButtonText },
                { "cta_button", "discover" },
                { "cta_button_is_primary", !calloutPanel!.IsDownloadButtonPrimary },
                { "cta_destination", Zaldaren.Instances.InProductContent?.GetUrl(InProductContentId.InProductLearningLocalizationDemo, queryParams) }
            });
        }

        Zaldaren.Instances.InProductContent?.OpenHelpLink(InProductContentId.InProductLearningLocalizationDemo, queryParams);
    }

    private void OnDownloadExampleClicked(object sender, EventArgs e)
    {
        var ribbon = (MainForm as RibbonForm)?.Ribbon;
        // Closes the ribbon popups before the blocking download dialog appears.
        ribbon?.HideAllPopups();

        if (calloutDownloadInstanceId is { } downloadInstanceId)
        {
            StandardAnalytics.Track("CTA Clicked", new Dictionary<string, object>
            {
                { "cta_instance_id", downloadInstanceId.ToString() },
                { "cta_location", "translation_menu_callout" },
                { "cta_type", "button" },
                { "cta_text", DownloadButtonText },
                { "cta_button", "download" },
                { "cta_button_is_primary", calloutPanel!.IsDownloadButtonPrimary }
            });
        }

        // DownloadDemoFileAsync stores its result here, because the delegate passed to
        // RunWithProgress returns a plain Task and gives no value back.
        var resultHolder = new LocalizationDemoDownloadResultHolder();

        var jtf = ContainerFactoryBase.Container!.Resolve<JoinableTaskFactory>();

        try
        {
            jtf.RunWithProgress(
                (progress, cancellationToken) => DownloadDemoFileAsync(progress, cancellationToken, resultHolder),
                MainForm.Handle,
                Design.Properties.Resources.LocalizationCalloutDownloadButtonText,
                Design.Properties.Resources.LocalizationDemoDownloadPreparing);
        }
        catch (OperationCanceledException)
        {
            // Cancelling the download ends the flow with no message.
            return;
        }

        // A failed download warns the user, and the status check below then returns as well.
        if (resultHolder.Result?.ResultStatus == LocalizationDemoDownloadResult.Status.Failed)
        {
            MessageBox.Show(
                Design.Properties.Resources.LocalizationDemoDownloadFailed,
                Design.Properties.Resources.LocalizationCalloutDownloadButtonText,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        // Anything but Success, including a null result, stops here, so Result is non-null from
        // this point on.
        if (resultHolder.Result?.ResultStatus != LocalizationDemoDownloadResult.Status.Success)
        {
            return;
        }

        // If Command.Save(true) returns false, the demo is not opened.
        if (!Command.Save(true))
        {
            return;
        }

        ContainerFactoryBase.Container!.Resolve<Zaldaren.IO.ISettingPersistence>()
            .SetSetting("CalloutWindowLanguageSwitcher", true);

        var downloadedPath = resultHolder.Result.DownloadedPath;
        jtf.Run(
            async ct =>
            {
                // The opener and the ribbon are used only after switching to the main thread.
                await jtf.SwitchToMainThreadAsync(ct);
                var opener = ContainerFactoryBase.Container!.Resolve<TemplateFileOpener>();
                opener.Open(downloadedPath);
                // DoEvents lets pending window messages from opening the file be processed before
                // the ribbon refreshes.
                Zaldaren.Windows.Forms.Instances.UICommands.DoEvents();
                (MainForm as RibbonForm)?.Ribbon?.Update();
            },
        MainForm.Handle,
        Design.Properties.Resources.LocalizationDemoOpening,
        Design.Properties.Resources.LocalizationDemoOpening);

        // The engagement window of the downloaded demo project.
        ContainerFactoryBase.Container!.Resolve<IEngagementWindowLauncher>().ShowWindow(new[] { EngagementAction.LocalizationDemoDownloaded });
    }

    /// <summary>
    /// An OperationCanceledException propagates out through RunWithProgress to
    /// OnDownloadExampleClicked, which catches it. The result is stored only when DownloadAsync
    /// completes.
    /// </summary>
    private static async Task DownloadDemoFileAsync(IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken, LocalizationDemoDownloadResultHolder resultHolder)
    {
        var downloader = ContainerFactoryBase.Container!.Resolve<Zaldaren.Design.Localization.ILocalizationDemoFileDownloader>();
        LocalizationDemoDownloadResult result;
        try
        {
            result = await downloader.DownloadAsync(progress, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }

        resultHolder.Result = result;
    }

    /// <summary>
    /// Unsubscribes BeforePopup before dropping the popup reference, then disposes the panel. Both
    /// fields are nulled so a repeated call does nothing extra.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (calloutParentPopup != null)
            {
                calloutParentPopup.BeforePopup -= OnCalloutSubmenuBeforePopup;
                calloutParentPopup = null;
            }

            calloutPanel?.Dispose();
            calloutPanel = null;
        }

        base.Dispose(disposing);
    }
}
