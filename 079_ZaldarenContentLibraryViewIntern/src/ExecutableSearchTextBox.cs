/*
 * A search text box that calls an IExecuter's Execute when Enter is released. Enter's key-down is
 * marked handled and its key press is suppressed, so the base box never receives Enter as typed
 * input.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;
using SearchTextBox = Zaldaren.Windows.Forms.Metro.SearchTextBox;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class ExecutableSearchTextBox : SearchTextBox
{
    private readonly IExecuter executer;
    private IContainer? components;

    public ExecutableSearchTextBox(ISearchTextBox searchTextBox, IExecuter executer, ITabFocusManager tabFocusManager) : base(searchTextBox, tabFocusManager)
    {
        this.executer = executer;
        InitializeComponent();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Suppressing the key press stops the Enter character from reaching the text and the
        // KeyPress event; execution waits for key-up.
        if (e.KeyCode == Keys.Enter)
        {
            e.Handled = true;
            e.SuppressKeyPress = true;
        }
        base.OnKeyDown(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            // Runs on every Enter release while the box has focus, even if the text is empty.
            executer.Execute();
            e.Handled = true;
        }
        base.OnKeyUp(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
    }
}
