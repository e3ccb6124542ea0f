using System;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Design;

/// <summary>
/// Implementation of a web object.
/// </summary>
public class WebObjectData : DisposableBase, IWebObjectData {
    /// <summary>
    /// Initializes a new instance of the <see cref="WebObjectData" /> class.
    /// </summary>
    public WebObjectData() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebObjectData" /> class.
    /// </summary>
    /// <param name="webObjectData"></param>
    public WebObjectData(IWebObjectData webObjectData) {
        // Copies every setting from the source, including start time, so a copy behaves the same
        // as the original; ScaleToFitSlide is not copied and keeps its default of false.
        VideoDisplayMode = webObjectData.VideoDisplayMode;
        LoadMode = webObjectData.LoadMode;
        BrowserControls = webObjectData.BrowserControls;
        BrowserWindowSize = webObjectData.BrowserWindowSize;
        CustomWindowSize = webObjectData.CustomWindowSize;
        StartTime = webObjectData.StartTime;
        // URL is assigned last through SetUrl, after the other settings have been copied.
        SetUrl(webObjectData);
    }

    /// <summary>
    /// Sets the URL.
    /// </summary>
    /// <param name="webObjectData">The web object data.</param>
    private void SetUrl(IWebObjectData webObjectData) {
        Url = webObjectData.Url;
    }

    /// <summary>
    /// Gets or sets the URL.
    /// </summary>
    public virtual string Url { get; set; }

    /// <summary>
    /// Gets the type of the video display.
    /// </summary>
    /// <value>
    /// The type of the video display.
    /// </value>
    public VideoDisplayMode VideoDisplayMode { get; set; }

    /// <summary>
    /// Gets the load mode.
    /// </summary>
    /// <value>
    /// The load mode.
    /// </value>
    public PlayMovie LoadMode { get; set; }

    /// <summary>
    /// Gets the browser controls.
    /// </summary>
    /// <value>
    /// The browser controls.
    /// </value>
    public BrowserControls BrowserControls { get; set; }

    /// <summary>
    /// Gets the size of the browser window.
    /// </summary>
    /// <value>
    /// The size of the browser window.
    /// </value>
    public BrowserWindowSize BrowserWindowSize { get; set; }

    /// <summary>
    /// Gets the size of the custom window.
    /// </summary>
    /// <value>
    /// The size of the custom window.
    /// </value>
    public Size CustomWindowSize { get; set; }

    /// <summary>
    /// Gets or sets the start time.
    /// </summary>
    public TimeSpan? StartTime { get; set; }
    /// <summary>
    /// Not set by CreateDefault or by the copy constructor, so it starts false on both paths.
    /// </summary>
    public bool ScaleToFitSlide { get; set; }

    /// <summary>
    /// Creates the default.
    /// </summary>
    /// <param name="slideSize">Size of the slide.</param>
    public static IWebObjectData CreateDefault(Size slideSize) {
        // New objects start as an overlay that loads with the page in the current window. The
        // custom window size is seeded from the slide size so switching to a custom size starts at
        // slide dimensions. Start time is zero rather than null.
        return new WebObjectData() {
            VideoDisplayMode = VideoDisplayMode.InSlide,
            BrowserControls = BrowserControls.Default,
            BrowserWindowSize = BrowserWindowSize.Default,
            CustomWindowSize = slideSize,
            LoadMode = PlayMovie.Automatically,
            StartTime = TimeSpan.Zero
        };
    }

    /// <summary>
    /// Disposes the managed resources.
    /// </summary>
    protected override void DisposeManagedResources() { }

    /// <summary>
    /// Disposes the unmanaged resources.
    /// </summary>
    protected override void DisposeUnmanagedResources() { }
}
