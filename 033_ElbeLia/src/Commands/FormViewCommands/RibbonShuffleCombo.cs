/*
 * Provides a ribbon combo with two entries that shows and sets whether the current interaction
 * shuffles its answers. Update reapplies the fixed drop-down size and checks the entry that
 * matches the shape. A selection made outside Update commits the form view when it is active and
 * writes Shuffle back to the shape.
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
    internal sealed class RibbonShuffleCombo : RibbonComboBox
    {
        private bool updating;
        /// <summary>
        /// Readonly but still grows in the constructor: 2 + 26 for each of the two entries, giving
        /// 54.
        /// </summary>
        private readonly int dropDownHeight = 2;

        public RibbonShuffleCombo()
        {
            this.DisplaySize = new Size(70, 22);
            this.ShowScrollBar = false;

            //add items.
            foreach (bool item in new bool[] { true, false })
            {
                this.Items.Add(new RibbonShuffleComboItem(item));
                this.dropDownHeight += 26;
            }

            //shrink the overall widget to fit the number of options available.
            this.DropDownSize = new Size(this.CalculatedDropDownWidth, dropDownHeight);
        }

        public void Update()
        {
            // Suppresses the write-back while SetCheckedItem selects the shape's current value.
            this.updating = true;
            try
            {
                this.DropDownSize = new Size(this.CalculatedDropDownWidth, this.dropDownHeight);
                this.SetCheckedItem();
            }
            finally
            {
                this.updating = false;
            }
        }

        private void SetCheckedItem()
        {
            IInteractionBaseShape shape = RibbonTabQuestionCommand.GetInteraction();
            // With no interaction shape, nothing is checked or selected.
            if (shape == null) return;
            foreach (RibbonShuffleComboItem item in this.Items)
            {
                item.Checked = item.Shuffle == shape.Shuffle;
                if (item.Checked)
                    this.SelectedItem = item;
            }
        }

        protected override void OnSelectedItemChanged(System.EventArgs e)
        {
            base.OnSelectedItemChanged(e);
            IInteractionBaseShape shape = RibbonTabQuestionCommand.GetInteraction();
            // Returning here also skips the form view refresh and the check mark update below.
            if (shape == null) return;
            if (!this.updating)
            {
                // The form view's controls are committed before the shape's Shuffle is changed.
                if (MainFormBase.CurrentView == Zaldaren.Design.CurrentView.QuestionForm)
                {
                    FormView.Instance.CommitControls();
                }
                var drop = this.SelectedItem as RibbonShuffleComboItem;

                if (drop != null)
                {
                    shape.Shuffle = drop.Shuffle;
                }
            }

            // Runs even during Update, though then only the refresh and check marks happen.
            FormView.Instance.UpdateControls(false);
            this.SetCheckedItem();
        }
    }

    /// <summary>
    /// True shows the localized Answers text and false shows None.
    /// </summary>
    internal sealed class RibbonShuffleComboItem : GalleryButton
    {
        public bool Shuffle { get; set; }
        public override string Text
        {
            get
            {
                return this.Shuffle == false ? ElbeLia.Properties.Resources.None : ElbeLia.Properties.Resources.Answers;
            }
            set
            {
                base.Text = value;
            }
        }

        public RibbonShuffleComboItem(bool shuffle)
        {
            this.MinimumSize = new Size(66, 22);
            this.Padding = new WidgetEdges(2, 2, 2, 2);
            Shuffle = shuffle;
        }
    }
}
