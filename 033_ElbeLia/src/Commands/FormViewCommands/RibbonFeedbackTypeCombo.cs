/*
 * Provides a ribbon combo box listing three feedback types for the interaction returned by
 * RibbonTabQuestionCommand.GetInteraction, and writes the user's choice back to it. Update hides
 * types the interaction does not support, sizes the drop-down to the visible items and selects the
 * current type. It raises the updating flag while it works, so a selection change raised during
 * Update does not write back to the interaction. When not updating, OnSelectedItemChanged commits
 * Form View controls, stores the chosen type and resyncs Form View while the slide layers panel's
 * rendering is suspended. Both paths end in SetCheckedItem.
 */
using ElbeLia.Design;
namespace ElbeLia.Commands.FormViewCommands {
    using System;
    using System.Drawing;
    using Zaldaren.Enums;
    using Zaldaren.Ribbon;
    using ElbeLia.Commands.TabCommands;
    using ElbeLia.Forms;
    using ElbeLia.Forms.FormView;
    using ElbeLia.Shapes;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Forms;
    using Items = Zaldaren.Ribbon.Items;

    internal sealed class RibbonFeedbackTypeCombo : Zaldaren.Windows.Forms.Ribbon.RibbonComboBox {

        /// <summary>
        /// True only while Update runs; OnSelectedItemChanged reads it to tell a programmatic
        /// selection from a user choice.
        /// </summary>
        private bool updating;

        public RibbonFeedbackTypeCombo() {
            this.DisplaySize = new Size(70, 22);
            this.DropDownSize = new Size(70, 26);
            this.ShowScrollBar = false;
            // Items are added in this order, which is the order Update walks them and adds their
            // heights.
            this.Items.Add(new RibbonFeedbackTypeComboItem(InteractionFeedbackType.None));
            this.Items.Add(new RibbonFeedbackTypeComboItem(InteractionFeedbackType.ByInteraction));
            this.Items.Add(new RibbonFeedbackTypeComboItem(InteractionFeedbackType.ByChoice));
        }

        public void Update() {
            var interaction = RibbonTabQuestionCommand.GetInteraction();
            if (interaction == null)
                return;

            // Set before the try so the finally always clears it, even if the loop throws.
            this.updating = true;
            try {
                var feedbackTypes = interaction.SupportedFeedbackTypes;
                // Starts at 2 and adds each visible item's minimum height plus 4; with 22-pixel
                // items, all three visible give 2 + 3 × 26 = 80, and only None visible gives 28.
                var height = 2;

                foreach (RibbonFeedbackTypeComboItem item in this.Items) {
                    // None always stays visible; the other types show only when their flag is
                    // set in the supported mask.
                    item.Visible = item.FeedbackType == InteractionFeedbackType.None || (item.FeedbackType & feedbackTypes) > 0;
                    if (item.Visible) {
                        height += item.MinimumSize.Height + 4;
                    }

                    if (item.FeedbackType == interaction.FeedbackType) {
                        this.SelectedItem = item;
                    }
                }

                // Replaces the constructor's fixed 26-pixel drop-down height with the computed
                // one, and takes the width from the combo's own calculation.
                this.DropDownSize = new Size(this.CalculatedDropDownWidth, height);
                this.SetCheckedItem();
            }
            finally {
                this.updating = false;
            }
        }

        /// <summary>
        /// Checks the one item whose type equals the interaction's current type; if none matches,
        /// every item ends up unchecked, and nothing changes when there is no interaction.
        /// </summary>
        private void SetCheckedItem() {

            var interaction = RibbonTabQuestionCommand.GetInteraction();
            if (interaction == null)
                return;

            foreach (RibbonFeedbackTypeComboItem item in this.Items) {
                item.Checked = item.FeedbackType == interaction.FeedbackType;
            }
        }


        protected override void OnSelectedItemChanged(EventArgs e) {
            base.OnSelectedItemChanged(e);

            var interaction = RibbonTabQuestionCommand.GetInteraction();
            if (interaction == null)
                return;

            // Selection changes made by Update skip the write-back but still fall through to
            // SetCheckedItem below.
            if (!this.updating) {
                using (new WaitCursor()) {
                    // The cast throws InvalidCastException if the current main form is not an
                    // exMainForm.
                    var mainForm = (exMainForm)Zaldaren.Windows.Forms.Forms.MainFormBase.Current;
                    mainForm.SlideLayersPanel.SuspendRender();

                    try {
                        // Control values are committed only while Form View is the current view,
                        // and before the type changes and UpdateControls(false) refreshes them.
                        if (MainFormBase.CurrentView == (int)exView.FormView) {
                            FormView.Instance.CommitControls();
                        }

                        if (this.SelectedItem is RibbonFeedbackTypeComboItem item) {
                            interaction.FeedbackType = item.FeedbackType;
                            FormView.Instance.SyncInteraction();
                            FormView.Instance.UpdateControls(false);
                        }
                    }
                    finally {
                        // Resumes in the finally so rendering restarts even if syncing throws; it
                        // passes the selected layer resolved from the Autofac container.
                        mainForm.SlideLayersPanel.ResumeRender(Autofac.ResolutionExtensions.Resolve<Zaldaren.Design.UI.SlideLayers.ISlideLayerController>(Zaldaren.Configuration.ContainerFactoryBase.Container).Selected);
                    }
                }
            }

            this.SetCheckedItem();
        }
    }

    /// <summary>
    /// Gallery button that carries one feedback type; its Text getter is computed from that type,
    /// so values passed to the setter are stored on the base but never read back here.
    /// </summary>
    internal sealed class RibbonFeedbackTypeComboItem : Items.GalleryButton {

        public InteractionFeedbackType FeedbackType { get; set; }

        public override string Text {
            get => InteractionFeedbackTypeInfo.GetDescription(this.FeedbackType);
            set => base.Text = value;
        }


        public RibbonFeedbackTypeComboItem(InteractionFeedbackType feedbackType) {
            // The 22-pixel height is what Update sums into the drop-down height.
            this.MinimumSize = new Size(66, 22);
            this.Padding = new WidgetEdges(2, 2, 2, 2);
            this.FeedbackType = feedbackType;
        }

    }
}
