/*
 * Binds a Metro radio button to an IRadioButton view model. Initialize may run only once. It
 * subscribes to the enabled, checked and visible events and copies those values plus Text; no
 * handler follows Text afterwards. Each Set method marshals itself to the UI thread when needed,
 * and OnCheckedChanged writes the control's state back to the view model, so changes flow both
 * ways. Dispose detaches the three handlers.
 */
using Zaldaren.Windows.Forms.ViewModel;
using System;

namespace Zaldaren.Windows.Forms.View
{
    public class RadioButton : Zaldaren.Windows.Forms.Metro.MetroRadioButton
    {
        private IRadioButton? radioButton;
        private System.ComponentModel.IContainer components;

        public RadioButton()
        {
            this.InitializeComponent();
        }

        public virtual void Initialize(IRadioButton initialRadioButton)
        {
            // A second call throws InvalidOperationException instead of subscribing a second set
            // of handlers.
            if (this.radioButton != null)
            {
                throw new InvalidOperationException();
            }

            this.radioButton = initialRadioButton;
            this.radioButton.EnabledChanged += this.OnViewModelEnabledChanged;
            this.radioButton.CheckedChanged += this.OnViewModelCheckedChanged;
            this.radioButton.VisibleChanged += this.OnViewModelVisibleChanged;
            this.Enabled = this.radioButton.Enabled;
            // radioButton is already set, so this assignment triggers OnCheckedChanged, which
            // writes the same value back; a view model setter that ignores equal values ends the
            // echo.
            this.Checked = this.radioButton.Checked;
            this.Visible = this.radioButton.Visible;
            this.Text = this.radioButton.Text;
        }

        private void OnViewModelEnabledChanged(object? sender, EventArgs e) => this.SetEnabled();

        private void OnViewModelCheckedChanged(object? sender, EventArgs e) => this.SetChecked();

        private void OnViewModelVisibleChanged(object? sender, EventArgs e) => this.SetVisible();

        private void SetEnabled()
        {
            // Invoke re-runs this method on the UI thread; the return skips the body on the
            // calling thread. SetChecked and SetVisible follow the same pattern.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(this.SetEnabled));
                return;
            }

            this.Enabled = this.radioButton!.Enabled;
        }

        private void SetChecked()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(this.SetChecked));
                return;
            }

            this.Checked = this.radioButton!.Checked;
        }

        private void SetVisible()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(this.SetVisible));
                return;
            }

            this.Visible = this.radioButton!.Visible;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            // Checked can change before Initialize attaches a view model; in that case the state
            // stays local to the control.
            if (this.radioButton == null)
            {
                return;
            }

            // Round trip: the view model's Checked turns true, SetChecked sets the control, this
            // line writes true back, and the view model's setter sees no change and raises
            // nothing.
            this.radioButton.Checked = this.Checked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Unsubscribing keeps the view model from reaching a disposed control.
            if (disposing && (this.radioButton != null))
            {
                this.radioButton.EnabledChanged -= this.OnViewModelEnabledChanged;
                this.radioButton.CheckedChanged -= this.OnViewModelCheckedChanged;
                this.radioButton.VisibleChanged -= this.OnViewModelVisibleChanged;
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
