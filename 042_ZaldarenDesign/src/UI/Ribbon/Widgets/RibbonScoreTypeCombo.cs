using System;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// RibbonScoreTypeCombo class.
    /// </summary>
    /// <seealso cref="Zaldaren.Windows.Forms.Ribbon.RibbonComboBox" />
    public sealed class RibbonScoreTypeCombo : RibbonComboBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonScoreTypeCombo"/> class.
        /// </summary>
        public RibbonScoreTypeCombo()
        {
            DisplaySize = new System.Drawing.Size(70, 22);
            // The drop-down is sized for its two entries, so no scroll bar is shown.
            DropDownSize = new System.Drawing.Size(70, 26);
            ShowScrollBar = false;
            Items.Add(new RibbonScoreTypeComboItem(Shapes.ScoreType.Decision));
            Items.Add(new RibbonScoreTypeComboItem(Shapes.ScoreType.Answer));
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        public void Update()
        {
        }

        private void SetCheckedItem()
        {
        }

        protected override void OnSelectedItemChanged(EventArgs e)
        {
            base.OnSelectedItemChanged(e);
        }
    }
}
