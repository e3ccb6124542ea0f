/*
 * A disposable audio file reference exposing its path and whether it exists.
 */
using System;
namespace Zaldaren.ClosedCaptionsEditor.Tools;

internal interface IAudioTrack : IDisposable
{
    string Path { get; }

    bool Exists { get; }
}
