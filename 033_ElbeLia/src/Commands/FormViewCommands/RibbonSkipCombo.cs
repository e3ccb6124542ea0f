/*
 * Provides a ribbon combo with two entries that shows and sets whether the user may skip the
 * current interaction. Unlike the shuffle and score-type combos, it has no updating flag and does
 * not commit the form view. Every selection change writes UserMaySkip to the shape, then refreshes
 * the form view and the check marks.
 */
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Forms.FormView;
using ElbeLia.Shapes;


using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;

namespace ElbeLia.Commands.FormViewCommands
{
    internal sealed class RibbonSkipCombo : RibbonComboBox
    {

        public RibbonSkipCombo()
        {
            // 2 plus 26 for each of the two entries, giving 54.
            int height = 2;
            this.DisplaySize = new Size(100, 18);
            this.ShowScrollBar = false;

            //add items.
            foreach (bool item in new bool[] { true, false })
            {
                this.Items.Add(new RibbonSkipComboItem(item));
                height += 26;
            }

            //shrink the overall widget to fit the number of options available.
            this.DropDownSize = new Size(this.CalculatedDropDownWidth, height);
        }

        public void Update()
        {
            this.SetCheckedItem();
        }

        private void SetCheckedItem()
        {
            IInteractionBaseShape shape = RibbonTabQuestionCommand.GetInteraction();
            if (shape == null) return;
            foreach (RibbonSkipComboItem item in this.Items)
            {
                item.Checked = item.Skip == shape.UserMaySkip;
                if (item.Checked)
                    this.SelectedItem = item;
            }
        }

        protected override void OnSelectedItemChanged(System.EventArgs e)
        {
            base.OnSelectedItemChanged(e);
            IInteractionBaseShape shape = RibbonTabQuestionCommand.GetInteraction();
            // Without an interaction shape, nothing is written, refreshed or checked.
            if (shape == null) return;
            var drop = this.SelectedItem as RibbonSkipComboItem;

            if (drop != null)
            {
                shape.UserMaySkip = drop.Skip;
            }

            FormView.Instance.UpdateControls(false);
            this.SetCheckedItem();
        }
    }

    /// <summary>
    /// False shows the localized "user must answer" text and true shows "user may skip"; the
    /// 96-pixel minimum width fits the wider combo.
    /// </summary>
    internal sealed class RibbonSkipComboItem : GalleryButton
    {
        public bool Skip { get; set; }
        public override string Text
        {
            get
            {
                return this.Skip == false ? ElbeLia.Properties.Resources.UserMustAnswer : ElbeLia.Properties.Resources.UserMaySkip;
            }
            set
            {
                base.Text = value;
            }
        }

        public RibbonSkipComboItem(bool skip)
        {
            this.MinimumSize = new Size(96, 22);
            this.Padding = new WidgetEdges(2, 2, 2, 2);
            this.Skip = skip;
        }
    }
}
