/*
 * Edits the drag-and-drop options of the interaction on the current slide through check boxes and
 * enum combo boxes. UpdateControls copies the interaction's settings into the controls and keeps a
 * private copy of its reveal order. The user's changes stay in the controls and that copy until
 * Commit writes them all back. The reveal order is edited in a separate DragDropOrderForm, reached
 * by a button enabled from the reveal-one-at-a-time check box, and each combo box's enabled state
 * follows its check box.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.IO;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;
using System.Linq;
using WindowsDragDropReturnMode = Zaldaren.Enums.DragDropReturnMode;
using WindowsDragDropSnapLocation = Zaldaren.Enums.DragDropSnapLocation;

namespace ElbeLia.Forms.FormView
{
    public sealed partial class DragDropOptionsControl : Zaldaren.Windows.Forms.BaseUserControl
    {
        /// <summary>
        /// Reveal order as shape GUIDs. It is a copy taken in UpdateControls and is replaced when
        /// the order dialog is confirmed; it stays null until UpdateControls finds an interaction.
        /// </summary>
        List<Guid> revealOrder;

        /// <summary>
        /// Handlers are attached before UpdateControls so the check box changes it makes can update
        /// the dependent controls. LoadCombos fills the combo boxes with enum values before
        /// UpdateControls selects one of them.
        /// </summary>
        public DragDropOptionsControl()
        {
            this.InitializeComponent();

            this.checkBoxReturnObjects.CheckedChanged += this.CheckBoxReturnObjectsCheckedChanged;
            this.checkBoxRevealOneAtTime.CheckedChanged += this.CheckBoxRevealOneAtTimeCheckedChanged;
            this.checkBoxSnap.CheckedChanged += this.CheckBoxSnapCheckedChanged;
            this.buttonDragObjectsMore.Click += this.ButtonDragObjectsMoreClick;
            this.EnableButtons();
            this.LoadCombos();
            this.UpdateControls();
        }

        /// <summary>
        /// Null when the current slide is not a storyline slide or its interaction is not
        /// drag-and-drop; callers check for null and skip their work.
        /// </summary>
        private IDragDropInteractionShape GetDDInteraction()
        {
            return (ProjectProvider.CurrentSlide as IStorylineSlideBase)?.GetInteraction() as IDragDropInteractionShape;
        }

        /// <summary>
        /// Writes each control's value back to the interaction. The combo boxes' SelectedEnum
        /// values are cast to the enum types they were loaded from in LoadCombos.
        /// </summary>
        internal void Commit()
        {
            var interaction = this.GetDDInteraction();
            if (interaction != null)
            {
                interaction.AllowOnlyOneDropItem = this.checkBoxAllowOnlyOne.Checked;
                interaction.ReturnMode = (WindowsDragDropReturnMode)this.comboBoxReturnMode.SelectedEnum;
                interaction.SnapLocation = (WindowsDragDropSnapLocation)this.comboBoxStack.SelectedEnum;
                interaction.SnapToTargets = this.checkBoxSnap.Checked;
                interaction.RevealDragOneAtTime = this.checkBoxRevealOneAtTime.Checked;
                interaction.DelayFeedback = this.checkBoxDisplayFeedbackUntilResults.Checked;
                interaction.ReturnToStartPoint = this.checkBoxReturnObjects.Checked;
                // A null order means none was ever read, so the interaction's own order is kept.
                if (this.revealOrder != null)
                {
                    interaction.RevealOrder = this.revealOrder;
                }
            }
        }

        private void LoadCombos()
        {
            this.comboBoxStack.LoadEnum(typeof(WindowsDragDropSnapLocation));
            this.comboBoxReturnMode.LoadEnum(typeof(WindowsDragDropReturnMode));
        }

        /// <summary>
        /// The dialog receives the current reveal order. Its result replaces that order only on OK,
        /// so Cancel keeps the earlier order, and nothing reaches the interaction until Commit.
        /// </summary>
        private void ButtonDragObjectsMoreClick(object sender, EventArgs e)
        {
            var interaction = this.GetDDInteraction();
            if (interaction != null)
            {
                using (var dlg = new DragDropOrderForm(interaction))
                {
                    dlg.Shapes = this.revealOrder;
                    dlg.SetText(ElbeLia.Properties.Resources.DragItemSequence, ElbeLia.Properties.Resources.SetTheOrderDragItemsWillAppear, ElbeLia.Properties.Resources.DragItemsColon);
                    if (dlg.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
                    {
                        this.revealOrder = dlg.Shapes;
                    }
                }
            }
        }

        private void CheckBoxRevealOneAtTimeCheckedChanged(object sender, EventArgs e)
        {
            this.EnableButtons();
        }

        private void CheckBoxReturnObjectsCheckedChanged(object sender, EventArgs e)
        {
            this.comboBoxReturnMode.Enabled = this.checkBoxReturnObjects.Checked;
        }

        private void CheckBoxSnapCheckedChanged(object sender, EventArgs e)
        {
            this.comboBoxStack.Enabled = this.checkBoxSnap.Checked;
        }

        private void EnableButtons()
        {
            this.buttonDragObjectsMore.Enabled = this.checkBoxRevealOneAtTime.Checked;
        }

        /// <summary>
        /// Reads the interaction into the controls. ToList copies the reveal order, so edits made
        /// through the order dialog don't touch the interaction's list before Commit.
        /// </summary>
        public void UpdateControls()
        {
            var interaction = this.GetDDInteraction();
            if (interaction != null)
            {
                this.checkBoxDisplayFeedbackUntilResults.Checked = interaction.DelayFeedback;
                this.checkBoxReturnObjects.Checked = interaction.ReturnToStartPoint;
                this.checkBoxRevealOneAtTime.Checked = interaction.RevealDragOneAtTime;
                this.checkBoxSnap.Checked = interaction.SnapToTargets;
                this.checkBoxAllowOnlyOne.Checked = interaction.AllowOnlyOneDropItem;
                this.comboBoxStack.SelectedEnum = interaction.SnapLocation;
                this.comboBoxReturnMode.SelectedEnum = interaction.ReturnMode;
                this.comboBoxReturnMode.Enabled = this.checkBoxReturnObjects.Checked;
                this.revealOrder = interaction.RevealOrder.ToList();
            }
            // Outside the null check, so the stack combo follows its check box even when no
            // drag-and-drop interaction is found.
            this.comboBoxStack.Enabled = this.checkBoxSnap.Checked;
        }
    }
}
