using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Video.Chromium;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.EmbeddedBrowser;

namespace Zaldaren.Video.Design.UserControls;

/// <summary>
///     Chromium based video player.
/// </summary>
[ToolboxItem(false)]
public class ChromiumVideoPlayer : UserControl
{
    /// <summary>
    /// Volume is passed straight to the page's setVolume function, so 0.5 is the middle of a 0 to 1
    /// range.
    /// </summary>
    private const double DefaultVolume = 0.5;
    private const bool DefaultKeyboardHandling = true;
    private static readonly VideoControlsData DefaultControlsData = new VideoControlsData { ControlMode = VideoControls.None };

    private PlaybackState playbackState;
    private TimeSpan currentPosition;

    /// <summary>
    /// Completes once the page is loaded and the volume and controls are set. OpenAsync waits on
    /// it, so opening a video before the browser is ready is deferred rather than lost.
    /// </summary>
    private readonly TaskCompletionSource<bool> loadedTcs = new TaskCompletionSource<bool>();
    /// <summary>
    /// Replaced on every open call. Only the most recent open receives the data-loaded signal, and
    /// an earlier open that is still pending never completes.
    /// </summary>
    private TaskCompletionSource<bool> openTcs;
    private readonly bool enableKeyboardHandling;

    private IContainer components;
    private ChromiumWebBrowser chromiumWebBrowser;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ChromiumVideoPlayer" /> class using the specified <see cref="VideoControlsData" /> to use for the controls, speed, and volume.
    /// </summary>
    public ChromiumVideoPlayer(VideoControlsData controlsData = null, double volume = DefaultVolume, bool enableKeyboardHandling = DefaultKeyboardHandling)
    {
        this.enableKeyboardHandling = enableKeyboardHandling;
        this.InitializeComponent();

        // JavaScript hooks
        Callback eventsCallback = new Callback(this.OnMetadataLoaded, this.OnDataLoaded,
                                               this.OnPlayed, this.OnPlaying, this.OnPaused, this.OnSeeked, this.OnEnded, this.OnUnsupportedVideoCommand);

        // The object is registered in the constructor, before the page is loaded, so the page
        // script can find it when it first runs.
        this.chromiumWebBrowser.RegisterJsObject("VideoEventsCallback", eventsCallback, false);


        // We need to wait for the ChromiumWebBrowser to complete initializing
        this.chromiumWebBrowser.IsBrowserInitializedChanged += async (_, _) =>
        {
            if (this.chromiumWebBrowser.IsBrowserInitialized)
            {
                // We need to defer initializing the HTML until the ChromiumWebBrowser is initialized
                // otherwise calls back to .Net from Html may fail with an unbound object
                await this.chromiumWebBrowser.LoadUrlAsync(Contract.HtmlFilePath).ConfigureAwait(continueOnCapturedContext: false);

                // ConfigureAwait(false) means this step, and loadedTcs completion, may run off the
                // UI thread.
                await this.InitializeAsync(controlsData, volume).ConfigureAwait(continueOnCapturedContext: false);

                this.loadedTcs.SetResult(true);
            }
        };
    }

    /// <summary>
    ///     The state of the player.
    /// </summary>
    public PlaybackState PlaybackState
    {
        get => this.playbackState;
        protected set
        {
            // The event fires only on an actual change, so repeated play or pause notifications
            // from script do not raise it again.
            if (this.playbackState == value)
                return;

            this.playbackState = value;
            this.NotifyPlaybackStateChanged();
        }
    }

    /// <summary>
    ///     The current time of playback.
    /// </summary>
    public TimeSpan CurrentPosition
    {
        get => this.currentPosition;
        protected set
        {
            if (this.currentPosition == value)
                return;

            this.currentPosition = value;
            this.NotifyCurrentPositionChanged();
        }
    }

    /// <summary>
    ///     Event raised when the <see cref="PlaybackState" /> changes.
    /// </summary>
    public event EventHandler PlaybackStateChanged;

    /// <summary>
    ///     Event raised when the <see cref="CurrentPosition" /> changes.
    /// </summary>
    public event EventHandler CurrentPositionChanged;

