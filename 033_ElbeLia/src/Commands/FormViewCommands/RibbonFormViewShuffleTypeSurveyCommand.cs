/*
 * Survey variant of the shuffle combo: the constructor sets the display to 100 × 18, widens the
 * drop-down to 100 while keeping its height, and gives each item a 96-pixel minimum width.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using System.Drawing;
    using Zaldaren.Ribbon.Items;

    /// <summary>
    /// Combo box - Form View - Shuffle
    /// </summary>
    internal class RibbonFormViewShuffleTypeSurveyCommand : RibbonFormViewShuffleTypeCommand {
        public RibbonFormViewShuffleTypeSurveyCommand() {
            this.ShuffleComboBox.DisplaySize = new Size(100, 18);
            this.ShuffleComboBox.DropDownSize = new Size(100, this.ShuffleComboBox.DropDownSize.Height);
            foreach (GalleryButton item in this.ShuffleComboBox.Items) {
                item.MinimumSize = new Size(96, 22);
            }
        }
    }
}
