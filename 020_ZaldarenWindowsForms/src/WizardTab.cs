using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Holds wizard pages and shows one at a time. SetPages must be called before Count, CanNext,
/// CanBack or enumeration, since they all assume pages are set.
/// </summary>
public abstract class WizardTab : BaseTab, IEnumerable
{
    private IContainer? components;

    private UserControl[]? controls;

    private int pageIndex;

    protected WizardTab()
    {
        InitializeComponent();

        pageIndex = 0;

        controls = null;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Replace the pages in this object.
    /// </summary>
    /// <param name="controls"> The new pages.</param>
    public void SetPages(UserControl[]? controls)
    {
        // Null gives an empty page list and selects nothing.
        if (controls == null || controls.Length == 0)
        {
            this.controls = new UserControl[0];
            return;
        }

        this.controls = controls;
        foreach (UserControl tab in controls)
        {
            var child = tab;
            child.Dock = DockStyle.Fill;
            child.BackColor = Color.Transparent;
        }

        // The current index survives a page replacement, so the new array needs at least PageIndex
        // + 1 entries.
        SelectPage(pageIndex);
    }

    /// <summary>
    /// The number of pages in this object.
    /// </summary>
    public int Count => controls!.Length;

    /// <summary>
    /// The page index of the currently displayed page.
    /// </summary>
    public int PageIndex => pageIndex;

    /// <summary>
    /// Status flag indicating the first wizard tab.
    /// </summary>
    public bool FirstTab => !CanBack;

    /// <summary>
    /// Status flag indicating if moving forward is possible.
    /// </summary>
    public bool CanNext => controls!.Length > 0 && pageIndex + 1 < controls.Length;

    /// <summary>
    /// Status flag indicating if moving backward is possible.
    /// </summary>
    public bool CanBack => controls!.Length > 0 && pageIndex > 0;

    /// <summary>
    /// Move the tab view forward.
    /// </summary>
    public void Next()
    {
        if (CanNext)
        {
            pageIndex++;
            SelectPage(pageIndex);
        }
    }

    /// <summary>
    /// Move the tab view backward.
    /// </summary>
    public void Back()
    {
        if (CanBack)
        {
            pageIndex--;
            SelectPage(pageIndex);
        }
    }

    private void SelectPage(int index)
    {
        // Hiding all pages and then showing one leaves only the selected page visible.
        foreach (UserControl tab in controls!)
        {
            tab.Visible = false;
        }

        controls[index].Visible = true;
    }

    private void InitializeComponent()
    {
        components = new Container();
    }

    /// <summary>
    /// Enumerates the page array held at the time of the call.
    /// </summary>
    public IEnumerator GetEnumerator() => new WizardTabEnumerator(controls!);
}

/// <summary>
/// Starts before the first page, and Current is valid only after MoveNext has returned true. Reset
/// returns to that starting point.
/// </summary>
public sealed class WizardTabEnumerator(UserControl[] controls) : IEnumerator
{
    private readonly UserControl[] controls = controls;

    private int position = -1;

    public int Count => controls.Length;

    public void Reset()
    {
        position = -1;
    }

    public object Current => controls[position];

    public bool MoveNext()
    {
        position++;
        return position < controls.Length;
    }
}
