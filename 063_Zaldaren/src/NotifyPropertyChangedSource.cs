using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

/// <summary>
/// Enables changes to a properties value to be observed.
/// </summary>

[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
public abstract class NotifyPropertyChangedSource : INotifyPropertyChanged
{
    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The caller's member name is filled in by the compiler, so a property setter can call this
    /// with no argument and raise the event for itself.
    /// </summary>
    protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        OnPropertyChanged(propertyName);
    }

    /// <summary>
    /// Notifies the property of multiple changes.
    /// </summary>
    /// <param name="propertyNames">The property names that have value changes.</param>
    protected void NotifyPropertiesChanged(params string[] propertyNames)
    {
        // Each name raises its own event, in the order given; an empty array raises nothing.
        foreach (string propertyName in propertyNames)
        {
            NotifyPropertyChanged(propertyName);
        }
    }

    /// <summary>
    /// Notifies the specified property name.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Notifies the specified property name.
    /// </summary>
    /// <param name="args">The event arguments.</param>
    protected void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        PropertyChanged?.Invoke(this, args);
    }

    /// <summary>
    /// Sets the value of the specified field.
    /// </summary>
    /// <typeparam name="T">Type of value modified.</typeparam>
    /// <param name="field">The field to modify.</param>
    /// <param name="value">The new value of the field.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns>A value indicating whether the value had been modified.</returns>
    protected bool SetField<T>(
    ref T field,
    T value,
    [CallerMemberName] string propertyName = null)
    {
        // Equal values raise no event, so a setter that assigns its current value again produces
        // no change notification.
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;

        // The field is assigned before the event is raised, so handlers that read the property see
        // the new value.
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
