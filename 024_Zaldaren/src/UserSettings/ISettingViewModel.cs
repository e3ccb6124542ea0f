/*
 * Declares the view model of one editable setting that raises property-change and data-error
 * notifications. It carries current and default values, managed, restart, dirty and error state,
 * and selectable choices, plus Revert, Reset and AcceptChanges operations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Zaldaren.UserSettings;

public interface ISettingViewModel : INotifyPropertyChanged, INotifyDataErrorInfo
{
    string DisplayName { get; }
    string PropertyName { get; }
    string Description { get; }
    Type PropertyType { get; }
    object? Value { get; set; }
    object? DefaultValue { get; }
    bool IsManaged { get; }
    bool RequiresRestart { get; }
    bool IsDirty { get; }
    string ErrorMessage { get; }

    IReadOnlyList<KeyValuePair<object?, string?>> SelectableValues { get; }

    bool UsesNumericEditor { get; }

    void Revert();
    void Reset(object? currentValue, object? defaultValue, bool isManaged);
    void AcceptChanges();
}
