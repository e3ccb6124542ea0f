/*
 * A combo box for choosing a sorting that follows the sorting selection model's visible and
 * enabled state through the model's change events.
 */
#region

using System;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

#endregion

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class SortingComboBox : ComboBox<Sorting>
{
    public SortingComboBox(ISortingSelection sortingSelection, IComboBoxColors comboBoxColors, ITabFocusManager tabFocusManager)
        : base(sortingSelection, comboBoxColors, tabFocusManager)
    {
        InitializeComponent();

        // Set to null first so the delegate body can refer to itself when it calls Invoke.
        EventHandler sortingSelectionVisibleChanged = null;
        sortingSelectionVisibleChanged = delegate
        {
            // The event may be raised off the UI thread. The handler then runs itself again on the
            // control's thread and returns, so Visible is only set there.
            if (InvokeRequired)
            {
                Invoke(sortingSelectionVisibleChanged);
                return;
            }
            Visible = sortingSelection.Visible;
        };

        sortingSelection.VisibleChanged += sortingSelectionVisibleChanged;

        EventHandler enabledChanged = null;
        // Same marshalling pattern as the visibility handler, applied to Enabled.
        enabledChanged = delegate
        {
            if (InvokeRequired)
            {
                Invoke(enabledChanged);
                return;
            }
            Enabled = sortingSelection.Enabled;
        };

        sortingSelection.EnabledChanged += enabledChanged;
    }

    #region Dispose

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
    #endregion Dispose

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
    }
    private System.ComponentModel.IContainer components;
    #endregion Windows Form Designer generated code
}
