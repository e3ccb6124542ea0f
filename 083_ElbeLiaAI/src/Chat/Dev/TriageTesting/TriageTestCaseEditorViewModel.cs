using ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;
using Zaldaren.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Nodes;
using System.Windows.Input;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

/// <summary>
/// View model for adding or editing one <see cref="TriageTestCase"/> in a suite JSON file.
/// </summary>
internal sealed class TriageTestCaseEditorViewModel : NotifyPropertyChangedSource
{
    private string _windowTitle;
    /// <summary>Gets the window title (e.g. “Add triage test” / “Edit triage test”).</summary>
    public string WindowTitle
    {
        get => _windowTitle;
        private set => SetField(ref _windowTitle, value);
    }

    private TriageTestSuiteInfo _selectedSuite;
    /// <summary>Gets or sets the suite file being edited or written to.</summary>
    public TriageTestSuiteInfo SelectedSuite
    {
        get => _selectedSuite;
        set => SetField(ref _selectedSuite, value);
    }

    /// <summary>Gets the editable JSON properties for this case.</summary>
    public ObservableCollection<TriageTestCasePropertyRowViewModel> Properties { get; } = new();
    private string _validationMessage = string.Empty;
    /// <summary>Gets the current validation error, if any.</summary>
    public string ValidationMessage
    {
        get => _validationMessage;
        private set => SetField(ref _validationMessage, value ?? string.Empty);
    }

    /// <summary>Gets whether the case was saved successfully.</summary>
    public bool Saved { get; private set; }

    /// <summary>Gets the save status message shown after save.</summary>
    public string SaveStatusMessage { get; private set; }

    /// <summary>Gets whether this editor is editing an existing case (as opposed to adding a new one).</summary>
    public bool IsEditing => indexInSuite >= 0;

    /// <summary>Gets available suite files for the “suite” combo box.</summary>
    public ObservableCollection<TriageTestSuiteInfo> SuiteChoices { get; } = new();

    private readonly Action closeAction;
    private readonly int indexInSuite;
    private readonly string originalSuitePath;
    private readonly IReadOnlyList<string> agentNames;
    private readonly bool autoSelectAgentNames;
    private readonly Command saveCommand;
    private readonly Command cancelCommand;

    /// <summary>Gets the save command.</summary>
    public ICommand SaveCommand => saveCommand;
    /// <summary>Gets the cancel command.</summary>
    public ICommand CancelCommand => cancelCommand;

    private TriageTestCaseEditorViewModel(
        TriageTestCase initialCase,
        string suitePath,
        int indexInSuite,
        IReadOnlyList<TriageTestSuiteInfo> suites,
        IReadOnlyList<string> agentNames,
        bool autoSelectAgentNames,
        Action closeAction)
    {
        this.closeAction = closeAction;
        this.indexInSuite = indexInSuite;
        this.agentNames = agentNames ?? Array.Empty<string>();
        this.autoSelectAgentNames = autoSelectAgentNames;
        this.originalSuitePath = suitePath;
        // A negative index means adding; this is the same test IsEditing uses.
        WindowTitle = indexInSuite >= 0 ? "Edit triage test" : "Add triage test";

        foreach (var suite in suites)
            SuiteChoices.Add(suite);
        // Suite choice falls back from full path, to matching file name (for paths from another
        // folder), to the first suite; stays null when the list is empty.
        SelectedSuite = SuiteChoices.FirstOrDefault(suite =>
            string.Equals(suite.FullPath, suitePath, StringComparison.OrdinalIgnoreCase))
            ?? SuiteChoices.FirstOrDefault(suite =>
                string.Equals(suite.FileName, System.IO.Path.GetFileName(suitePath), StringComparison.OrdinalIgnoreCase))
            ?? SuiteChoices.FirstOrDefault();

        PopulateProperties(initialCase);

        saveCommand = new Command(Save);
        // closeAction may be null, in which case Cancel does nothing.
        cancelCommand = new Command(() => closeAction?.Invoke());
    }

    /// <summary>Checked when deciding whether to show a dropdown-style editor for agent-name properties.</summary>
    private static readonly HashSet<string> AgentNamePropertyNames = new(StringComparer.OrdinalIgnoreCase)
    {
        "expectedAgentName",
        "startingAgentName",
    };

