/*
 * Signals a rejected recorder launch; as an InvalidOperationException, handlers for that type also
 * catch it.
 */
using System;
namespace ElbeLia.ScreenRecorder2;

internal sealed class ScreenRecorder2LaunchRejectedException : InvalidOperationException
{
    public ScreenRecorder2LaunchRejectedException(string message) : base(message) { }
}
