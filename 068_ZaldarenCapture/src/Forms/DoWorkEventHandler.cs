/*
 * Delegate for background work, given a progress reporter and standard work arguments.
 */
namespace Zaldaren.Capture.Forms
{
    using System;
    using System.ComponentModel;

    using Zaldaren.Threading;

    public delegate void DoWorkEventHandler(object? sender, IProgress progress, DoWorkEventArgs args);
}
