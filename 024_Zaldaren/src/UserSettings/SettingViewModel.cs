using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Zaldaren.Resources.Properties;

namespace Zaldaren.UserSettings;

using Resources = Zaldaren.Resources.Properties.Resources;

/// <summary>
/// The settings dialog's editor state of one setting: the value being edited, the saved value it
/// is compared with, and the default. A value that does not convert to TValue is kept as an
/// error and not taken; a setting managed by policy can't be edited.
/// </summary>
internal sealed class SettingViewModel<TValue> : ISettingViewModel
{
    private object? value;
    private object? savedValue;
    private string errorMessage = string.Empty;

    public SettingViewModel(string propertyName, string displayName, string description, object? currentValue, object? defaultValue, bool isManaged)
    {
        PropertyName = propertyName;
        DisplayName = displayName;
        Description = description;
        value = savedValue = currentValue;
        DefaultValue = defaultValue;
        IsManaged = isManaged;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

    public string DisplayName { get; }

    public string PropertyName { get; }

    public string Description { get; }

    public Type PropertyType => typeof(TValue);

    public object? Value
    {
        get => value;
        set
        {
            if (IsManaged)
            {
                return;
            }

            object? converted;
            try
            {
                converted = value is null or TValue ? value : TypeDescriptor.GetConverter(typeof(TValue)).ConvertFrom(null, CultureInfo.InvariantCulture, value);
            }
            catch (Exception)
            {
                SetError(Resources.SettingsDialogInvalidSettingValue);
                return;
            }

            SetError(string.Empty);
            if (!Equals(converted, this.value))
            {
                this.value = converted;
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(IsDirty));
            }
        }
    }

    public object? DefaultValue { get; private set; }

    public bool IsManaged { get; private set; }

    public bool RequiresRestart => false;

    public bool IsDirty => !Equals(value, savedValue);

    public string ErrorMessage => errorMessage;

    public bool HasErrors => errorMessage.Length > 0;

    public IReadOnlyList<KeyValuePair<object?, string?>> SelectableValues { get; } = Array.Empty<KeyValuePair<object?, string?>>();

    public bool UsesNumericEditor => typeof(TValue) == typeof(int) || typeof(TValue) == typeof(double);

    public IEnumerable GetErrors(string? propertyName) =>
        HasErrors && (string.IsNullOrEmpty(propertyName) || propertyName == nameof(Value)) ? new[] { errorMessage } : Array.Empty<string>();

    public void Revert()
    {
        SetError(string.Empty);
        value = savedValue;
        OnPropertyChanged(nameof(Value));
        OnPropertyChanged(nameof(IsDirty));
    }

    public void Reset(object? currentValue, object? defaultValue, bool isManaged)
    {
        SetError(string.Empty);
        value = savedValue = currentValue;
        DefaultValue = defaultValue;
        IsManaged = isManaged;
        OnPropertyChanged(null);
    }

    public void AcceptChanges()
    {
        savedValue = value;
        OnPropertyChanged(nameof(IsDirty));
    }

    private void SetError(string message)
    {
        if (message != errorMessage)
        {
            errorMessage = message;
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(Value)));
            OnPropertyChanged(nameof(ErrorMessage));
        }
    }

    private void OnPropertyChanged(string? propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