    /// <summary>Optional array-valued properties that are always shown in the editor, even when unset.</summary>
    private static readonly HashSet<string> AlwaysShownOptionalArrayPropertyNames = new(StringComparer.OrdinalIgnoreCase)
    {
        "history",
        "contextShapes",
        "contextSlides",
        "acceptableAgentNames",
        "expectedToolNames",
        "requiredToolNames",
        "forbiddenToolNames",
    };

    /// <summary>Optional string-valued properties that are always shown in the editor.</summary>
    private static readonly HashSet<string> AlwaysShownOptionalStringPropertyNames = new(StringComparer.OrdinalIgnoreCase)
    {
        "triageMode",
        "notes",
    };

    /// <summary>Optional boolean-valued properties that are always shown in the editor.</summary>
    private static readonly HashSet<string> AlwaysShownOptionalBooleanPropertyNames = new(StringComparer.OrdinalIgnoreCase)
    {
        "forbidCapabilityDenial",
        "forbidUnperformedEditClaim",
    };

    /// <summary>Optional object-valued properties that are always shown in the editor, even when null.</summary>
    private static readonly HashSet<string> AlwaysShownOptionalObjectPropertyNames = new(StringComparer.OrdinalIgnoreCase)
    {
        "context",
    };

    /// <summary>
    /// Opens an editing view model for an existing case in its current suite.
    /// </summary>
    /// <param name="loadedCase">Suite + case to edit.</param>
    /// <param name="suites">Available suite files.</param>
    /// <param name="agentNames">Agent name choices for agent-name properties.</param>
    /// <param name="closeAction">Invoked to close the window.</param>
    /// <returns>The editor instance.</returns>
    public static TriageTestCaseEditorViewModel CreateForEdit(
        LoadedTriageTestCase loadedCase,
        IReadOnlyList<TriageTestSuiteInfo> suites,
        IReadOnlyList<string> agentNames,
        Action closeAction)
    {
        return new TriageTestCaseEditorViewModel(
            loadedCase.Case,
            loadedCase.SuiteFullPath,
            loadedCase.IndexInSuite,
            suites,
            agentNames,
            autoSelectAgentNames: false,
            closeAction);
    }

    /// <summary>
    /// Opens an editing view model for a new case, defaulting to the “TriageTests.json” suite if present.
    /// </summary>
    /// <param name="seededCase">Case to start from. When null, a starter template is used.</param>
    /// <param name="suites">Available suite files.</param>
    /// <param name="agentNames">Agent name choices for agent-name properties.</param>
    /// <param name="closeAction">Invoked to close the window.</param>
    /// <returns>The editor instance.</returns>
    public static TriageTestCaseEditorViewModel CreateForAdd(
        TriageTestCase seededCase,
        IReadOnlyList<TriageTestSuiteInfo> suites,
        IReadOnlyList<string> agentNames,
        Action closeAction)
    {
        // New cases default to "TriageTests.json" when that suite exists, otherwise the first
        // suite; with no suites the path is null and Save asks for a suite.
        var defaultSuite = suites.FirstOrDefault(suite =>
            string.Equals(suite.FileName, "TriageTests.json", StringComparison.OrdinalIgnoreCase))
            ?? suites.FirstOrDefault();
        return new TriageTestCaseEditorViewModel(
            seededCase ?? TriageTestCatalog.CreateTemplateCase(),
            defaultSuite?.FullPath,
            -1,
            suites,
            agentNames,
            autoSelectAgentNames: true,
            closeAction);
    }

    /// <summary>
    /// Converts the case object to JSON and creates one property row per key (ordered by name). Optional
    /// properties that are always shown are injected with empty defaults when missing.
    /// </summary>
    /// <param name="testCase">Case to render.</param>
    private void PopulateProperties(TriageTestCase testCase)
    {
        Properties.Clear();
        var json = TriageTestCatalog.SerializeCaseToJsonObject(testCase);
        // The injected defaults make these rows visible even when the case omits them; saving then
        // writes them back explicitly (empty array, "", false, null).
        foreach (var name in AlwaysShownOptionalArrayPropertyNames)
        {
            if (!json.ContainsKey(name))
                json[name] = new JsonArray();
        }

        foreach (var name in AlwaysShownOptionalStringPropertyNames)
        {
            if (!json.ContainsKey(name))
                json[name] = string.Empty;
        }

        foreach (var name in AlwaysShownOptionalBooleanPropertyNames)
        {
            if (!json.ContainsKey(name))
                json[name] = false;
        }

        foreach (var name in AlwaysShownOptionalObjectPropertyNames)
        {
            if (!json.ContainsKey(name))
                json[name] = null;
        }

        // Rows are sorted by key ignoring case, so display order does not follow the order in the
        // JSON file.
        foreach (var pair in json.OrderBy(pair => pair.Key, StringComparer.OrdinalIgnoreCase))
            Properties.Add(CreatePropertyRow(pair.Key, pair.Value));
    }

