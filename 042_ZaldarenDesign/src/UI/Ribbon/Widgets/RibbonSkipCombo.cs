/*
 * A two-entry ribbon combo box offering the skip settings true and false, with a drop-down sized
 * from its entries.
 */
using System;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// RibbonSkipCombo class.
    /// </summary>
    /// <seealso cref="Zaldaren.Windows.Forms.Ribbon.RibbonComboBox" />
    public sealed class RibbonSkipCombo : RibbonComboBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonSkipCombo"/> class.
        /// </summary>
        public RibbonSkipCombo()
        {
            DisplaySize = new System.Drawing.Size(100, 18);
            ShowScrollBar = false;
            bool[] items = new bool[] { true, false };

            foreach (var value in items)
            {
                this.Items.Add(new RibbonSkipComboItem(value));
                // Each entry adds 26 to a start of 2, so two entries give a drop-down 54 high and
                // 100 wide. Field initializers run before the constructor body, so the fields
                // declared at the bottom already hold 2 and 100 here.
                dropDownHeight += 26;
            }

            DropDownSize = new System.Drawing.Size(dropDownWidth, dropDownHeight);
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        public void Update()
        {
            // Reapplies the same size the constructor computed.
            DropDownSize = new System.Drawing.Size(dropDownWidth, dropDownHeight);
            SetCheckedItem();
        }

        private void SetCheckedItem()
        {
        }

        protected override void OnSelectedItemChanged(EventArgs e)
        {
            base.OnSelectedItemChanged(e);
        }

        private int dropDownHeight = 2;
        private int dropDownWidth = 100;
    }
}
