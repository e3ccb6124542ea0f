/*
 * Receives video events and forwards each one to the delegate supplied for it; the reported width
 * and height are turned into a Size. Deriving from MarshalByRefObject lets callers in another
 * application domain call this object by reference instead of getting a copy. No delegate is
 * checked for null before it is invoked, so every delegate given to the constructor must be
 * non-null for its event to be handled.
 */
using System.Drawing;
using System;

namespace Zaldaren.Video.Chromium;

internal sealed class Callback : MarshalByRefObject
{
    private readonly Action<double> metadataLoadedCallback;
    private readonly Action<Size> dataLoadedCallback;
    private readonly Action playedCallback;
    private readonly Action<double> playingCallback;
    private readonly Action<double> pausedCallback;
    private readonly Action<double> seekedCallback;
    private readonly Action endedCallback;
    private readonly Action<string> unsupportedVideoCommand;

    public Callback(
        Action<double> metadataLoadedCallback,
        Action<Size> dataLoadedCallback,
        Action playedCallback,
        Action<double> playingCallback,
        Action<double> pausedCallback,
        Action<double> seekedCallback,
        Action endedCallback,
        Action<string> unsupportedVideoCommand)
    {
        this.metadataLoadedCallback = metadataLoadedCallback;
        this.dataLoadedCallback = dataLoadedCallback;
        this.playedCallback = playedCallback;
        this.playingCallback = playingCallback;
        this.pausedCallback = pausedCallback;
        this.seekedCallback = seekedCallback;
        this.endedCallback = endedCallback;
        this.unsupportedVideoCommand = unsupportedVideoCommand;
    }

    /// <summary>
    /// The double argument is passed on unchanged, as it is for the playing, paused and seeked
    /// events.
    /// </summary>
    public void MetadataLoadedCallback(double value) => 
        this.metadataLoadedCallback(value);

    /// <summary>
    /// The width and height arrive as two integers and are passed on as one Size.
    /// </summary>
    public void DataLoadedCallback(int width, int height) => 
        this.dataLoadedCallback(new Size(width, height));

    public void PlayedCallback() => 
        this.playedCallback();

    public void PlayingCallback(double value) => 
        this.playingCallback(value);

    public void PausedCallback(double value) => 
        this.pausedCallback(value);

    public void SeekedCallback(double value) => 
        this.seekedCallback(value);

    public void EndedCallback() => 
        this.endedCallback();

    /// <summary>
    /// Forwards the command name exactly as it was received.
    /// </summary>
    public void UnsupportedVideoCommand(string commandName) => 
        this.unsupportedVideoCommand(commandName);
}
