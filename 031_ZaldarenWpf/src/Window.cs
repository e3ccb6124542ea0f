using System;
using System.Windows;

namespace Zaldaren.Wpf;

/// <summary>
/// Note that if you use this class as a base class, remember to call <see cref="NotifyPropertyChangedSource.NotifyPropertyChanged(string)"/>
/// for any property that is changed - without relying on the compiler generated PropertyChanging event that you
/// get when autogenerating properties.
/// </summary>
/// <remarks>
/// IWindow is a React-style root-of-entire-tree concept.
/// </remarks>
public abstract class Window : NotifyPropertyChangedSource, IWindow
{
    /// <summary>
    /// Raised by Activate; listeners do the actual focusing, this class never changes visibility
    /// there.
    /// </summary>
    public event EventHandler? Activated;

    private Visibility visibility;

    protected Window()
    {
        // Windows start hidden until Show is called.
        visibility = Visibility.Hidden;
    }

    public virtual Visibility Visibility
    {
        get => visibility;
        // Always notifies, even when the value is unchanged.
        protected set
        {
            visibility = value;
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Make the window visible (in the user's face) and give it magic keyboard focus.
    /// </summary>
    public void Activate()
    {
        NotifyActivated();
    }

    public void Show()
    {
        Visibility = Visibility.Visible;
    }

    public void Hide()
    {
        Visibility = Visibility.Hidden;
    }

    private void NotifyActivated() => OnActivated(EventArgs.Empty);

    private void OnActivated(EventArgs eventArgs) => Activated?.Invoke(this, eventArgs);
}
