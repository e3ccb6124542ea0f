/*
 * Display-mode combo box that mirrors the view model's Enabled flag and wraps each selection
 * change in a WaitCursor scope.
 */
using System;
using System.ComponentModel;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class DisplayModeComboBox : ComboBox<DisplayMode>
    {
        private IContainer components;

        public DisplayModeComboBox(IDisplayModeComboBox displayModeComboBox, IComboBoxColors comboBoxColors, ITabFocusManager tabFocusManager) : base(displayModeComboBox, comboBoxColors, tabFocusManager)
        {
            InitializeComponent();

            // Enabled and Visible are copied once here; only Enabled is tracked afterwards,
            // through EnabledChanged, and marshalled onto the UI thread with Invoke when raised
            // from another thread.
            Enabled = displayModeComboBox.Enabled;
            Visible = displayModeComboBox.Visible;
            displayModeComboBox.EnabledChanged += (e, _) =>
            {
                if (InvokeRequired)
                {
                    this.Invoke(new Action(() => Enabled = displayModeComboBox.Enabled));
                    return;
                }

                Enabled = displayModeComboBox.Enabled;
            };
        }

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            // The base handler writes the selection to the model; the using block disposes the
            // WaitCursor when it returns or throws.
            using (new WaitCursor())
            {
                base.OnSelectedValueChanged(e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
