/*
 * A WinForms control that shows a generated HTML player preview in an embedded browser and pushes
 * player settings into that page by calling JavaScript functions. A refresh writes the preview
 * files through the preview generator and reloads the browser at a file URL that carries the slide
 * and frame sizes. On each page load, global wrapper functions that forward to window.api are
 * injected, the device is set to desktop, and browserReady completes. Every setter goes through
 * CallBrowserFunctionAsync, which waits on browserReady, so calls made during a reload run only
 * once the new page has its wrappers. The page reports back through a registered callback object,
 * and PREVIEW_FRAME_READY runs the ready callback and completes refreshComplete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Configuration;
using System.Globalization;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive.Concurrency;
using Zaldaren.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Analytics;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.UI.PlayerProperties;
using Zaldaren.Diagnostics;
using Zaldaren.Text;
using Autofac;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.UI.PlayerTemplate
{
    /// <summary>
    /// Preview surface handed out through IPlayerPreview; it is excluded from the designer toolbox
    /// and is only built with code through its constructor.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class PlayerTemplatePreview : UserControl, IPlayerPreview
    {
        /// <summary>
        /// Each Name constant is the global JavaScript function name passed to
        /// EvaluateFunctionAsync, and its Code partner defines that global as a wrapper that passes
        /// its arguments to the matching window.api method; the Code strings run again after every
        /// page load in InjectJavaScriptFunctions.
        /// </summary>
        private const string SetBackgroundColorFunctionName = "ZaldarenSetBackgroundColor";
        private static readonly string SetBackgroundColorFunctionCode = "ZaldarenSetBackgroundColor = function(color) {window.api.setBackgroundColor(color);}";
        private const string SetFontScaleFunctionName = "ZaldarenSetFontScale";
        private static readonly string SetFontScaleFunctionCode = "ZaldarenSetFontScale = function(fontScale) {window.api.setFontScale(fontScale);}";
        private const string ChangeDeviceFunctionName = "ZaldarenPreviewChangeDevice";
        private static readonly string ChangeDeviceFunctionCode = "ZaldarenPreviewChangeDevice = function(device) {window.api.changeDevice(device);}";
        private const string SetStringTableFunctionName = "ZaldarenSetStringTable";
        private static readonly string SetStringTableFunctionCode = "ZaldarenSetStringTable = function(table) {window.api.setStringTable(table);}";
        private const string SetColorSchemeFunctionName = "ZaldarenSetColorScheme";
        private static readonly string SetColorSchemeFunctionCode = "ZaldarenSetColorScheme = function(json) {window.api.setColorScheme(json);}";
        private const string SetControlOptionsFunctionName = "ZaldarenSetControlOptions";
        private static readonly string SetControlOptionsFunctionCode = "ZaldarenSetControlOptions = function(optionsJson, layoutJson) {window.api.setControlOptions(optionsJson, layoutJson);}";
        private const string CallbackObjectName = "ZaldarenPreviewCallback";
        /// <summary>
        /// Hooks the page's api.onNotifyPreview to the .NET object registered under
        /// CallbackObjectName, stringifying params to JSON so the callback always receives two
        /// strings.
        /// </summary>
        private static readonly string SetUpCallbackCode = "api.onNotifyPreview = function(command, params) {" + CallbackObjectName + "." + CallbackClass<string, string>.CallbackFunctionName + "(command, JSON.stringify(params));}";
        private const string SetGlossaryDataFunctionName = "ZaldarenSetGlossaryData";
        private static readonly string SetGlossaryDataFunctionCode = "ZaldarenSetGlossaryData = function(termsJson) {window.api.setGlossaryData(termsJson);}";
        private const string SetNavDataFunctionName = "ZaldarenSetNavData";
        private static readonly string SetNavDataFunctionCode = "ZaldarenSetNavData = function(navDataJson) {window.api.setNavData(navDataJson);}";
        private const string SetResourcesFunctionName = "ZaldarenSetResources";
        private static readonly string SetResourcesFunctionCode = "ZaldarenSetResources = function(resourcesJson) {window.api.setResources(resourcesJson);}";
        private const string SetResourcesDescFunctionName = "ZaldarenSetResourcesDescription";
        private static readonly string SetResourcesDescFunctionCode = "ZaldarenSetResourcesDescription = function(description) {window.api.setResourcesDescription(description);}";
        private const string SetActiveTabHtml5FunctionName = "ZaldarenSetActiveTab";
        private static readonly string SetActiveTabFunctionCode = "ZaldarenSetActiveTab = function(tab) {window.api.setActiveTab(tab);}";
        private const string SetChromelessFunctionName = "ZaldarenSetChromeless";
        private static readonly string SetChromelessFunctionCode = "ZaldarenSetChromeless = function(chromeless) {window.api.setChromeless(chromeless);}";
        private const string SetSkipNavFunctionName = "ZaldarenSetSkipNav";
        private static readonly string SetSkipNavFunctionCode = "ZaldarenSetSkipNav = function(useSkipNav) {window.api.setSkipNav(useSkipNav);}";
        private const string SetFontFunctionName = "ZaldarenSetFont";
        private static readonly string SetFontFunctionCode = "ZaldarenSetFont = function(fontCss) {window.api.setFont(fontCss);}";
        private const string SetTextDirectionFunctionName = "ZaldarenSetTextDirection";
        private static readonly string SetTextDirectionFunctionCode = "ZaldarenSetTextDirection = function(direction) {window.api.setTextDirection(direction);}";
        private const string SetFrameSizeFunctionName = "ZaldarenSetFrameSize";
        private static readonly string SetFrameSizeFunctionCode = "ZaldarenSetFrameSize = function(width, height) {window.api.setFrameSize(width, height);}";
        private const string SetFrameScaleFunctionName = "ZaldarenSetFrameScale";
        private static readonly string SetFrameScaleFunctionCode = "ZaldarenSetFrameScale = function(scale) {window.api.setFrameScale(scale);}";
        private const string SetFrameUpscaleFunctionName = "ZaldarenSetFrameUpscale";
        private static readonly string SetFrameUpscaleFunctionCode = "ZaldarenSetFrameUpscale = function(preventUpscale) {window.api.setFrameUpscale(preventUpscale);}";
        private const string ShowStartOverlayPreviewName = "ZaldarenShowStartOverlayPreview";
        private static readonly string ShowStartOverlayPreviewCode = "ZaldarenShowStartOverlayPreview = function(show) {window.api.showStartOverlayPreview(show);}";
        private const string ShowLogoPreviewName = "ZaldarenShowLogoPreview";
        private static readonly string ShowLogoPreviewCode = "ZaldarenShowLogoPreview = function(show) {window.api.showLogoPreview(show);}";
        private const string SetCcOptionsFunctionName = "ZaldarenSetCcOptions";
        private static readonly string SetCcOptionsFunctionCode = "ZaldarenSetCcOptions = function(options) {window.api.setCcOptions(options);}";
        private const string SetTriggerFunctionName = "ZaldarenSetTrigger";
        private static readonly string SetTriggerFunctionCode = "ZaldarenSetTrigger = function(name, code, descriptorJson) {window.api.setTrigger(name, code, descriptorJson);}";
        private const string GetVisibleLayerIdsFunctionName = "ZaldarenGetVisibleLayerIds";
        private static readonly string GetVisibleLayerIdsFunctionCode = "ZaldarenGetVisibleLayerIds = function() {window.api.getVisibleLayerIds();}";
        /// <summary>
        /// Query parameter names that BuildHtml5PreviewAddress appends to the preview file URL.
        /// </summary>
        private const string SlideWidthParamName = "slideWidth";
        private const string SlideHeightParamName = "slideHeight";
        private const string TotalWidthParamName = "totalWidth";
        private const string TotalHeightParamName = "totalHeight";
        private const string TextParamName = "text";
        /// <summary>
        /// The only two values sent to the text direction wrapper.
        /// </summary>
        private const string SetTextDirectionParamLTR = "ltr";
        private const string SetTextDirectionParamRTL = "rtl";
        /// <summary>
        /// Frame size the page was last given, either through the load URL or through
        /// SetFrameSizeFunctionName; RefreshFrameSizeIfNeededAsync compares against it to skip
        /// repeated calls.
        /// </summary>
        private int lastFrameHeight;
        private int lastFrameWidth;
        /// <summary>
        /// Set on the first page load and not cleared anywhere in this class; it gates IsReady and
        /// the refresh in the PlayerData setter.
        /// </summary>
        private bool commandReceived;
        private IPlayerData playerData;
        /// <summary>
        /// Throttled refresh requests; the bool says whether to refresh even after the first
        /// generation has happened.
        /// </summary>
        private readonly ISubject<bool> UpdateSubject;
        private readonly IDisposable UpdateSubcription;
        /// <summary>
        /// False until the first throttled request has run; IPlayerPreview.Refresh clears it again
        /// to force a regeneration.
        /// </summary>
        private bool generated;
        private IWebBrowserControl browser;
        private readonly PlayerPropertiesPreviewGenerator previewGenerator;
        private IDisposable pageLoadedSubscription;
        /// <summary>
        /// Awaited by OnReadyAsync each time the page sends PREVIEW_FRAME_READY, before
        /// refreshComplete is set.
        /// </summary>
        private readonly Func<Task> previewReadyCallback;
        private System.ComponentModel.IContainer components;
        private global::Zaldaren.Windows.Forms.BufferedPanel panelControl;
        private global::Zaldaren.Windows.Forms.BufferedPanel panelPreview;
        private ProgressBar progressBar;
        private global::Zaldaren.Windows.Forms.LabelEx labelGenerating;

        /// <summary>
        /// Raised at the start of every RefreshPreview, before any files are generated or the page
        /// is reloaded.
        /// </summary>
        public event EventHandler GenerationStart;

        public string OutputFolder
        {
            get
            {
                return this.previewGenerator.OutputFolder;
            }
        }

        /// <summary>
        /// True only when the browser is a visible, focusable WinForms control and a page has
        /// loaded at least once.
        /// </summary>
        private bool IsReady
        {
            get
            {
                if (browser is Control c && c.Visible && c.CanFocus && this.commandReceived)
                {
                    return true;
                }
                return false;
            }
        }

        private Size SlideSize
        {
            get
            {
                return ProjectProvider.Current.Size;
            }
        }

        private string Html5PreviewPath
        {
            get { return Path.Combine(OutputFolder, "preview-frame.html"); }
        }

        /// <summary>
        /// InitializeComponent runs first so the panels exist before the browser is created and
        /// added. Throttle keeps only the last value of a burst: pushing true and then false within
        /// 250 ms delivers just false 250 ms after the last push. ObserveOn moves the handler onto
        /// the dispatcher so RefreshPreview touches the controls from that thread.
        /// </summary>
        public PlayerTemplatePreview(Func<Task> previewReadyCallback)
        {
            Loggers.PlayerProperties.LogInformation("Inside PlayerTemplatePreview ctor.");
            this.InitializeComponent();
            this.previewGenerator = new PlayerPropertiesPreviewGenerator();
            this.InitializeBrowser();
            this.previewReadyCallback = previewReadyCallback;
            this.UpdateSubject = new Subject<bool>();
            this.UpdateSubcription = this.UpdateSubject
                .Throttle(TimeSpan.FromMilliseconds(250))
                .ObserveOn(DispatcherScheduler.Current)
                .Subscribe(value =>
                {
                    // The first delivered value always refreshes, whatever it is; after that, only
                    // a true value does.
                    if (!this.generated)
                    {
                        this.RefreshPreview();
                        this.generated = true;
                    }
                    else
                    {
                        if (value)
                        {
                            this.RefreshPreview();
                        }
                    }

                });
        }

        /// <summary>
        /// Assigning the same reference does nothing. A new value triggers an immediate refresh
        /// only after a page has loaded; before that, the next refresh picks the value up.
        /// </summary>
        public IPlayerData PlayerData
        {
            get
            {
                return this.playerData;
            }

            set
            {
                if (!object.ReferenceEquals(this.playerData, value))
                {
                    this.playerData = value;
                    if (this.commandReceived)
                    {
                        PlayerPropertyAnalytics.TrackPreviewGeneration("player-template-preview:player-data-changed");
                        this.RefreshPreview();
                    }
                }
            }
        }

        /// <summary>
        /// Starts dirty; MakeDirty sets it and IsDirty reports it, and nothing in this class clears
        /// it.
        /// </summary>
        private bool dirty = true;
        /// <summary>
        /// Replaced by ReInitializeBrowser before each load and completed by
        /// JavaScriptHostOnPageLoaded; every browser call awaits the current instance.
        /// </summary>
        private TaskCompletionSource<bool> browserReady = new TaskCompletionSource<bool>();

        /// <summary>
        /// Replaced at the start of each RefreshPreview and completed by OnReadyAsync when the page
        /// reports it is ready; the show-overlay and logo methods await it.
        /// </summary>
        private TaskCompletionSource<bool> refreshComplete = new TaskCompletionSource<bool>();

        /// <summary>
        /// Cancelled in Dispose so that any EvaluateFunctionAsync still awaited stops waiting.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        public async Task AddStringTableAsync(string jsonData)
        {
            await this.CallBrowserFunctionAsync(SetStringTableFunctionName, jsonData)
                .ConfigureAwait(true);
        }

        public async Task AddColorSchemeAsync(string jsonData)
        {
            await this.CallBrowserFunctionAsync(SetColorSchemeFunctionName, jsonData)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Does nothing without player data. The frame size is pushed first so the page has its
        /// final size before the control options and layout JSON are applied in one call.
        /// </summary>
        public async Task AddControlLayoutAsync()
        {
            if (this.PlayerData == null)
            {
                return;
            }

            var playerControls = new PlayerControlsHelper(this.PlayerData);
            await this.RefreshFrameSizeIfNeededAsync().ConfigureAwait(true);
            await this.CallBrowserFunctionAsync(SetControlOptionsFunctionName,
                ControlOptionsXmlGenerator.GetControlOptionsJsonForPreview(this.PlayerData),
                playerControls.GetControlLayoutJson()).ConfigureAwait(true);
        }

        /// <summary>
        /// Does the same steps as AddControlLayoutAsync: frame size check first, then options and
        /// layout together.
        /// </summary>
        public async Task UpdateOptionsAsync()
        {
            if (this.PlayerData == null)
            {
                return;
            }
            var playerControls = new PlayerControlsHelper(this.PlayerData);
            await this.RefreshFrameSizeIfNeededAsync().ConfigureAwait(true);
            await this.CallBrowserFunctionAsync(SetControlOptionsFunctionName,
                ControlOptionsXmlGenerator.GetControlOptionsJsonForPreview(this.PlayerData),
                playerControls.GetControlLayoutJson()).ConfigureAwait(true);
        }

        /// <summary>
        /// Skipped when there is no player data; otherwise the closed-caption options are sent as
        /// one JSON string.
        /// </summary>
        public async Task SetCcOptionsAsync()
        {
            if (this.PlayerData == null)
            {
                return;
            }

            var cc = ClosedCaptionsOptionsPreviewJsonGenerator.GetJson(this.PlayerData);

            await this.CallBrowserFunctionAsync(SetCcOptionsFunctionName, cc)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Unlike the other setters, this drops the update when the page is not yet ready instead
        /// of waiting on browserReady. The color goes out as "#" followed by the converter's hex
        /// text in upper case.
        /// </summary>
        public async Task UpdateBackgroundColorAsync(Color color)
        {
            if (browser == null || this.IsDisposed)
            {
                return;
            }

            if (this.IsReady)
            {
                await this.CallBrowserFunctionAsync(SetBackgroundColorFunctionName,
                    "#" + global::Zaldaren.Drawing.ColorConverter.ColorToHex(color).ToUpperInvariant()).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Terms are serialized with camel-cased property names, so a property named Definition
        /// arrives in the page as "definition".
        /// </summary>
        public async Task UpdateGlossaryAsync(List<bwTerm> terms)
        {
            var json = JsonConvert.SerializeObject(terms, new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            });

            await this.CallBrowserFunctionAsync(SetGlossaryDataFunctionName, json)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Navigation data is serialized with the shared bw contract resolver rather than plain
        /// camel casing.
        /// </summary>
        public async Task UpdateNavDataAsync(bwNavData navData)
        {
            var json = JsonConvert.SerializeObject(navData, new JsonSerializerSettings
            {
                ContractResolver = bwJsonContractResolver.Instance
            });

            await this.CallBrowserFunctionAsync(SetNavDataFunctionName, json)
                .ConfigureAwait(true);
        }

        public async Task UpdateResourceDescriptionAsync(string html)
        {
            await this.CallBrowserFunctionAsync(SetResourcesDescFunctionName, html)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Resources use the same contract resolver as navigation data.
        /// </summary>
        public async Task UpdateResourcesAsync(List<bwResource> resources)
        {
            var json = JsonConvert.SerializeObject(resources, new JsonSerializerSettings
            {
                ContractResolver = bwJsonContractResolver.Instance
            });

            await this.CallBrowserFunctionAsync(SetResourcesFunctionName, json)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Invariant culture keeps the number in plain ASCII digits whatever the UI culture is.
        /// </summary>
        public async Task SetFontScalingSizeAsync(int value)
        {
            await this.CallBrowserFunctionAsync(SetFontScaleFunctionName, value.ToString(CultureInfo.InvariantCulture))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// A null or empty tab name falls back to "outline".
        /// </summary>
        public async Task SetActiveTabAsync(string name)
        {
            await this.CallBrowserFunctionAsync(SetActiveTabHtml5FunctionName, string.IsNullOrEmpty(name) ? "outline" : name)
                .ConfigureAwait(true);
        }

        public async Task SetChromelessAsync(bool chromeless)
        {
            await this.CallBrowserFunctionAsync(SetChromelessFunctionName, chromeless).ConfigureAwait(true);
        }

        public async Task SetSkipNavAsync(bool useSkipNav)
        {
            await this.CallBrowserFunctionAsync(SetSkipNavFunctionName, useSkipNav).ConfigureAwait(true);
        }

        public async Task SetFrameScaleAsync(string scale)
        {
            await this.CallBrowserFunctionAsync(SetFrameScaleFunctionName, scale).ConfigureAwait(true);
        }

        public async Task SetFrameUpscaleAsync(bool preventUpscale)
        {
            await this.CallBrowserFunctionAsync(SetFrameUpscaleFunctionName, preventUpscale).ConfigureAwait(true);
        }

        public async Task SetFontAsync(string fontCss)
        {
            await this.CallBrowserFunctionAsync(SetFontFunctionName, fontCss).ConfigureAwait(true);
        }

        /// <summary>
        /// A null descriptor is sent as an empty string so the wrapper always gets three string
        /// arguments.
        /// </summary>
        public async Task SetTriggerAsync(string name, string code, string descriptorJson)
        {
            await this.CallBrowserFunctionAsync(SetTriggerFunctionName, name, code, descriptorJson ?? string.Empty)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// The injected wrapper discards what window.api returns, so this call completes with no
        /// value. The wrapper exists only when the AI assistant feature was available at the last
        /// page load.
        /// </summary>
        public async Task GetVisibleLayerIdsAsync()
        {
            await this.CallBrowserFunctionAsync(GetVisibleLayerIdsFunctionName)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Reads player data without a null check, so PlayerData must be set before this is called.
        /// The choice uses the project's display language: right to left sends "rtl", otherwise
        /// "ltr".
        /// </summary>
        public async Task SetTextDirection()
        {
            var rtl = this.PlayerData.GetRightToLeft(ProjectProvider.Current.Languages.DisplayLanguage);
            var p = rtl ? SetTextDirectionParamRTL : SetTextDirectionParamLTR;
            await this.CallBrowserFunctionAsync(SetTextDirectionFunctionName, p).ConfigureAwait(true);
        }

        /// <summary>
        /// Showing reloads the preview, saves the course thumbnail under the output folder at the
        /// page's relative URL, and waits for the page to report ready before revealing the
        /// overlay; hiding skips the reload and calls the page at once.
        /// </summary>
        public async Task ShowStartOverlayPreviewAsync(bool show)
        {
            if (show)
            {
                this.RefreshPreview();
                var url = this.PlayerData.GetCourseThumbnailUrl();
                if (url != null)
                {
                    this.PlayerData.SaveCourseThumbnailImage(Path.Combine(this.OutputFolder, url));
                }
                await this.refreshComplete.Task.ConfigureAwait(true);
            }

            await this.CallBrowserFunctionAsync(ShowStartOverlayPreviewName, show).ConfigureAwait(true);
        }

        /// <summary>
        /// Showing reloads and waits for refreshComplete before the page is told to show the logo;
        /// hiding calls it directly.
        /// </summary>
        public async Task ShowLogoPreviewAsync(bool show)
        {
            if (show)
            {
                this.RefreshPreview();
                await this.refreshComplete.Task.ConfigureAwait(true);
            }

            await this.CallBrowserFunctionAsync(ShowLogoPreviewName, show).ConfigureAwait(true);
        }

        /// <summary>
        /// The throttle subscription goes first so no queued refresh can run during teardown. The
        /// token is cancelled before the browser is disposed so pending browser calls end through
        /// the cancellation path rather than on a disposed browser.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.UpdateSubcription.Dispose();
                this.components?.Dispose();
            }

            if (disposing)
            {
                this.cancellationTokenSource.Cancel();
                this.cancellationTokenSource.Dispose();

                this.pageLoadedSubscription?.Dispose();
                this.pageLoadedSubscription = null;

                this.browser?.Dispose();
                this.browser = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Without a browser, the placeholder label shows the not-available text. Otherwise the
        /// placeholder panel is hidden and the browser is taken out of the tab order; Dock stays
        /// None until ReInitializeBrowser sets it to Fill.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            this.progressBar.Hide();
            if (this.browser == null)
            {
                this.labelGenerating.Text = Properties.Resources.FlashPreviewNotAvailable;
            }

            else
            {
                this.panelPreview.Hide();

                if (this.browser is Control clrControl)
                {
                    clrControl.TabStop = false;
                    clrControl.Dock = DockStyle.None;
                }
            }
        }

        /// <summary>
        /// Does nothing until the browser reports it is initialized.
        /// </summary>
        internal void ShowDevTools()
        {
            if (!IsBrowserInitialized())
            {
                return;
            }
            browser.ShowDevTools();
        }

        /// <summary>
        /// Opens the folder of the generated preview-frame.html; does nothing until the browser is
        /// initialized.
        /// </summary>
        internal void OpenHtml5OutputFolder()
        {
            if (!IsBrowserInitialized())
            {
                return;
            }

            ResponsivePreviewControl.OpenPreviewOutputFolder(this.Html5PreviewPath);
        }

        /// <summary>
        /// Only the "classic" player type gets explicit frame sizes. Example: last sent 800x600 and
        /// new size 800x640 stores 800x640 and calls the page with (800, 640); an unchanged size
        /// makes no call.
        /// </summary>
        private async Task RefreshFrameSizeIfNeededAsync()
        {
            var size = this.GetSizeWithFrame();
            if (this.PlayerData.PlayerType == "classic")
            {
                if (this.lastFrameHeight != size.Height || this.lastFrameWidth != size.Width)
                {
                    this.lastFrameHeight = size.Height;
                    this.lastFrameWidth = size.Width;
                    await this.CallBrowserFunctionAsync(SetFrameSizeFunctionName, this.lastFrameWidth, this.lastFrameHeight)
                        .ConfigureAwait(true);
                }
            }
        }

        /// <summary>
        /// Returns silently when the control is disposed or the browser is not initialized, and
        /// never throws to the caller. Cancellation and token-disposal exceptions are ignored, and
        /// any other exception is logged, so callers cannot tell a failed script from a successful
        /// one.
        /// </summary>
        private async Task CallBrowserFunctionAsync(string name, params object[] args)
        {

            if (this.IsDisposed || this.IsDisposed || !this.IsBrowserInitialized())
            {
                return;
            }

            Loggers.PlayerProperties.LogInformation("Calling browser function: {FunctionName}", name ?? string.Empty);

            // Calls made during a reload wait here until the new page has loaded and the wrappers
            // are injected.
            await this.browserReady.Task.ConfigureAwait(true);

            // The control can be disposed while waiting, so the state is checked again against a
            // local copy of the browser, which Dispose sets to null.
            var instance = browser;
            if (this.IsDisposed || IsDisposed || instance is null || instance.IsDisposed)
            {
                return;
            }

            try
            {
                // The cancellation token lets Dispose end this await even if the page never
                // answers.
                await instance.EvaluateFunctionAsync(name, args)
                    .WithCancellation(this.cancellationTokenSource.GetTokenOrThrow())
                    .ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                // Nop
            }
            catch (CancellationTokenDisposedException)
            {
                // Nop
            }
            catch (Exception e)
            {
                Loggers.PlayerProperties.LogError(e, "Error executing script");
            }
        }

        private bool IsBrowserInitialized()
        {
            return this.browser?.IsBrowserInitialized ?? false;
        }

        /// <summary>
        /// ReInitializeBrowser runs before Load so the new browserReady and page-loaded
        /// subscription are in place before the load can finish.
        /// </summary>
        private void LoadInterface()
        {
            if (!this.IsDisposed)
            {
                ReInitializeBrowser();
                this.browser?.Load(this.BuildHtml5PreviewAddress());
                if (this.browser is Control c)
                {
                    c.Show();
                }
            }
        }

        /// <summary>
        /// Example: slide 720x540 with frame 980x640 yields the file URL plus
        /// "?slideWidth=720&amp;slideHeight=540&amp;totalWidth=980&amp;totalHeight=640&amp;text="
        /// and the SLIDE resource text, with values appended unescaped. The frame size is recorded
        /// because the page starts at that size, so RefreshFrameSizeIfNeededAsync will not resend
        /// it.
        /// </summary>
        private string BuildHtml5PreviewAddress()
        {
            var frameSize = this.GetSizeWithFrame();
            var url = new Uri(this.Html5PreviewPath).ToString();
            var address = url + $"?{SlideWidthParamName}={this.SlideSize.Width}"
                                  + $"&{SlideHeightParamName}={this.SlideSize.Height}"
                                  + $"&{TotalWidthParamName}={frameSize.Width}"
                                  + $"&{TotalHeightParamName}={frameSize.Height}"
                                  + $"&{TextParamName}={Properties.Resources.SLIDE}";
            this.lastFrameHeight = frameSize.Height;
            this.lastFrameWidth = frameSize.Width;
            return address;
        }

        /// <summary>
        /// Each bar counts when either the player data or the project calls for it: bottom bar or
        /// bottom buttons, side bar or side bar links, and title links from either source.
        /// </summary>
        private Size GetSizeWithFrame() => ProjectProvider.Current.GetSizeWithFrame(
            this.PlayerData.GetShowBottomBar() || ProjectProvider.Current.HasPlayerBottomButtons(),
            this.PlayerData.GetShowSideBar() || ProjectProvider.Current.HasPlayerSideBarLinks(),
            this.PlayerData.HasPlayerTitleLinks() || ProjectProvider.Current.HasPlayerTitleLinks());

        /// <summary>
        /// Resolves a browser factory from the container and invokes it with true. JavaScript name
        /// camel-casing is turned off so the callback method is reachable under
        /// CallbackFunctionName as written, and BrowserNotify receives the page's notifications.
        /// </summary>
        private void InitializeBrowser()
        {
            var factory = global::Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<Func<bool, IWebBrowserControl>>();
            this.browser = factory.Invoke(true);
            this.browser.DisableCamelCaseJavaScriptNames();
            this.browser.RegisterJsObject(CallbackObjectName, new CallbackClass<string, string>(this.BrowserNotify), false);
        }

        /// <summary>
        /// Reuses the same browser instance: it is detached from the panel, gets a fresh
        /// page-loaded subscription and a fresh browserReady, and is then added back filling the
        /// panel and brought in front of the placeholder.
        /// </summary>
        private void ReInitializeBrowser()
        {
            Loggers.PlayerProperties.LogInformation("Reinitializing Chromium browser instance...");

            if (this.browser == null)
            {
                Loggers.PlayerProperties.LogWarning("Browser was not previously initialized; stopping reinitialization.");
                return;
            }

            if (this.browser is Control clrControl)
            {
                // Removing first keeps the add below from placing the control in the panel a
                // second time.
                this.panelControl.Controls.Remove(clrControl);
            }

            this.pageLoadedSubscription?.Dispose();
            this.browserReady = new TaskCompletionSource<bool>();
            this.pageLoadedSubscription = this.browser.PageLoaded.Subscribe(_ => this.JavaScriptHostOnPageLoaded());

            Loggers.PlayerProperties.LogInformation("Setting up browser control properties and adding to dialog controls...");

            if (this.browser is Control clrElement)
            {
                clrElement.Dock = DockStyle.Fill;
                clrElement.Width = this.panelControl.ClientRectangle.Width;
                this.panelControl.Controls.Add(clrElement);
                clrElement.BringToFront();
                clrElement.Show();
            }

            Loggers.PlayerProperties.LogInformation("Reinitialize of Chromium browser instance complete.");
        }

        /// <summary>
        /// Order matters: the wrappers are injected before the device change and before
        /// browserReady completes, so no queued call runs before its wrapper exists.
        /// </summary>
        private void JavaScriptHostOnPageLoaded()
        {
            var reference = this.browser;
            if (this.IsDisposed || reference is null || reference.IsDisposed)
            {
                return;
            }
            Loggers.PlayerProperties.LogInformation("Chromium browser instance completed loading the page");

            // Marks that a page has loaded, which enables IsReady and setter-driven refreshes.
            this.commandReceived = true;

            this.InjectJavaScriptFunctions(reference);

            Loggers.PlayerProperties.LogInformation("Invoking 'ChangeDevice' js function.");

            //once loaded, change device type to desktop
            reference.ExecuteFunction(ChangeDeviceFunctionName, "desktop");

            Loggers.PlayerProperties.LogInformation("Setting 'browserReady' task to complete.");

            this.browserReady.TrySetResult(true);
        }

        /// <summary>
        /// The wrappers must be injected on every load because a reload discards earlier script
        /// globals.
        /// </summary>
        private void InjectJavaScriptFunctions(IWebBrowserControl reference)
        {
            Loggers.PlayerProperties.LogInformation("Injecting javascript functions into Chromium browser instance...");
            reference.ExecuteScript(ChangeDeviceFunctionCode);
            reference.ExecuteScript(SetBackgroundColorFunctionCode);
            reference.ExecuteScript(SetFontScaleFunctionCode);
            reference.ExecuteScript(SetStringTableFunctionCode);
            reference.ExecuteScript(SetColorSchemeFunctionCode);
            reference.ExecuteScript(SetControlOptionsFunctionCode);
            reference.ExecuteScript(SetUpCallbackCode);
            reference.ExecuteScript(SetGlossaryDataFunctionCode);
            reference.ExecuteScript(SetNavDataFunctionCode);
            reference.ExecuteScript(SetResourcesFunctionCode);
            reference.ExecuteScript(SetResourcesDescFunctionCode);
            reference.ExecuteScript(SetActiveTabFunctionCode);
            reference.ExecuteScript(SetChromelessFunctionCode);
            reference.ExecuteScript(SetSkipNavFunctionCode);
            reference.ExecuteScript(SetFontFunctionCode);
            reference.ExecuteScript(SetTextDirectionFunctionCode);
            reference.ExecuteScript(SetFrameSizeFunctionCode);
            reference.ExecuteScript(SetFrameScaleFunctionCode);
            reference.ExecuteScript(ShowStartOverlayPreviewCode);
            reference.ExecuteScript(ShowLogoPreviewCode);
            reference.ExecuteScript(SetCcOptionsFunctionCode);
            // The trigger and visible-layer wrappers are injected only when the AI assistant
            // feature is available at load time.
            if (Features.AiAssistantSubscription.IsAvailable())
            {
                reference.ExecuteScript(SetTriggerFunctionCode);
                reference.ExecuteScript(GetVisibleLayerIdsFunctionCode);
            }
            reference.ExecuteScript(SetFrameUpscaleFunctionCode);
        }

        /// <summary>
        /// Delegate type used to re-enter BrowserNotify through BeginInvoke.
        /// </summary>
        private delegate void BrowserNotifyDelegate(string command, string @params);

        /// <summary>
        /// Notifications can come from a non-UI thread; in that case the call is queued back onto
        /// the control's thread and this invocation returns. Only PREVIEW_FRAME_READY is acted on;
        /// other commands are just logged.
        /// </summary>
        private void BrowserNotify(string command, string @params)
        {
            Loggers.PlayerProperties.LogInformation("Received notification from Chromium browser instance: Command={Command} params={Parameters}", command ?? string.Empty, @params ?? string.Empty);

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new BrowserNotifyDelegate(this.BrowserNotify), command, @params);
                return;
            }

            if (command == "PREVIEW_FRAME_READY")
            {
                // Started without awaiting; OnReadyAsync completes refreshComplete on its own.
                this.OnReadyAsync();
            }
        }

        /// <summary>
        /// Centers the placeholder panel and makes the browser match the panel width. Example:
        /// client area 800x600 and placeholder 200x100 gives location (300, 250).
        /// </summary>
        private void panelControl_Resize(object sender, EventArgs e)
        {
            var rect = this.panelControl.ClientRectangle;
            this.panelPreview.SetBounds((rect.Width - this.panelPreview.Width) / 2, (rect.Height - this.panelPreview.Height) / 2, 0, 0, BoundsSpecified.Location);
            this.browser.Width = rect.Width;
        }

        /// <summary>
        /// refreshComplete is completed only after the ready callback finishes; if the callback
        /// throws, that completion is not reached.
        /// </summary>
        private async void OnReadyAsync()
        {
            await this.previewReadyCallback().ConfigureAwait(true);
            this.refreshComplete.TrySetResult(true);
        }

        /// <summary>
        /// A new refreshComplete is created before reloading so waiters attach to this refresh and
        /// not an earlier one; files are written before the load so the page reads the new output.
        /// </summary>
        private void RefreshPreview()
        {

            Loggers.PlayerProperties.LogInformation("Refreshing preview...");

            this.refreshComplete = new TaskCompletionSource<bool>();
            this.GenerationStart?.Invoke(this, EventArgs.Empty);

            this.GenerateJs();

            this.LoadInterface();

            Loggers.PlayerProperties.LogInformation("Preview refresh complete.");
        }

        /// <summary>
        /// Writes the frame script and preview HTML for the current player data into the
        /// generator's output folder.
        /// </summary>
        private void GenerateJs()
        {
            this.previewGenerator.Generate(new PlayerPropertiesFrameJsGenerator(this.PlayerData),
                new PlayerPropertiesPreviewHtmlGenerator(), this.PlayerData);
        }

        /// <summary>
        /// Pushes false, so once the first refresh has run this request alone does not refresh
        /// again.
        /// </summary>
        private void UpdateEvent(object sender, BoolEventArgs e)
        {
            this.UpdateSubject.OnNext(false);
        }

        UserControl IPlayerPreview.Control => this;

        /// <summary>
        /// Clearing generated makes the next throttled value refresh, even though UpdateEvent
        /// pushes false.
        /// </summary>
        void IPlayerPreview.Refresh()
        {
            this.generated = false;
            this.UpdateEvent(this, new BoolEventArgs(true));
        }

        bool IPlayerPreview.IsDirty => this.dirty;

        void IPlayerPreview.MakeDirty()
        {
            this.dirty = true;
        }

        /// <summary>
        /// Layout: panelControl fills the control and hosts the placeholder panel holding the
        /// progress bar and label; the browser is added to panelControl later. Sizes, text and
        /// positions come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PlayerTemplatePreview));
            this.panelControl = new global::Zaldaren.Windows.Forms.BufferedPanel();
            this.panelPreview = new global::Zaldaren.Windows.Forms.BufferedPanel();
            this.progressBar = new ProgressBar();
            this.labelGenerating = new global::Zaldaren.Windows.Forms.LabelEx();
            this.panelControl.SuspendLayout();
            this.panelPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.AllowHitTest = true;
            this.panelControl.BackColor = Color.Transparent;
            this.panelControl.Controls.Add(this.panelPreview);
            resources.ApplyResources(this.panelControl, "panelControl");
            this.panelControl.Name = "panelControl";
            this.panelControl.Resize += new EventHandler(this.panelControl_Resize);
            // 
            // panelPreview
            // 
            this.panelPreview.AllowHitTest = true;
            this.panelPreview.BackColor = Color.Transparent;
            this.panelPreview.Controls.Add(this.progressBar);
            this.panelPreview.Controls.Add(this.labelGenerating);
            resources.ApplyResources(this.panelPreview, "panelPreview");
            this.panelPreview.Name = "panelPreview";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // labelGenerating
            // 
            this.labelGenerating.AllowWrapping = true;
            this.labelGenerating.BackColor = Color.Transparent;
            resources.ApplyResources(this.labelGenerating, "labelGenerating");
            this.labelGenerating.Name = "labelGenerating";
            // 
            // PlayerTemplatePreview
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.panelControl);
            this.Name = "PlayerTemplatePreview";
            resources.ApplyResources(this, "$this");
            this.panelControl.ResumeLayout(false);
            this.panelPreview.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
