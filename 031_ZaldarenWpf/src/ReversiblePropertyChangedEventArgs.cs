/*
 * Property-change event arguments that also carry the value before and after the change.
 */
using System.ComponentModel;

namespace Zaldaren.Wpf;

public sealed class ReversiblePropertyChangedEventArgs<T>(string propertyName, T oldValue, T newValue) : PropertyChangedEventArgs(propertyName)
{
    public T OldValue { get; } = oldValue;
    public T NewValue { get; } = newValue;
}
