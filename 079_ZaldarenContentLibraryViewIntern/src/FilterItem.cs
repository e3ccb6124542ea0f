/*
 * Builds one filter group: a header label with the group's display name over a column of
 * checkboxes, one per filter value, in list order.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;
using MetroLabel = Zaldaren.Windows.Forms.Metro.MetroLabel;
using UserControl = System.Windows.Forms.UserControl;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class FilterItem : UserControl
{
    private IContainer? components;

    public FilterItem(IFilterItem filterItem, ITabFocusManager tabFocusManager)
    {
        InitializeComponent();
        var list = filterItem.Items.ToList();
        var i = list.Count;
        // With Dock Top, the control added last is docked first and appears highest. Adding in
        // reverse therefore shows the values top-down in list order, and the header, added last,
        // goes above them all. TabIndex counts down from Count minus 1, so three values c, b, a
        // get 2, 1, 0.
        foreach (var filterValueItem in list.AsEnumerable().Reverse())
        {
            Controls.Add(new TextFilterValueCheckbox(filterValueItem, tabFocusManager) { Height = 27, Dock = DockStyle.Top, AutoSize = false, TabIndex = --i });
        }
        var label = new MetroLabel { Text = filterItem.DisplayName, LabelType = MetroLabelType.Header, Dock = DockStyle.Top };
        Controls.Add(label);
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
        AutoScaleMode = AutoScaleMode.None;
        AutoSize = true;
    }
}
