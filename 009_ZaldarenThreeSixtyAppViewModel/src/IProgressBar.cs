/*
 * Disposable progress bar state: queued flag, integer value, WPF visibility and a tooltip that may
 * be null.
 */
using System;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using System.Windows;

namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface IProgressBar : IDisposable
    {
        bool IsQueued { get; }
        int Value { get; }
        Visibility Visibility { get; }
        string? ToolTip { get; }
    }
}
