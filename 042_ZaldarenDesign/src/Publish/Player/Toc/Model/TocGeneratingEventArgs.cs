/*
 * Carries a scene together with a TocOrderProcessorHandler; both are set once in the constructor.
 */
using System;
namespace Zaldaren.Design.Publish.Player.Toc.Model;

public sealed class TocGeneratingEventArgs : EventArgs
{
    public IScene Scene { get; }
    public TocOrderProcessorHandler Delegate { get; }

    public TocGeneratingEventArgs(IScene scene, TocOrderProcessorHandler handler)
    {
        Delegate = handler;
        this.Scene = scene;
    }
}
