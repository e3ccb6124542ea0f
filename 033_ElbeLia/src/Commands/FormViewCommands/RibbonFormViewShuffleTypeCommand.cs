/*
 * Ribbon widget command for the shuffle combo, created on first access with its Command set to
 * this command. Update refreshes the combo first. It then sets Enabled from the interaction's
 * SupportsShuffle when the current slide is a storyline slide that has an interaction; otherwise
 * Enabled keeps its previous value.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Ribbon.Items;
    using ElbeLia.Properties;
    using ElbeLia.Slides;
    using Zaldaren.Windows.Forms.Commands;

    /// <summary>
    /// Combo box - Form View - Shuffle
    /// </summary>
    internal class RibbonFormViewShuffleTypeCommand : BaseCommand, IRibbonWidgetCommand {

        private RibbonShuffleCombo combo;
        internal RibbonShuffleCombo ShuffleComboBox {
            get {
                if (this.combo == null) {
                    this.combo = new RibbonShuffleCombo();
                    this.combo.Command = this;
                }

                return this.combo;
            }
        }


        public RibbonFormViewShuffleTypeCommand() {
            // The combined flags make the command refresh after history changes and when the
            // current slide changes.
            this.Events = ProjectEvent.HistoryChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged;
            this.QuickAccessKey = "SH";
        }

        public override string Text => string.Empty;

        public override string ToolTipTitle => Resources.ShuffleTypeToolTip;

        public WidgetBase Widget => this.ShuffleComboBox;

        protected override void OnUpdate() {
            this.ShuffleComboBox.Update();
            // Reads the interaction from ProjectProvider.CurrentSlide instead of
            // RibbonTabQuestionCommand.GetInteraction.
            if (ProjectProvider.CurrentSlide is IStorylineSlideBase storylineSlide) {
                var interaction = storylineSlide.GetInteraction();
                if (interaction != null) {
                    this.Enabled = interaction.SupportsShuffle;
                }
            }
        }

        protected override void OnExecute(params object[] values) {
        }
    }
}
