/*
 * Binds a Metro combo box to a view-model combo box. Initialize attaches the view model through
 * the InitialComboBox property, copies its enabled state and text, and loads its items. View-model
 * events for enabled, items and text are marshalled to the control's thread. Enabled and text are
 * applied only when they differ, while items are always rebuilt. Selection and text edits made in
 * the control go back to the view model, and Dispose detaches by setting the property to null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Windows.Forms.View;

public sealed class ComboBox : MetroComboBox
{
    private IComboBox initialComboBox;
    private IContainer components;

    private IComboBox InitialComboBox
    {
        get => this.initialComboBox;

        // Assigning the same instance does nothing. Otherwise the handlers move from the old
        // instance to the new one, and null only detaches.
        set
        {
            if (this.initialComboBox != value)
            {
                if (this.initialComboBox != null)
                {
                    this.initialComboBox.EnabledChanged -= this.InitialComboBoxOnEnabledChanged;
                    this.initialComboBox.ItemsUpdated -= this.InitialComboBoxOnItemsUpdated;
                    this.initialComboBox.TextChanged -= this.InitialComboBoxOnTextChanged;
                }

                this.initialComboBox = value;

                if (this.initialComboBox != null)
                {
                    this.initialComboBox.EnabledChanged += this.InitialComboBoxOnEnabledChanged;
                    this.initialComboBox.ItemsUpdated += this.InitialComboBoxOnItemsUpdated;
                    this.initialComboBox.TextChanged += this.InitialComboBoxOnTextChanged;
                }
            }
        }
    }

    public ComboBox()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Initialize can be called again to switch view models. comboBox must not be null, because its
    /// properties are read directly.
    /// </summary>
    public void Initialize(IComboBox comboBox)
    {
        this.InitialComboBox = comboBox;

        this.Enabled = comboBox.Enabled;
        this.Text = comboBox.Text;

        this.UpdateItems();
    }

    private void InitialComboBoxOnEnabledChanged(object sender, EventArgs e)
    {
        this.UpdateEnabled();
    }

    private void InitialComboBoxOnItemsUpdated(object sender, EventArgs e)
    {
        this.UpdateItems();
    }

    private void InitialComboBoxOnTextChanged(object sender, EventArgs e)
    {
        this.UpdateText();
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        base.OnSelectedIndexChanged(e);

        // A selected object that is not an IMetroComboBoxItem is passed on as null.
        this.InitialComboBox.SelectedItem = this.SelectedItem as IMetroComboBoxItem;
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);

        // This runs for every text change, including those made by UpdateText, so InitialComboBox
        // must be set before any text changes.
        this.InitialComboBox.Text = this.Text;
    }

    private void UpdateEnabled()
    {
        if (this.InvokeRequired)
        {
            this.Invoke((MethodInvoker)this.UpdateEnabled);

            return;
        }

        if (this.Enabled == this.InitialComboBox.Enabled)
        {
            return;
        }

        this.Enabled = this.InitialComboBox.Enabled;
    }

    private void UpdateItems()
    {
        if (this.InvokeRequired)
        {
            this.Invoke((MethodInvoker)this.UpdateItems);

            return;
        }

        // Rebuilds the list from scratch, then reselects the view model's item; with no items the
        // list ends up empty.
        this.ClearItems();

        foreach (IMetroComboBoxItem item in this.InitialComboBox.Items)
        {
            this.AddItem(item);
        }

        this.SelectedItem = this.InitialComboBox.SelectedItem;
    }

    private void UpdateText()
    {
        if (this.InvokeRequired)
        {
            this.Invoke((MethodInvoker)this.UpdateText);

            return;
        }

        // Ordinal compare. An equal value returns early, so text that echoes back from
        // OnTextChanged is not set again.
        if (string.Equals(this.Text, this.InitialComboBox.Text, StringComparison.Ordinal))
        {
            return;
        }

        this.Text = this.InitialComboBox.Text;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.InitialComboBox = null;

            this.components?.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }
}
