/*
 * A combo box whose items come from an enum type. The constructor fills it either from a
 * caller-supplied list of value and text pairs or, when none is given, from every value the enum
 * declares, and then selects the first item. Gaining or losing focus repaints the parent, and the
 * components container is released on disposal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro
{
    public class ComboBox<TEnum> : MetroComboBox

        where TEnum : struct, IConvertible, IComparable, IFormattable

    {
        private readonly ITabFocusManager tabFocusManager;
        private IContainer components;

        public ComboBox(IComboBoxColors comboBoxColors, ITabFocusManager tabFocusManager, Func<IEnumerable<Tuple<TEnum, string>>> valuesFunc)
            : base(comboBoxColors)
        {
            this.InitializeComponent();

            // Clearing UserMouse leaves mouse processing to the operating system instead of the
            // control's own code.
            this.SetStyle(ControlStyles.UserMouse, false);

            this.tabFocusManager = tabFocusManager;

            if (valuesFunc != null)
            {
                foreach (var value in valuesFunc())
                {
                    this.AddItem(new EnumItem(value.Item1, value.Item2, isEnabled:true));
                }
            }
            else
            {
                foreach (var enumValue in Enum.GetValues(typeof(TEnum)))
                {
                    // Without a list, each item gets null text; for example, an enum with values
                    // Low and High yields two items with no description.
                    this.AddItem(new EnumItem(enumValue, null, isEnabled:true));
                }
            }

            // This needs at least one item, so an empty list or an enum with no values leaves
            // nothing at index 0.
            this.SelectedEnum = (TEnum)((EnumItem)this.Items[0]).Value;

        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.Parent.Invalidate(); // This will trigger the parent to repaint
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.Parent.Invalidate(); // This will trigger the parent to repaint
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
