/*
 * Adds a settable active flag, a stream of its changes and the current page to the shared WPF
 * window.
 */
using System;
using System.ComponentModel;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IWindow : Wpf.IWindow, INotifyPropertyChanged
{
    IObservable<bool> WhenIsActiveChanged { get; }
    bool IsActive { get; set; }
    Page CurrentPage { get; }
}
