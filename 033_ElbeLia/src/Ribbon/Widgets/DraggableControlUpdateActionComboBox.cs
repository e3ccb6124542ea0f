using System;
using System.Drawing;
using System.Linq;

using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Widgets
{
    /// <summary>
    /// Ribbon combo box with one entry per drag-item update action; raises
    /// ControlUpdateActionSelected when the user picks one.
    /// </summary>
    public sealed class DraggableControlUpdateActionComboBox : RibbonComboBox
    {
        private const int DefaultWidth = 140;

        private readonly Func<Zaldaren.Enums.DraggableControlUpdateAction?> currentUpdateActionLookup;
        private readonly Func<Zaldaren.Enums.DraggableControlUpdateAction, string> updateActionDescriptionLookup;

        public event DraggableControlUpdateActionSelectedEventHandler ControlUpdateActionSelected;

        public DraggableControlUpdateActionComboBox(Func<Zaldaren.Enums.DraggableControlUpdateAction?> currentUpdateActionLookup, Func<Zaldaren.Enums.DraggableControlUpdateAction, string> updateActionDescriptionLookup)
        {
            DisplaySize = new Size(DefaultWidth, 22);

            this.currentUpdateActionLookup = currentUpdateActionLookup;
            this.updateActionDescriptionLookup = updateActionDescriptionLookup;

            LoadItems();
        }

        public void UpdateSelection()
        {
	        var updateAction = currentUpdateActionLookup();
	        // Matches only when the lookup returns a value; a null lookup clears the selection
	        // instead of picking the enum's default member.
	        SelectedItem =
		        Items.OfType<DraggableControlUpdateActionComboBoxItem>().FirstOrDefault(
			        item => item.UpdateAction == updateAction.GetValueOrDefault() && updateAction.HasValue);
		}
        protected override Size MeasureCore(RenderingContext context) => new Size(DefaultWidth, 22);

        protected override void OnSelectedItemChanged(EventArgs e)
        {
            base.OnSelectedItemChanged(e);

            // A cleared selection raises no event.
            if (SelectedItem != null) {
                NotifyControlUpdateActionSelected(((SelectedItem as DraggableControlUpdateActionComboBoxItem)!).UpdateAction);
            }
        }

        private void OnControlUpdateActionSelected(DraggableControlUpdateActionSelectedEventArgs e)
        {
            // Handlers receive a null sender, so they must read the action from the event args.
            ControlUpdateActionSelected?.Invoke(null, e);
        }

        private void NotifyControlUpdateActionSelected(Zaldaren.Enums.DraggableControlUpdateAction updateAction)
        {
            OnControlUpdateActionSelected(new DraggableControlUpdateActionSelectedEventArgs(updateAction));
        }

        private void LoadItems()
        {
            Items.Clear();

            // Every enum member gets an entry, in enum order, labelled by the caller's description
            // lookup.
            foreach (Enums.DraggableControlUpdateAction updateAction in Enum.GetValues(typeof(Enums.DraggableControlUpdateAction)))
            {
                string updateActionDescription = this.updateActionDescriptionLookup(updateAction);
                Items.Add(new DraggableControlUpdateActionComboBoxItem(this, updateAction, updateActionDescription));
            }


            // 17 px per row plus 4 px of frame, so 3 actions give a 55 px tall drop-down.
            DropDownSize = new Size(CalculatedDropDownWidth, (Items.Count * 17) + 4);
        }
    }
}