    /// <summary>
    /// Builds one editor row from a JSON property using the appropriate <see cref="TriageTestCasePropertyEditorKind"/>.
    /// </summary>
    /// <param name="name">Property name.</param>
    /// <param name="value">Current JSON value.</param>
    /// <returns>The created row.</returns>
    private TriageTestCasePropertyRowViewModel CreatePropertyRow(string name, JsonNode value)
    {
        if (AgentNamePropertyNames.Contains(name))
        {
            // Agent names are read as strings even when the property is null, which yields an
            // empty choice.
            var agentValue = value?.GetValue<string>() ?? string.Empty;
            var choices = BuildAgentChoices(agentValue);
            // Only new cases get an agent filled in from the first choice; edits keep a blank
            // value blank so saving doesn't silently change the expected routing.
            if (autoSelectAgentNames && string.IsNullOrWhiteSpace(agentValue) && choices.Count > 0)
                agentValue = choices[0];
            return new TriageTestCasePropertyRowViewModel(
                name,
                TriageTestCasePropertyEditorKind.Choice,
                agentValue,
                choiceValues: choices);
        }

        switch (value)
        {
            case JsonValue scalarValue:
                // Bool is tested first so true/false become checkbox rows rather than being taken
                // as strings.
                if (scalarValue.TryGetValue<bool>(out var boolValue))
                    return new TriageTestCasePropertyRowViewModel(name, TriageTestCasePropertyEditorKind.Boolean, boolValue: boolValue);

                // Any JSON number becomes a Number row; values that fail all four numeric reads
                // fall through to the String editor.
                if (scalarValue is { } numberValue &&
                    (numberValue.TryGetValue<decimal>(out _) ||
                     numberValue.TryGetValue<double>(out _) ||
                     numberValue.TryGetValue<long>(out _) ||
                     numberValue.TryGetValue<int>(out _)))
                {
                    return new TriageTestCasePropertyRowViewModel(name, TriageTestCasePropertyEditorKind.Number, textValue: numberValue.ToJsonString());
                }

                // Reached for JSON string values; GetValue<string> would throw on a scalar of
                // another kind, so the checks above must cover every non-string scalar.
                return new TriageTestCasePropertyRowViewModel(
                    name,
                    TriageTestCasePropertyEditorKind.String,
                    textValue: value.GetValue<string>() ?? string.Empty);

            case null:
                // A null "context" gets a JSON editor so the user can type an object; other nulls
                // get a plain text box and save back as empty strings.
                if (AlwaysShownOptionalObjectPropertyNames.Contains(name))
                    return new TriageTestCasePropertyRowViewModel(name, TriageTestCasePropertyEditorKind.Json, textValue: string.Empty);
                return new TriageTestCasePropertyRowViewModel(name, TriageTestCasePropertyEditorKind.String, textValue: string.Empty);

            default:
                return new TriageTestCasePropertyRowViewModel(
                    name,
                    TriageTestCasePropertyEditorKind.Json,
                    textValue: value.ToJsonString(TriageTestCatalog.CaseJsonOptions));
        }
    }

    /// <summary>
    /// Builds the dropdown options for an agent-name property, always including the current value when it
    /// isn’t already in the known list.
    /// </summary>
    /// <param name="currentValue">Current agent name from the case.</param>
    /// <returns>Ordered display names.</returns>
    private IReadOnlyList<string> BuildAgentChoices(string currentValue)
    {
        var choices = agentNames.ToList();
        if (!string.IsNullOrWhiteSpace(currentValue) &&
            !choices.Any(name => string.Equals(name, currentValue, StringComparison.OrdinalIgnoreCase)))
        {
            // An agent name not in the known list is put first so the dropdown can still show the
            // case's current value instead of losing it.
            choices.Insert(0, currentValue);
        }

        return choices;
    }

