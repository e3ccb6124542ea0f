using Window = System.Windows.Window;
using Zaldaren.Dialogs;
using ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;
using Zaldaren.Wpf;
using System.Collections.Generic;
using System.Windows;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

/// <summary>
/// Modal window for editing or adding triage test cases; backs <c>TriageTestCaseEditorWindow.xaml</c>.
/// </summary>
[DialogAnalyticsIgnore]
partial class TriageTestCaseEditorWindow : Window
{
    /// <summary>
    /// Private constructor; use <see cref="ShowForEdit"/> or <see cref="ShowForAdd"/> to open the window.
    /// </summary>
    /// <param name="viewModel">View model describing the case being edited or added.</param>
    private TriageTestCaseEditorWindow(TriageTestCaseEditorViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }

    /// <summary>
    /// Shows a modal editor for an existing case.
    /// </summary>
    /// <param name="owner">Owner window for parenting the modal.</param>
    /// <param name="loadedCase">Suite + case to edit.</param>
    /// <param name="suites">Available suite files for the suite selector.</param>
    /// <param name="agentNames">Agent name choices for agent-name properties.</param>
    /// <returns>The view model, so the caller can inspect <see cref="TriageTestCaseEditorViewModel.Saved"/>.</returns>
    internal static TriageTestCaseEditorViewModel ShowForEdit(
        Window owner,
        LoadedTriageTestCase loadedCase,
        IReadOnlyList<TriageTestSuiteInfo> suites,
        IReadOnlyList<string> agentNames)
    {
        // Declared before the view model so the close lambda can capture it; the window is
        // assigned right after, before any command can run.
        TriageTestCaseEditorWindow window = null;
        var viewModel = TriageTestCaseEditorViewModel.CreateForEdit(loadedCase, suites, agentNames, () => window?.Close());
        window = new TriageTestCaseEditorWindow(viewModel);
        // With no owner the modal opens unparented.
        if (owner != null)
            window.Owner = owner;
        // Blocks until the window closes, so the returned view model already holds the final Saved
        // state.
        window.ShowDialog();
        return viewModel;
    }

    /// <summary>
    /// Shows a modal editor for a new case, seeded with a template or a copied/modified case.
    /// </summary>
    /// <param name="owner">Owner window for parenting the modal.</param>
    /// <param name="seededCase">Case to start from. When null, a starter template is used.</param>
    /// <param name="suites">Available suite files for the suite selector.</param>
    /// <param name="agentNames">Agent name choices for agent-name properties.</param>
    /// <returns>The view model, so the caller can inspect <see cref="TriageTestCaseEditorViewModel.Saved"/>.</returns>
    internal static TriageTestCaseEditorViewModel ShowForAdd(
        Window owner,
        TriageTestCase seededCase,
        IReadOnlyList<TriageTestSuiteInfo> suites,
        IReadOnlyList<string> agentNames)
    {
        // Same capture-before-assign pattern as ShowForEdit, letting the view model close its own
        // window.
        TriageTestCaseEditorWindow window = null;
        var viewModel = TriageTestCaseEditorViewModel.CreateForAdd(seededCase, suites, agentNames, () => window?.Close());
        window = new TriageTestCaseEditorWindow(viewModel);
        if (owner != null)
            window.Owner = owner;
        window.ShowDialog();
        return viewModel;
    }
}
