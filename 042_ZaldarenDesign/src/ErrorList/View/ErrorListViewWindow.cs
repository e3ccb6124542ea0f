namespace Zaldaren.Design.ErrorList.View;

using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interop;
using Zaldaren.Design.ErrorList.ViewModel;
using Newtonsoft.Json;

/// <summary>
/// The error list's window: the issues of an <see cref="ErrorListViewModel"/> listed in a modeless
/// window over the main form; a double click shows the selected issue (in its language).
/// </summary>
public sealed class ErrorListViewWindow : Zaldaren.Wpf.View.DialogWindow
{
    private readonly ErrorListViewModel viewModel;

    public ErrorListViewWindow()
    {
        viewModel = new ErrorListViewModel(Dispatcher);
        // The filters are kept in the workspace between sessions; null when nothing was saved.
        var state = JsonConvert.DeserializeObject<ErrorListViewModelState>(Workspace.ErrorListState);
        if (state != null)
        {
            viewModel.LoadState(state);
        }

        DataContext = viewModel;
        Width = 640;
        Height = 420;

        var issues = new ListBox { DisplayMemberPath = nameof(IssueViewModel.Description) };
        issues.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ErrorListViewModel.Issues)));
        issues.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(ErrorListViewModel.SelectedIssue)) { Mode = BindingMode.TwoWay });
        issues.MouseDoubleClick += (_, _) => viewModel.ShowIssueCommand.Execute(null);
        Content = issues;

        // Closing first asks about chosen but unapplied actions; Cancel keeps the window open.
        Closing += (_, e) => e.Cancel = !viewModel.CanClose();
        Closed += (_, _) =>
        {
            Workspace.ErrorListState = JsonConvert.SerializeObject(viewModel.SaveState());
            viewModel.Dispose();
        };
    }

    /// <summary>
    /// Shows the window over the given owner (or brings it forward) and loads the issues;
    /// <paramref name="defaultToProjectWide"/> selects the whole project's scope (the first of the
    /// view model's scopes).
    /// </summary>
    public void Show(IntPtr owner, bool defaultToProjectWide)
    {
        if (defaultToProjectWide)
        {
            viewModel.ScopeIndex = 0;
        }

        if (IsVisible)
        {
            Activate();
            return;
        }

        new WindowInteropHelper(this).Owner = owner;
        Show();
        viewModel.LoadIssues();
    }
}