    /// <summary>
    /// Validates the editor rows, deserializes them back into a <see cref="TriageTestCase"/>, and writes
    /// the resulting change (edit in place, move between suites, or append) to disk.
    /// </summary>
    private void Save()
    {
        ValidationMessage = string.Empty;

        // Without a suite there is no file to write to, so the rows are not even validated.
        if (SelectedSuite == null || string.IsNullOrWhiteSpace(SelectedSuite.FullPath))
        {
            ValidationMessage = "Select a suite file.";
            return;
        }

        if (!TryBuildCase(out var testCase, out var error))
        {
            ValidationMessage = error;
            return;
        }

        var loadResult = TriageTestCatalog.Load(SelectedSuite.FullPath);
        var cases = loadResult.IsSuccess
            ? loadResult.Cases.Select(loaded => loaded.Case).ToList()
            : new List<TriageTestCase>();

        // A missing file is not an error here: the case list starts empty so the first save
        // creates the suite, but a file that exists and fails to load is reported rather than
        // overwritten.
        if (!loadResult.IsSuccess && System.IO.File.Exists(SelectedSuite.FullPath))
        {
            ValidationMessage = loadResult.Error;
            return;
        }

        // Compared case-insensitively so the same file reached by differently cased paths counts
        // as an in-place edit, not a move.
        // When the original path is not among the choices, the suite matched by file name stands for it.
        var sameSuite = string.Equals(SelectedSuite.FullPath, originalSuitePath, StringComparison.OrdinalIgnoreCase)
            || (!SuiteChoices.Any(suite => string.Equals(suite.FullPath, originalSuitePath, StringComparison.OrdinalIgnoreCase))
                && string.Equals(SelectedSuite.FileName, System.IO.Path.GetFileName(originalSuitePath), StringComparison.OrdinalIgnoreCase));
        TriageSuiteSaveResult saveResult;

        if (IsEditing && sameSuite)
        {
            // The file may have changed since the case was loaded, so the stored index is
            // rechecked against the current case count before replacing.
            if (indexInSuite < 0 || indexInSuite >= cases.Count)
            {
                ValidationMessage = "Could not find the case to replace in the suite file.";
                return;
            }

            // Replacement is by position only; if cases were reordered on disk since loading, a
            // different case at the same index is overwritten.
            cases[indexInSuite] = testCase;
        }
        else if (IsEditing && !sameSuite)
        {
            if (string.IsNullOrWhiteSpace(originalSuitePath) || !System.IO.File.Exists(originalSuitePath))
            {
                ValidationMessage = "Could not find the original suite file to move the case from.";
                return;
            }

            var originalLoad = TriageTestCatalog.Load(originalSuitePath);
            if (!originalLoad.IsSuccess)
            {
                ValidationMessage = originalLoad.Error;
                return;
            }

            if (indexInSuite < 0 || indexInSuite >= originalLoad.Cases.Count)
            {
                ValidationMessage = "Could not find the case to move in the original suite file.";
                return;
            }

            // Snapshot of the destination before appending, so it can be rewritten if removing the
            // case from the source suite fails.
            var destinationBefore = cases.ToList();
            cases.Add(testCase);

            // The destination is written before the source, so a failure at any point leaves the
            // case in at least one file, never in neither.
            var destinationSave = TriageTestCatalog.SaveSuite(SelectedSuite.FullPath, cases);
            if (!destinationSave.IsSuccess)
            {
                ValidationMessage = destinationSave.Error;
                return;
            }

            var sourceCases = originalLoad.Cases.Select(loaded => loaded.Case).ToList();
            // indexInSuite was checked against the freshly loaded source list above, so RemoveAt
            // cannot go out of range here.
            sourceCases.RemoveAt(indexInSuite);
            var sourceSave = TriageTestCatalog.SaveSuite(originalSuitePath, sourceCases);
            if (!sourceSave.IsSuccess)
            {
                // Rollback restores the destination to its pre-move contents; if that also fails,
                // both errors are shown so the user knows the case may now exist in both suites.
                var rollback = TriageTestCatalog.SaveSuite(SelectedSuite.FullPath, destinationBefore);
                ValidationMessage = rollback.IsSuccess
                    ? sourceSave.Error
                    : sourceSave.Error + " Rollback of destination suite also failed: " + rollback.Error;
                return;
            }

            Saved = true;
            // Either write may land only in the output copy; the message reports that if it
            // happened for either suite.
            SaveStatusMessage = destinationSave.OutputOnly || sourceSave.OutputOnly
                ? "Saved to output only; source tree not found."
                : "Saved.";
            closeAction?.Invoke();
            return;
        }
        else
        {
            cases.Add(testCase);
        }

        saveResult = TriageTestCatalog.SaveSuite(SelectedSuite.FullPath, cases);
        if (!saveResult.IsSuccess)
        {
            ValidationMessage = saveResult.Error;
            return;
        }

        Saved = true;
        SaveStatusMessage = saveResult.OutputOnly
            ? "Saved to output only; source tree not found."
            : "Saved.";
        closeAction?.Invoke();
    }

