/*
 * Window abstraction with change notification, an Activated event, visibility, Activate, Show and
 * Hide.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Zaldaren.Wpf;

public interface IWindow : INotifyPropertyChanged
{
    event EventHandler Activated;

    Visibility Visibility { get; }

    void Activate();

    void Show();

    void Hide();
}
