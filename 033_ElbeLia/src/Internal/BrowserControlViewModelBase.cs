/*
 * Tracks whether the embedded page is loading, visible or in error. ShowLoadingMessage hides the
 * browser and starts a ten-second one-shot timer. ShowBrowser stops it once the page reports
 * ready. If the timer fires while the browser is still hidden, loading ends as an error.
 * ShowErrorMessage is derived from two flags, so each change to them raises its notification by
 * hand.
 */
using System.Timers;
using Timer = System.Timers.Timer;

namespace ElbeLia.Internal;

internal abstract class BrowserControlViewModelBase : NotifyPropertyChangedSource
{
    /// <summary>
    /// 10000 ms with AutoReset false fires once per Start. Stop then Start in ShowLoadingMessage
    /// restarts the full ten seconds on every reload.
    /// </summary>
    private readonly Timer isAppReadyTimeout = new Timer(10000) { AutoReset = false };

    private bool isBrowserVisible = true;
    private bool loadingErrorOccurred;
    private bool jsAppDisconnected;
    private bool isLoading;

    private protected BrowserControlViewModelBase()
    {
        isAppReadyTimeout.Elapsed += IsAppReadyTimeoutOnElapsed;
    }

    public bool ShowErrorMessage => loadingErrorOccurred || jsAppDisconnected;

    public bool IsLoading
    {
        get => isLoading;
        set
        {
            if (value != isLoading)
            {
                isLoading = value;
                NotifyPropertyChanged();
            }
        }
    }

    public bool IsBrowserVisible
    {
        get => isBrowserVisible;
        set
        {
            if (isBrowserVisible != value)
            {
                isBrowserVisible = value;
                NotifyPropertyChanged();
            }
        }
    }

    public void ShowBrowser()
    {
        isAppReadyTimeout.Stop();
        IsBrowserVisible = true;
        loadingErrorOccurred = false;
        jsAppDisconnected = false;
        NotifyPropertyChanged(nameof(ShowErrorMessage));
        IsLoading = false;
    }

    public void ShowLoadingMessage()
    {
        IsBrowserVisible = false;
        loadingErrorOccurred = false;
        jsAppDisconnected = false;
        NotifyPropertyChanged(nameof(ShowErrorMessage));
        IsLoading = true;
        isAppReadyTimeout.Stop();
        isAppReadyTimeout.Start();
    }

    /// <summary>
    /// Leaves IsLoading and the timer untouched; only visibility and the error flag change.
    /// </summary>
    public void OnJsAppDisconnected()
    {
        IsBrowserVisible = false;
        jsAppDisconnected = true;
        NotifyPropertyChanged(nameof(ShowErrorMessage));
    }

    public virtual void OnLoadingError()
    {
        isAppReadyTimeout.Stop();
        IncrementPageLoadFailedCount();
        IsBrowserVisible = false;
        IsLoading = false;
        loadingErrorOccurred = true;

        NotifyPropertyChanged(nameof(ShowErrorMessage));
    }

    protected abstract void IncrementPageLoadFailedCount();

    /// <summary>
    /// Can run on a thread-pool thread. A browser already made visible means the ready signal won,
    /// so no error is shown.
    /// </summary>
    private void IsAppReadyTimeoutOnElapsed(object sender, ElapsedEventArgs e)
    {
        if (IsBrowserVisible)
        {
            return;
        }

        IsLoading = false;
        loadingErrorOccurred = true;
        NotifyPropertyChanged(nameof(ShowErrorMessage));
    }
}
