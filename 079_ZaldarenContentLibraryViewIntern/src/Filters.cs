/*
 * Fills a bordered panel with a scrolling area holding one padded section per filter group,
 * skipping groups that have no values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class Filters : BorderedPanel
{
    private IContainer components;

    public Filters(IEnumerable<IFilterItem> filterItems, ITabFocusManager tabFocusManager)
    {
        InitializeComponent();
        var list = filterItems.ToList();
        var intervalCounter = list.Count;
        var panel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
        Controls.Add(panel);
        // Reversed for the same reason as in FilterItem: Dock Top stacks the last-added section on
        // top, so sections appear in list order. The counter starts at the full count, including
        // skipped groups. For a, b (empty), c, section c gets 2 and a gets 1, so there are gaps,
        // but tab order still follows the list.
        foreach (var filterItem in list.AsEnumerable().Reverse().Where(item => item.Items.Any()))
        {
            // Indents each section 13 pixels from the left and 20 from the top.
            var filterPanel = new Panel { Padding = new Padding(13, 20, 0, 0), Dock = DockStyle.Top, AutoSize = true, TabIndex = --intervalCounter };
            filterPanel.Controls.Add(new FilterItem(filterItem, tabFocusManager) { Dock = DockStyle.Fill });
            panel.Controls.Add(filterPanel);
        }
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
        SuspendLayout();
        Name = nameof(Filters);
        ResumeLayout(false);
    }
}