    /// <summary>
    /// Reassembles a <see cref="TriageTestCase"/> from the editor rows by converting each row back to a
    /// typed JSON node (bool / number / JSON object) and calling
    /// <see cref="TriageTestCatalog.TryDeserializeCase"/>.
    /// </summary>
    /// <param name="testCase">Receives the parsed case.</param>
    /// <param name="error">Receives a validation message on failure.</param>
    /// <returns>True if parsing succeeded.</returns>
    private bool TryBuildCase(out TriageTestCase testCase, out string error)
    {
        testCase = null;
        error = null;

        var content = new JsonObject();
        foreach (var rowViewModel in this.Properties)
        {
            switch (rowViewModel.EditorKind)
            {
                case TriageTestCasePropertyEditorKind.Boolean:
                    content[rowViewModel.Name] = rowViewModel.BoolValue;
                    break;

                case TriageTestCasePropertyEditorKind.Number:
                    if (!TryParseNumber(rowViewModel.TextValue, out var numberNode, out error))
                    {
                        error = rowViewModel.Name + ": " + error;
                        return false;
                    }

                    content[rowViewModel.Name] = numberNode;
                    break;

                case TriageTestCasePropertyEditorKind.Json:
                    // A blank JSON editor saves as JSON null, which is how an optional object such
                    // as "context" is cleared.
                    if (string.IsNullOrWhiteSpace(rowViewModel.TextValue))
                    {
                        content[rowViewModel.Name] = null;
                    }
                    else
                    {
                        try
                        {
                            // Parse errors are reported with the property name prefixed, e.g.
                            // "context: ...".
                            content[rowViewModel.Name] = JsonNode.Parse(rowViewModel.TextValue);
                        }
                        catch (Exception ex)
                        {
                            error = rowViewModel.Name + ": " + ex.Message;
                            return false;
                        }
                    }
                    break;

                default:
                    // String and Choice rows both land here; a null text becomes "" so the key is
                    // never dropped.
                    content[rowViewModel.Name] = rowViewModel.TextValue ?? string.Empty;
                    break;
            }
        }

        // Final shape checks are left to TryDeserializeCase; a null result means its error message
        // is passed back.
        testCase = TriageTestCatalog.TryDeserializeCase(content, out error);
        return testCase != null;
    }

    /// <summary>
    /// Parses a number row, trying an integer parse first so whole numbers are stored as JSON integers.
    /// </summary>
    /// <param name="text">Raw text.</param>
    /// <param name="numberNode">Receives the parsed number node.</param>
    /// <param name="error">Receives a validation message on failure.</param>
    /// <returns>True if the text is a valid number.</returns>
    private static bool TryParseNumber(string text, out JsonNode numberNode, out string error)
    {
        numberNode = null;
        error = null;

        if (string.IsNullOrWhiteSpace(text))
        {
            error = "Value is required.";
            return false;
        }

        // Integers are tried first so "5" is stored as 5 rather than 5.0; values beyond long's
        // range, e.g. "1e20", fall through to double.
        if (long.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var intValue))
        {
            numberNode = JsonValue.Create(intValue);
            return true;
        }

        // Invariant culture means "1.5" parses everywhere and "1,5" is rejected regardless of the
        // user's locale.
        if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var doubleValue))
        {
            numberNode = JsonValue.Create(doubleValue);
            return true;
        }

        error = "Enter a valid number.";
        return false;
    }
}
