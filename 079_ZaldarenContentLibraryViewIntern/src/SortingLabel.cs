/*
 * A label that shows the sorting selection's caption and follows the selection's visible and
 * enabled state through its change events.
 */
#region

using System;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

#endregion

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class SortingLabel : MetroLabel
{
    public SortingLabel(ISortingSelection sortingSelection)
    {
        InitializeComponent();

        // The caption is read only once here, so later changes to Label are not shown.
        Text = sortingSelection.Label;

        EventHandler sortingSelectionVisibleChanged = null;
        // A self-referencing delegate: when raised off the UI thread it calls Invoke on itself and
        // returns, so Visible is only set on the control's thread.
        sortingSelectionVisibleChanged = delegate
        {
            if (InvokeRequired)
            {
                Invoke(sortingSelectionVisibleChanged);
                return;
            }
            Visible = sortingSelection.Visible;
        };

        sortingSelection.VisibleChanged += sortingSelectionVisibleChanged;

        EventHandler enabledChanged = null;
        // Same pattern as above, for Enabled.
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
