/*
 * Ribbon combo box listing every MarkerAnimation value except None. The constructor loads the
 * items. UpdateSelection selects the item matching exFormatterContext.MarkerAnimation, or clears
 * the selection when none matches. A non-null selection change raises MarkerAnimationSelected with
 * this combo box as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using Zaldaren.Design.Shapes;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Widgets
{
    public sealed class MarkerAnimationComboBox : RibbonComboBox
    {
        public event MarkerAnimationSelectedEventHandler MarkerAnimationSelected;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnMarkerAnimationSelected(MarkerAnimationSelectedEventArgs e)
        {
            MarkerAnimationSelected?.Invoke(this, e);
        }

        private void NotifyMarkerAnimationSelected(Zaldaren.Enums.MarkerAnimation animation)
        {
            OnMarkerAnimationSelected(new MarkerAnimationSelectedEventArgs(animation));
        }

        public void UpdateSelection()
        {
            // None is never loaded as an item, so a current value of None leaves the combo box
            // with nothing selected.
            Zaldaren.Enums.MarkerAnimation animation = Design.UI.Ribbon.exFormatterContext.MarkerAnimation;
            WidgetBase selectedItem = null;

            foreach (var itemObject in this.Items)
            {
                // Items that are not animation entries are skipped rather than cast.
                if (!(itemObject is MarkerAnimationComboBoxItem))
                    continue;

                MarkerAnimationComboBoxItem item = itemObject as MarkerAnimationComboBoxItem;

                if (item.Animation != animation)
                    continue;

                selectedItem = item;
                break;
            }
            // Stays null when no item matches, which clears any earlier selection.
            SelectedItem = selectedItem;
        }

        protected override Size MeasureCore(RenderingContext context) => new Size(70, 22);

        protected override void OnSelectedItemChanged(EventArgs e)
        {
            base.OnSelectedItemChanged(e);

            // Clearing the selection raises no event.
            if (SelectedItem != null) {
                NotifyMarkerAnimationSelected(((SelectedItem as MarkerAnimationComboBoxItem)!).Animation);
            }
        }

        private void LoadItems()
        {
            this.Items.Clear();

            foreach (Zaldaren.Enums.MarkerAnimation option in Enum.GetValues(typeof(Zaldaren.Enums.MarkerAnimation)))
            {
                if (option == Zaldaren.Enums.MarkerAnimation.None)
                    continue;

                this.Items.Add(new MarkerAnimationComboBoxItem(this, option));
            }

            // The dropdown is 17 px per item plus 4; for example, 4 listed animations give 4*17 +
            // 4 = 72 px.
            DropDownSize = new Size(CalculatedDropDownWidth, (Items.Count * 17) + 4);
        }

        /// <summary>
        /// The displayed size matches the fixed 70 x 22 returned by MeasureCore.
        /// </summary>
        public MarkerAnimationComboBox()
        {
            DisplaySize = new Size(70, 22);
            this.LoadItems();
        }
    }
}
