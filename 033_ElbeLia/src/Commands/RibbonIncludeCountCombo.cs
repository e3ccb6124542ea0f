/*
 * Ribbon combo box 65 pixels wide that stretches, with a drop-down list up to 300 pixels tall.
 * Each time the list is about to open, it runs the base handling and then calls its own Update.
 */
using System.Drawing;
using ElbeLia.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands
{
    public sealed class RibbonIncludeCountCombo : RibbonComboBox
    {
        public RibbonIncludeCountCombo()
        {
            DisplaySize = new Size(65, 22);
            DropDownSize = new Size(65, 300);
            Stretch = true;
        }

        protected override void OnBeforeDropDown(System.EventArgs e)
        {
            base.OnBeforeDropDown(e);
            Update();
        }

        public void Update()
        {
        }
    }
}