    /// <summary>
    ///     Opens and loads a video from a file.
    /// </summary>
    /// <param name="videoFilePath">File path for the video.</param>
    public Task<bool> OpenFileAsync(string videoFilePath)
    {
        return this.OpenAsync(videoFilePath, useAbsolutePath: true);
    }

    /// <summary>
    ///     Opens and loads a video from a URL.
    /// </summary>
    /// <param name="videoUrl">URL of the video.</param>
    public Task<bool> OpenUrlAsync(string videoUrl)
    {
        return this.OpenAsync(videoUrl, useAbsolutePath: false);
    }

    /// <summary>
    ///     Plays the video.
    /// </summary>
    public virtual async Task PlayAsync()
    {
        // Calls made before the browser is initialized are silently ignored, not queued.
        if (!this.chromiumWebBrowser.IsBrowserInitialized)
            return;

        await JavaScriptEvaluationHelper.EvaluateFunctionAsync(this.chromiumWebBrowser, "window.video.playVideo();").ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    ///     Pause the video.
    /// </summary>
    public void PauseAsync()
    {
        if (!this.chromiumWebBrowser.IsBrowserInitialized)
            return;

        this.chromiumWebBrowser.ExecuteScript("window.video.pauseVideo();");
    }

    /// <summary>
    ///     Seek to a certain point in the video.
    /// </summary>
    /// <param name="milliseconds">The time in milliseconds to seek to.</param>
    public virtual void SeekAsync(int milliseconds)
    {
        if (!this.chromiumWebBrowser.IsBrowserInitialized)
            return;

        // The page expects seconds, so milliseconds are converted, for example 1500 becomes 1.5.
        // The invariant culture guarantees a dot decimal separator whatever the user's locale is.
        this.chromiumWebBrowser.ExecuteScript(
            string.Format(CultureInfo.InvariantCulture, "window.video.seekVideo({0});", TimeSpan.FromMilliseconds(milliseconds).TotalSeconds));
    }

    #region Event Handlers

    /// <summary>
    ///     This method is called when the video's meta data is loaded.
    /// </summary>
    /// <remarks>
    ///     The ChromiumVideoPlayer requires that we load the data before JavaScript is initialized.
    ///     This is to work around an issue in how CefSharp communicates between the webpage and its JavaScript methods.
    /// </remarks>
    /// <param name="durationSeconds">Duration of the playing video in seconds.</param>
    protected virtual void OnMetadataLoaded(double durationSeconds)
    {
    }

    /// <summary>
    ///     This method is called when the video's data is loaded.
    /// </summary>
    /// <param name="size"></param>
    protected virtual void OnDataLoaded(Size size)
    {
        // This can be invoked from the browser's callback thread. A repeated data loaded signal
        // for the same open is ignored.
        this.openTcs?.TrySetResult(true);
    }

    /// <summary>
    ///     This method is called when the video is played.
    /// </summary>
    protected virtual void OnPlayed()
    {
        this.PlaybackState = PlaybackState.Playing;
    }

    /// <summary>
    ///     This method is called when the video is playing
    /// </summary>
    /// <param name="currentTimeSeconds">Current seconds into the video's playback.</param>
    protected virtual void OnPlaying(double currentTimeSeconds)
    {
    }

    /// <summary>
    ///     This method is called when the video is paused.
    /// </summary>
    protected virtual void OnPaused(double currentTimeSeconds)
    {
        this.PlaybackState = PlaybackState.Paused;
    }

    /// <summary>
    ///     This method is called when the video is seeked.
    /// </summary>
    /// <param name="currentTimeSeconds">Current seconds into the video's playback.</param>
    protected virtual void OnSeeked(double currentTimeSeconds)
    {
        // Only seek events update the position. OnPlaying does nothing by default, so
        // CurrentPosition does not advance during playback unless a subclass overrides it.
        this.CurrentPosition = TimeSpan.FromSeconds(currentTimeSeconds);
    }

    /// <summary>
    ///     This method is called when the video is ended.
    /// </summary>
    protected virtual void OnEnded()
    {
        this.PlaybackState = PlaybackState.Stopped;
    }

    /// <summary>
    ///     This method is called when the video requests an unsupported feature.
    /// </summary>
    protected virtual void OnUnsupportedVideoCommand(string commandName)
    {
        // Marshals to the UI thread because JavaScript callbacks do not arrive on it. This needs
        // the control's handle to exist.
        this.BeginInvoke(new Action(() =>
        {
            MessageBoxEx.Show(Properties.Resources.UnsupportedVideoCommandMessageText, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }));
    }

    #endregion

    #region Method overrides

    /// <summary>
    ///     Opens and loads a video.
    /// </summary>
    /// <param name="url">URL of the video.</param>
    protected virtual async Task<bool> OpenAsync(string url, bool useAbsolutePath)
    {
        this.openTcs = new TaskCompletionSource<bool>();
        await this.loadedTcs.Task.ConfigureAwait(continueOnCapturedContext: false);

        // For files, only the URI path part is sent to the page. For example, C:\v\a.mp4 becomes
        // /C:/v/a.mp4, and the path is percent-escaped.
        string videoLocation = useAbsolutePath ? new Uri(url).AbsolutePath : url;
        // JSON serialization quotes and escapes the location, so quotes or backslashes in it
        // cannot break the script string.
        await JavaScriptEvaluationHelper.EvaluateFunctionAsync(this.chromiumWebBrowser,
                $"window.video.loadVideo({Newtonsoft.Json.JsonConvert.SerializeObject(videoLocation)});")
            .ConfigureAwait(continueOnCapturedContext: false);

        // Wait for the video load signal
        return await this.openTcs.Task.ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    ///     Initializes the CefSharp WebBrowser.
    /// </summary>
    protected void InitializeBrowser()
    {
        this.chromiumWebBrowser.Initialize();
    }

    #endregion

    #region Private Methods

    private async Task InitializeAsync(VideoControlsData controlsData, double volume)
    {
        await JavaScriptEvaluationHelper.EvaluateFunctionAsync(this.chromiumWebBrowser,
                string.Format(CultureInfo.InvariantCulture, "window.video.setVolume({0});", volume))
            .ConfigureAwait(continueOnCapturedContext: false);

        // A null controlsData means no controls are shown.
        VideoControlsData data = controlsData ?? DefaultControlsData;
        switch (data.ControlMode)
        {
            case VideoControls.BuiltIn:
                await JavaScriptEvaluationHelper.EvaluateFunctionAsync(this.chromiumWebBrowser, "window.video.enableBuiltInVideoControls();").ConfigureAwait(continueOnCapturedContext: false);
                break;
            case VideoControls.External:
                // The initialization data is passed to the script as a JSON string, not as an
                // object.
                string jsonInitializationData = Newtonsoft.Json.JsonConvert.SerializeObject(data.ExternalControlSetInitializationData);
                await this.chromiumWebBrowser.EvaluateFunctionAsync("window.video.initializeExternalVideoControls", data.ExternalControlSetName, jsonInitializationData)
                    .ConfigureAwait(continueOnCapturedContext: false);
                break;
            case VideoControls.None:
                break;
            default:
                throw new ArgumentOutOfRangeException("videoControls", data.ControlMode, message: null);
        }
    }

    private void NotifyPlaybackStateChanged()
    {
        this.PlaybackStateChanged?.Invoke(sender: this, EventArgs.Empty);
    }

    private void NotifyCurrentPositionChanged()
    {
        this.CurrentPositionChanged?.Invoke(sender: this, EventArgs.Empty);
    }

    #endregion

    #region Control Initialization

    /// <summary>
    ///     Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.components?.Dispose();
            // The browser is created in InitializeComponent rather than added to components, so it
            // has to be disposed separately.
            this.chromiumWebBrowser.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.chromiumWebBrowser = new ChromiumWebBrowser(new KeyboardHandlingOptions(this.enableKeyboardHandling), null, false, "ChromiumVideoPlayer");
        this.SuspendLayout();
        //
        // chromiumWebBrowser
        //
        this.chromiumWebBrowser.Dock = DockStyle.Fill;
        this.chromiumWebBrowser.Name = "chromiumWebBrowser";
        //
        // ChromiumVideoPlayer
        //
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.None;
        this.Controls.Add(this.chromiumWebBrowser);
        this.Name = "ChromiumVideoPlayer";
        this.Size = new Size(1280, 720);
        this.ResumeLayout(performLayout: false);
    }

    #endregion
}
