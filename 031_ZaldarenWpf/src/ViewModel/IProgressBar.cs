/*
 * Progress bar view model with change notification and disposal, exposing queued state, integer
 * value, visibility and tooltip.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Zaldaren.Wpf.ViewModel;

public interface IProgressBar : INotifyPropertyChanged, IDisposable
{
    bool IsQueued { get; }

    int Value { get; }

    Visibility Visibility { get; }

    string ToolTip { get; }
}
