/*
 * Provides a ribbon combo holding three fixed score-type items for the interaction on the question
 * tab. Update shows only the types the current shape supports, resizes the drop-down to the
 * visible items and selects the shape's current type. The updating flag keeps those programmatic
 * changes from being written back. A selection made outside Update commits the form view when it
 * is active, sets the shape's ScoreType and resyncs the interaction.
 */
using System;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Forms.FormView;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;


using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;

namespace ElbeLia.Commands.FormViewCommands
{
    internal sealed class RibbonScoreTypeCombo : RibbonComboBox
    {
        /// <summary>
        /// True only during Update, so selection changes made there skip the write-back to the
        /// shape.
        /// </summary>
        private bool updating;

        public RibbonScoreTypeCombo()
        {
            // These initial sizes stand until Update recalculates the drop-down height.
            DisplaySize = new Size(70, 22);
            DropDownSize = new Size(70, 26);
            ShowScrollBar = false;

            Items.Add(new RibbonScoreTypeComboItem(InteractionScoreType.None));
            Items.Add(new RibbonScoreTypeComboItem(InteractionScoreType.ByChoice));
            Items.Add(new RibbonScoreTypeComboItem(InteractionScoreType.ByInteraction));
        }

        public void Update()
        {
            var shape = RibbonTabQuestionCommand.GetInteraction();
            // With no interaction the items keep their previous visibility and selection.
            if (shape == null) return;
            updating = true;
            try
            {
                InteractionScoreType st = shape.SupportedScoreTypes;
                //height accounts for the dropdown window, and the closing draw.
                int height = 2;
                //For each item set visibility and selection
                foreach (RibbonScoreTypeComboItem comboItem in Items)
                {
                    // Support is tested as a bit flag against SupportedScoreTypes. None is
                    // then decided separately below.
                    comboItem.Visible = comboItem.ScoreType == InteractionScoreType.None ||
                                        (comboItem.ScoreType & st) > 0;

                    if (comboItem.ScoreType == InteractionScoreType.None)
                    {
                        // None is shown only for free-form shapes that report IsFreeForm,
                        // whatever the flags say.
                        if (shape is IFreeFormInteractionBaseShape freeForm)
                            comboItem.Visible = freeForm.IsFreeForm;
                        else
                            comboItem.Visible = false;
                    }

                    // The height is 2 plus the item's minimum height plus 4 for each visible item.
                    // With the items' 22-pixel minimum, two visible types give 2 + 26 + 26 = 54.
                    if (comboItem.Visible)
                        height += comboItem.MinimumSize.Height + 4;

                    // Setting SelectedItem here raises the change handler, and the updating flag
                    // stops it from writing back.
                    if (comboItem.ScoreType == shape.ScoreType)
                        SelectedItem = comboItem;
                }

                //shrink the overall widget to fit the number of options available.
                DropDownSize = new Size(this.CalculatedDropDownWidth, height);

                this.SetCheckedItem();
            }
            finally
            {
                updating = false;
            }
        }

        private void SetCheckedItem()
        {
            var shape = RibbonTabQuestionCommand.GetInteraction();
            if (shape == null) return;
            foreach (RibbonScoreTypeComboItem item in Items)
            {
                item.Checked = item.ScoreType == shape.ScoreType;
            }
        }

        protected override void OnSelectedItemChanged(System.EventArgs e)
        {
            base.OnSelectedItemChanged(e);
            if (!updating)
            {
                // The form view's controls are committed before the shape's score type changes.
                if (MainFormBase.CurrentView == Zaldaren.Design.CurrentView.QuestionForm)
                {
                    FormView.Instance.CommitControls();
                }
                var shape = RibbonTabQuestionCommand.GetInteraction();
                if (shape != null)
                {
                    if (SelectedItem is RibbonScoreTypeComboItem item)
                    {
                        shape.ScoreType = item.ScoreType;
                        FormView.Instance.SyncInteraction();
                    }
                }
            }

            // These run even during Update, refreshing the form view and the check marks.
            FormView.Instance.UpdateControls(false);
            this.SetCheckedItem();
        }
    }
}
