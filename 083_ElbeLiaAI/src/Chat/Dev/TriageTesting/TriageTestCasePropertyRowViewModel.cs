/*
 * Holds one editable property row: a fixed name, editor kind and choice list, plus a text value
 * and a boolean value that raise change notifications through SetField whenever they are set. Each
 * Is*Editor flag compares EditorKind to a single kind, so at most one of the five flags is true
 * for a row.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

internal sealed class TriageTestCasePropertyRowViewModel : NotifyPropertyChangedSource
{
    private string _textValue;

    private bool _boolValue;

    public TriageTestCasePropertyRowViewModel(
        string name,
        TriageTestCasePropertyEditorKind editorKind,
        string textValue,
        bool boolValue,
        IReadOnlyList<string>? choices = null)
    {
        Name = name;
        EditorKind = editorKind;
        // Assigning through the property rather than the field sends the value through SetField,
        // and a null argument becomes an empty string here as well as in the setter.
        TextValue = textValue ?? string.Empty;
        BoolValue = boolValue;
        // A null choice list becomes an empty array, so Choices is never null, even for rows that
        // are not choice editors.
        Choices = choices ?? System.Array.Empty<string>();
    }

    public string Name { get; }

    public TriageTestCasePropertyEditorKind EditorKind { get; }

    public IReadOnlyList<string> Choices { get; }

    public bool IsStringEditor => EditorKind == TriageTestCasePropertyEditorKind.String;

    public bool IsBooleanEditor => EditorKind == TriageTestCasePropertyEditorKind.Boolean;

    public bool IsNumberEditor => EditorKind == TriageTestCasePropertyEditorKind.Number;

    public bool IsJsonEditor => EditorKind == TriageTestCasePropertyEditorKind.Json;

    public bool IsChoiceEditor => EditorKind == TriageTestCasePropertyEditorKind.Choice;

    public string TextValue
    {
        get => _textValue;
        // Null is stored as an empty string, so TextValue never returns null to bindings.
        set => this.SetField(ref _textValue, value ?? string.Empty);
    }

    public bool BoolValue
    {
        get => _boolValue;
        set => this.SetField(ref _boolValue, value);
    }
}
