using System;
using Zaldaren.Collections;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// A course variable. DefaultValue is read-only, while Value holds the current value.
/// </summary>
public interface IVariable : ICollectionItem, ICloneable, IXSerializable, IXElementCreator, IDeepCloneable
{
    string Name { get; set; }

    /// <summary>
    /// PropertyPath is a second lookup key besides Name; see IVariables.GetVariableByPropertyPath.
    /// </summary>
    string PropertyPath { get; set; }

    VariableType VariableType { get; set; }

    VariableDataType VariableDataType { get; set; }

    VariableAccess VariableAccess { get; }

    string DefaultValue { get; }

    string Value { get; set; }

    /// <summary>
    /// UseCount is the number of places that reference the variable.
    /// </summary>
    int UseCount { get; set; }

    int RandomMin { get; set; }

    int RandomMax { get; set; }

    /// <summary>
    /// When IsRandom is set, the variable is initialized from a random value between RandomMin and
    /// RandomMax.
    /// </summary>
    bool IsRandom { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance is multi language only.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is multi language only; otherwise, <c>false</c>.
    /// </value>
    bool IsMultiLanguageOnly { get; }

    /// <summary>
    /// The Can methods say which operations are allowed for a variable, since some variables cannot
    /// be renamed, edited or deleted.
    /// </summary>
    void SetName(string newName);
    bool CanCopy();
    bool CanDelete();
    bool CanEdit();
    bool CanRename();
    string GetValueForLanguage(ILanguage language);
    event VariableChangedEventHandler ValueChanged;
}
