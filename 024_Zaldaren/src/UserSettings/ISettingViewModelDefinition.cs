/*
 * Declares descriptive metadata for one setting: names, type, description, restart need,
 * selectable values, validation attributes, numeric range and decimal places, and flags for
 * numeric editing and validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zaldaren.UserSettings;

internal interface ISettingViewModelDefinition<TValue>
{
    string? PropertyName { get; }
    Type PropertyType { get; }
    string DisplayName { get; }
    string Description { get; }
    bool RequiresRestart { get; }
    IReadOnlyList<KeyValuePair<object?, string?>> SelectableValues { get; }
    ValidationAttribute?[] ValidationAttributes { get; }
    double Minimum { get; }
    double Maximum { get; }
    int DecimalPlaces { get; }
    bool UsesNumericEditor { get; }
    bool HasValidationAttributes { get; }
}
