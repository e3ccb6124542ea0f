/*
 * Provides a ribbon combo with one entry per InteractionSubmissionType value, each labelled with
 * its localized description. Update checks and selects the entry matching the current
 * interaction's SubmissionType. Every selection change writes the chosen type to the shape and
 * rechecks the items. It neither commits nor refreshes the form view.
 */
using Zaldaren;
using System;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Forms.FormView;
using ElbeLia.Properties;
using ElbeLia.Shapes;

using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.FormViewCommands
{
    public sealed class RibbonSubmitCombo : RibbonComboBox
    {
        /// <summary>
        /// 2 plus 26 for each enum value; three values would give 80.
        /// </summary>
        private readonly int dropDownHeight = 2;
        /// <summary>
        /// The drop-down keeps this fixed width instead of CalculatedDropDownWidth.
        /// </summary>
        private int dropDownWidth = 70;

        public RibbonSubmitCombo()
        {
            this.DisplaySize = new System.Drawing.Size(70, 22);
            this.ShowScrollBar = false;

            //add items.
            foreach (InteractionSubmissionType item in Enum.GetValues(typeof(InteractionSubmissionType)))
            {
                this.Items.Add(new RibbonSubmitComboItem(item));
                this.dropDownHeight += 26;
            }

            this.DropDownSize = new System.Drawing.Size(this.dropDownWidth, this.dropDownHeight);
        }

        public void Update()
        {
            this.SetCheckedItem();
        }

        private void SetCheckedItem()
        {
            IInteractionBaseShape shape = RibbonTabQuestionCommand.GetInteraction();
            if (shape == null) return;
            foreach (RibbonSubmitComboItem item in this.Items)
            {
                item.Checked = item.SubmissionType == shape.SubmissionType;
                if (item.Checked)
                    this.SelectedItem = item;
            }
        }

        protected override void OnSelectedItemChanged(System.EventArgs e)
        {
            base.OnSelectedItemChanged(e);
            IInteractionBaseShape shape = RibbonTabQuestionCommand.GetInteraction();
            // With no interaction shape, the selection is neither stored nor rechecked.
            if (shape == null) return;
            var drop = this.SelectedItem as RibbonSubmitComboItem;

            if (drop != null)
            {
                shape.SubmissionType = drop.SubmissionType;
            }

            this.SetCheckedItem();
        }
    }

    public sealed class RibbonSubmitComboItem : GalleryButton
    {
        private InteractionSubmissionType submissiontype;
        public InteractionSubmissionType SubmissionType
        {
            get { return submissiontype; }
            set { submissiontype = value; }
        }

        public override string Text
        {
            get
            {
                // The label always comes from the stored type through GetLocalizedDescription,
                // whatever was assigned to Text.
                return submissiontype.GetLocalizedDescription();
            }
            set
            {
                base.Text = value;
            }
        }

        public RibbonSubmitComboItem(InteractionSubmissionType submissionType)
        {
            this.MinimumSize = new System.Drawing.Size(96, 22);
            this.Padding = new WidgetEdges(2, 2, 2, 2);
            this.submissiontype = submissionType;
        }
    }
}
