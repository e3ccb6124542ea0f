/*
 * Generic Metro combo box kept in two-way sync with a view-model IComboBox. User changes write the
 * selection to the model, and the model's Updated event writes it back, marshalled onto the UI
 * thread when raised elsewhere. The value list reaches the base lazily through a lambda over the
 * model's Values.
 */
using System;
using System.ComponentModel;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal class ComboBox<TEnum> : Zaldaren.Windows.Forms.Metro.ComboBox<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        private readonly IComboBox<TEnum> comboBox;
        private IContainer components;

        public ComboBox(IComboBox<TEnum> comboBox, IComboBoxColors comboBoxColors, ITabFocusManager tabFocusManager)
            : base(comboBoxColors, tabFocusManager, () => comboBox.Values)
        {
            this.comboBox = comboBox;

            InitializeComponent();

            // The initial selection is applied before subscribing, and Dispose removes the handler
            // so the model stops calling into a disposed control.
            this.SelectedEnum = comboBox.Selected;
            comboBox.Updated += this.ComboBoxOnUpdated;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                comboBox.Updated -= this.ComboBoxOnUpdated;
            }
            base.Dispose(disposing);
        }

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            base.OnSelectedValueChanged(e);

            // comboBox is still null if the base constructor raises a selection change before the
            // field is assigned.
            if (comboBox != null)
            {
                comboBox.Selected = (TEnum)SelectedEnum;
            }
        }

        private void ComboBoxOnUpdated(object sender, EventArgs eventArgs)
        {
            if (InvokeRequired)
            {
                this.Invoke(((Action)(() => SelectedEnum = comboBox.Selected)));
                return;
            }

            SelectedEnum = comboBox.Selected;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
