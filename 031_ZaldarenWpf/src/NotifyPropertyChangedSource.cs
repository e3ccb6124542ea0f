/*
 * A base class for view models that need to raise PropertyChanged. Each helper funnels into
 * OnPropertyChanged. NotifyPropertyChanged and SetField fill in the calling member's name
 * automatically, so calls from a property setter report that property.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

public abstract class NotifyPropertyChangedSource : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        OnPropertyChanged(propertyName);
    }

    /// <summary>
    /// Raises one event per name, in the given order; an empty array raises nothing.
    /// </summary>
    protected void NotifyPropertiesChanged(params string[] propertyNames)
    {
        foreach (var propertyName in propertyNames)
        {
            NotifyPropertyChanged(propertyName);
        }
    }

    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        PropertyChanged?.Invoke(this, args);
    }


    /// <summary>
    /// For example, if the field holds 5, passing 5 returns false and raises nothing, while passing
    /// 6 stores 6, raises the event and returns true. The event fires after the assignment, so
    /// handlers read the new value.
    /// </summary>
    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return false;
        }

        field = value;
        OnPropertyChanged(propertyName);

        return true;
    }
}
