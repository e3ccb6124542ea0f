/*
 * Tracks whether media is loading. SetLoading and ClearLoading each set the flag and raise
 * LoadingStateChanged with the new value, even when it has not changed. The constructor sets the
 * flag without raising the event.
 */
using Zaldaren.ClosedCaptionsEditor.EventArgs;
using System;

namespace Zaldaren.ClosedCaptionsEditor;

public class MediaLoadingState
{
    public event EventHandler<MediaLoadingStateChangedEventArgs>? LoadingStateChanged;
    public bool IsLoading { get; private set; }

    public MediaLoadingState(bool initialState)
    {
        IsLoading = initialState;
    }

    public void SetLoading()
    {
        IsLoading = true;
        LoadingStateChanged?.Invoke(this, new MediaLoadingStateChangedEventArgs(IsLoading));
    }

    public void ClearLoading()
    {
        IsLoading = false;
        LoadingStateChanged?.Invoke(this, new MediaLoadingStateChangedEventArgs(IsLoading));
    }
}
