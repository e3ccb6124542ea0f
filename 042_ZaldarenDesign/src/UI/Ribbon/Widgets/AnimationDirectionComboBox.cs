/*
 * Offers the animation directions as a drop-down of nine items, laid out as a compass grid with
 * None in the middle, and reports each pick through AnimationDirectionSelected. The constructor
 * stores the entrance flag and the optional none label before LoadItems builds the items, because
 * each item reads NoneText and the flag from this box. When the user picks an item,
 * OnSelectedItemChanged raises the event and then calls UpdateSelection. UpdateSelection marks the
 * matching item Current and enables or disables the None item, and callers use the same method to
 * show a direction set from outside.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public sealed class AnimationDirectionComboBox : RibbonComboBox
    {
        public event AnimationDirectionSelectedEventHandler AnimationDirectionSelected;
        /// <summary>
        /// The last allowNone passed to UpdateSelection, kept so that a user pick re-applies the
        /// same rule for the None item.
        /// </summary>
        private bool allownone = true;
        /// <summary>
        /// Label for the None item; it is copied into that item when LoadItems runs, so changing it
        /// later does not relabel an existing item.
        /// </summary>
        public string noneText = "&Current";

        /// <summary>
        /// Read by each item through Entrance to turn its arrow half a turn.
        /// </summary>
        readonly bool entrance;

        public AnimationDirectionComboBox(bool entrance, string noneText = null)
        {
            this.entrance = entrance;
            this.DisplaySize = new Size(95, 22);
            // A null argument keeps the default label.
            if (noneText != null)
            {
                this.NoneText = noneText;
            }

            // Runs after NoneText is set so that the None item gets the chosen label.
            LoadItems();
        }

        /// <summary />
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnAnimationDirectionSelected(AnimationDirectionSelectedEventArgs e)
        {
            if (this.AnimationDirectionSelected != null)
            {
                this.AnimationDirectionSelected(this, e);
            }
        }
        /// <summary />
        private void NotifyAnimationDirectionSelected(Direction direction)
        {
            OnAnimationDirectionSelected(new AnimationDirectionSelectedEventArgs(direction));
        }
        /// <summary />
        public void UpdateSelection(Direction? direction, bool allowNone)
        {
            this.allownone = allowNone;

            WidgetBase selectedItem = null;
            foreach (WidgetBase w in this.Items)
            {
                AnimationDirectionComboBoxItem item = w as AnimationDirectionComboBoxItem;
                if (item != null)
                {
                    // Direction is nullable, and a null direction matches no item, so no item is
                    // marked Current.
                    if (item.Direction == direction)
                    {
                        selectedItem = item;
                    }

                    item.Current = item.Direction == direction;

                    // Only the None item depends on allowNone; the other items keep their Enabled
                    // state.
                    if (item.Direction == Direction.None)
                    {
                        item.Enabled = allowNone;
                    }
                }
            }

            // With no match and no shapes in FormatterContext, the current selection is left as it
            // is; with shapes present and no match, the selection is cleared to null.
            if (selectedItem != null || FormatterContext.Shapes.Count > 0)
            {
                this.SelectedItem = selectedItem;
            }
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            return new Size(95, 22);
        }
        protected override void OnSelectedItemChanged(EventArgs e)
        {
            base.OnSelectedItemChanged(e);

            if (this.SelectedItem != null)
            {
                // Every item LoadItems adds is an AnimationDirectionComboBoxItem, so the cast
                // holds for the items this box builds.
                Direction direction = ((AnimationDirectionComboBoxItem)this.SelectedItem).Direction;
                NotifyAnimationDirectionSelected(direction);
                // Passes the stored allownone, so picking an item does not change whether None is
                // enabled.
                this.UpdateSelection(direction, allownone);
            }
        }

        /// <summary>
        /// Labels for the eight arrow directions; None yields Center here, though the None item
        /// itself shows NoneText, and any other value throws NotImplementedException.
        /// </summary>
        public static string GetDirectionText(Direction direction)
        {
            switch (direction)
            {
                case Direction.None:
                    return "Center";
                case Direction.UpLeft:
                    return "T&op-Left";
                case Direction.Up:
                    return "&Top";
                case Direction.UpRight:
                    return "To&p-Right";
                case Direction.Left:
                    return "&Left";
                case Direction.Right:
                    return "&Right";
                case Direction.DownLeft:
                    return "Bottom-L&eft";
                case Direction.Down:
                    return "&Bottom";
                case Direction.DownRight:
                    return "Bottom-R&ight";
            }

            throw new NotImplementedException();
        }
        private void LoadItems()
        {
            // Clearing first means a repeat call rebuilds the nine items instead of appending to
            // them.
            this.Items.Clear();
            // Added row by row: the top row, then the middle row with None between Left and Right,
            // then the bottom row.
            this.Items.Add(new AnimationDirectionComboBoxItem(this, Direction.UpLeft));
            this.Items.Add(new AnimationDirectionComboBoxItem(this, Direction.Up));
            this.Items.Add(new AnimationDirectionComboBoxItem(this, Direction.UpRight));
            this.Items.Add(new AnimationDirectionComboBoxItem(this, Direction.Left));
            this.Items.Add(new AnimationDirectionComboBoxItem(this, Direction.None));
            this.Items.Add(new AnimationDirectionComboBoxItem(this, Direction.Right));
            this.Items.Add(new AnimationDirectionComboBoxItem(this, Direction.DownLeft));
            this.Items.Add(new AnimationDirectionComboBoxItem(this, Direction.Down));
            this.Items.Add(new AnimationDirectionComboBoxItem(this, Direction.DownRight));
            this.ShowScrollBar = false;
            // The width comes from the base class's calculation, while the height is fixed and the
            // scroll bar is off, so all nine items have to fit in that height.
            this.DropDownSize = new Size(this.CalculatedDropDownWidth, 94);
        }

        public string NoneText
        {
            get { return noneText; }
            set { noneText = value; }
        }

        public bool Entrance
        {
            get
            {
                return entrance;
            }
        }
    }
}
