/*
 * Adds INotifyPropertyChanging to the property-changed base: NotifyPropertyChanging defaults to
 * the caller's member name and raises PropertyChanging through the private helper, which does
 * nothing with no handler attached.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zaldaren.Wpf;

public abstract class NotifyPropertyChangingSource : NotifyPropertyChangedSource, INotifyPropertyChanging
{
    public event PropertyChangingEventHandler PropertyChanging;

    protected void NotifyPropertyChanging([CallerMemberName] string propertyName = "") =>
        OnPropertyChanged(new PropertyChangingEventArgs(propertyName));

    private void OnPropertyChanged(PropertyChangingEventArgs args) => PropertyChanging?.Invoke(this, args);
}
