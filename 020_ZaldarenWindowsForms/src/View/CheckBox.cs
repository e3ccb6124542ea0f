/*
 * Binds a Metro check box to a view-model check box in both directions. Initialize copies the view
 * model's enabled, checked, visible and text values and subscribes to its change events. Each of
 * those events is marshalled onto the control's thread before it is applied, while user toggles
 * are written back to the view model. Dispose removes the subscriptions.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Windows.Forms.View;

public class CheckBox : MetroCheckBox
{
    private ICheckBox checkBox;
    private IContainer components;

    public CheckBox()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Initialize may run only once, and a second call throws. A null argument fails at the first
    /// subscription.
    /// </summary>
    public virtual void Initialize(ICheckBox initialCheckBox)
    {
        if (this.checkBox != null)
        {
            throw new InvalidOperationException();
        }

        this.checkBox = initialCheckBox;

        this.checkBox.EnabledChanged += this.OnViewModelEnabledChanged;
        this.checkBox.CheckedChanged += this.OnViewModelCheckedChanged;
        this.checkBox.VisibleChanged += this.OnViewModelVisibleChanged;

        // The handlers are subscribed before the state is copied, so a change raised in between is
        // still applied.
        this.Enabled = this.checkBox.Enabled;
        this.Checked = this.checkBox.Checked;
        this.Visible = this.checkBox.Visible;
        this.Text = this.checkBox.Text;
    }

    private void OnViewModelEnabledChanged(object sender, EventArgs e) => this.SetEnabled();

    private void OnViewModelCheckedChanged(object sender, EventArgs e) => this.SetChecked();

    private void OnViewModelVisibleChanged(object sender, EventArgs e) => this.SetVisible();

    private void SetEnabled()
    {
        // Invoke blocks the raising thread until the UI thread reruns this method, where
        // InvokeRequired is false.
        if (this.InvokeRequired)
        {
            this.Invoke((MethodInvoker)this.SetEnabled);

            return;
        }

        this.Enabled = this.checkBox.Enabled;
    }

    private void SetChecked()
    {
        if (this.InvokeRequired)
        {
            this.Invoke((MethodInvoker)this.SetChecked);

            return;
        }

        this.Checked = this.checkBox.Checked;
    }

    private void SetVisible()
    {
        if (this.InvokeRequired)
        {
            this.Invoke((MethodInvoker)this.SetVisible);

            return;
        }

        this.Visible = this.checkBox.Visible;
    }

    protected override void OnCheckedChanged(EventArgs e)
    {
        base.OnCheckedChanged(e);

        // Writes the control's value to the view model. checkBox must already be set by
        // Initialize, or this throws.
        this.checkBox.Checked = this.Checked;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        // Unhooks the handlers so the view model no longer holds a reference to this control.
        if (disposing && (this.checkBox != null))
        {
            this.checkBox.EnabledChanged -= this.OnViewModelEnabledChanged;
            this.checkBox.CheckedChanged -= this.OnViewModelCheckedChanged;
            this.checkBox.VisibleChanged -= this.OnViewModelVisibleChanged;
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }
}
