using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.Recording;

namespace Zaldaren.Capture.InputEvents.Helper;

/// <summary>
/// Handles a web page having loaded in Internet Explorer during a recording; the index numbers the
/// page load among the recording's inputs.
/// </summary>
public delegate void WebPageLoadedEventHandler(object sender, WebPageLoadedEventArgs e, int index);

/// <summary>
/// Stand-in: tells of the web pages that Internet Explorer loads during a recording. Internet
/// Explorer (an outside host program, reached through its shell windows) is not here, so listening
/// starts and stops but no page ever loads.
/// </summary>
public sealed class WebPageEvents
{
    private readonly IRecordingMainForm ui;
    private readonly InputEventIndexer indexer;

    public WebPageEvents(IRecordingMainForm ui, InputEventIndexer indexer)
    {
        this.ui = ui;
        this.indexer = indexer;
    }

    public event WebPageLoadedEventHandler PageLoaded;

    public bool Listening { get; private set; }

    public void StartListening() => Listening = true;

    public void StopListening() => Listening = false;

    private void OnPageLoaded(WebPageLoadedEventArgs e) => PageLoaded?.Invoke(this, e, indexer.GetNextIndex());
}
