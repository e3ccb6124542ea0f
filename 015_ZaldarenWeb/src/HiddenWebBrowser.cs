namespace Zaldaren.Web;

using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Web;
using System;
using System.Drawing;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Provides a Windows Forms WebBrowser control with C# event handles that work asynchronously;
/// plus a WaitHandle suitable for waiting for all events to stop firing.
/// </summary>
[CLSCompliant(false)]
public class HiddenWebBrowser : Zaldaren.Windows.Forms.Web.WebBrowser
{
    #region Private Methods

    [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
    [return: MarshalAs(UnmanagedType.Error)]
    private static extern int CoInternetSetFeatureEnabled(
        int featureEntry,
        [MarshalAs(UnmanagedType.U4)] int dwFlags,
        bool fEnable);

    #endregion Private Methods

    #region Private Fields

    private const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;
    private const int SET_FEATURE_ON_PROCESS = 0x00000002;

    private bool loaded;
    private ManualResetEvent waitHandle;
    private ParkingWindow parkingwindow;

    private readonly ISubject<Unit> DocumentCompleteSubject;
    private readonly IDisposable DocumentCompleteSubscription;

    #endregion Private Fields

    #region Constructors

    /// <summary>
    /// Runs once per process before any instance exists and turns off the click sound on every
    /// navigation for all browser controls in the process.
    /// </summary>
    static HiddenWebBrowser() => CoInternetSetFeatureEnabled(FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, true);

    /// <summary>
    /// Initializes a new instance of the <see cref="HiddenWebBrowser"/> class.
    /// </summary>
    /// <param name="preferredSize">Size of the preferred.</param>
    public HiddenWebBrowser(Size preferredSize) : base(embedded: false)
    {
        waitHandle = new ManualResetEvent(false);

        Width = preferredSize.Width;
        Height = preferredSize.Height;
        // The control needs a shown host window to create its handle and render, even though the
        // user never sees it.
        parkingwindow = ParkingWindow.CreateAndShow(preferredSize, this);

        DocumentCompleteSubject = new Subject<Unit>();

        // Waits until two seconds pass with no further completion signal before treating the page
        // as settled, then runs the handler on the dispatcher thread that built the control.
        DocumentCompleteSubscription = DocumentCompleteSubject
			.Throttle(TimeSpan.FromMilliseconds(2000))
			.ObserveOn(DispatcherScheduler.Current)
			.Subscribe(_ =>
			{
				// The throttle can fire after disposal, so the control and its handles must not be
				// touched then.
				if (IsDisposed)
				{
					return;
				}

				if (HandleCompletion())
				{
					if (Ready != null)
					{
						Ready(this, EventArgs.Empty);
					}
				}

				// Released whether or not Ready was raised, so Wait never hangs on a page that
				// HandleCompletion rejects.
				if (waitHandle != null)
				{
					waitHandle.Set();
				}
			});
    }

    #endregion Constructors

    #region Public Events

    public event EventHandler Ready;

    #endregion Public Events

    #region Public Properties

    [CLSCompliant(false)]
    protected ParkingWindow ParkingWindow => parkingwindow;

    /// <summary>
    /// The address as text; setting it navigates there.
    /// </summary>
    public string UrlString
    {
        get => Url?.ToString();
        set => Url = new Uri(value);
    }

    #endregion Public Properties

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            DocumentCompleteSubscription.Dispose();

            if (parkingwindow is not null)
            {
                parkingwindow.Hide();
                parkingwindow.Close();
                parkingwindow.Dispose();

                parkingwindow = null;
            }

            if (waitHandle is not null)
            {
                waitHandle.Close();

                waitHandle = null;
            }
        }
    }

    protected override void OnNavigating(WebBrowserNavigatingEventArgs e)
    {
        // Re-arms the wait handle so Wait blocks again until the next throttled completion.
        waitHandle.Reset();
        loaded = false;

        base.OnNavigating(e);
    }

    protected override void OnDocumentCompleted(WebBrowserDocumentCompletedEventArgs e)
    {
        base.OnDocumentCompleted(e);

        // Only the first complete, non-blank document after each navigation is signalled; loaded
        // is reset when a new navigation starts.
        if (e.Url.AbsoluteUri != "about:blank" && !loaded && ReadyState == WebBrowserReadyState.Complete)
        {
            loaded = true;
            DocumentCompleteSubject.OnNext(Unit.Default);
        }
    }

    /// <summary>
    /// Handles the completion and checks whether the underlying object is done.
    /// </summary>
    /// <returns>true if the Ready event should be raised; otherwise false</returns>
    protected virtual bool HandleCompletion() => true;

    #endregion Protected Methods

    #region Public Methods

    /// <summary>
    /// Waits for all events to complete calling a timeout.
    /// </summary>
    /// <param name="timeout">The timeout.</param>
    /// <returns>True if all events have completed</returns>
    public bool Wait(TimeSpan timeout) => waitHandle.WaitOne(timeout);

    #endregion Public Methods
}
