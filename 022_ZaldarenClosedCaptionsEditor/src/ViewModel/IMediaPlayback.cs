/*
 * Exposes the media Duration, a Value time, and a way to show developer tools.
 */
using System;
namespace Zaldaren.ClosedCaptionsEditor.ViewModel;

public interface IMediaPlayback
{
    TimeSpan Duration { get; }

    TimeSpan Value { get; }

    void ShowDevTools();
}
