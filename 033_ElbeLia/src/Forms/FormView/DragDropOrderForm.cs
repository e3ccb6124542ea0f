/*
 * Shows a list of an interaction's shapes and lets the user reorder it with up and down buttons.
 * The Shapes setter resolves GUIDs to shapes through the interaction given to the constructor, so
 * it must be set after construction; the getter reads the list's current order back as GUIDs. Up
 * and down are enabled from the selected position, which keeps each move inside the list.
 */
using Zaldaren.Design;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AllStockResources = Zaldaren.Resources.StockResources;

namespace ElbeLia.Forms.FormView
{
    public sealed partial class DragDropOrderForm : BaseDialogForm
    {
        private readonly IInteractionBaseShape interaction;

        /// <summary>
        /// A round trip can shrink the list: the setter drops GUIDs the interaction cannot resolve,
        /// so the getter returns only the shapes that were found. For example, setting [a, b, c]
        /// with b unknown returns [a, c].
        /// </summary>
        public List<Guid> Shapes
        {
            get
            {
                var shapes = new List<Guid>();
                foreach (ShapeItem s in this.listBox.Items)
                {
                    if (s.Shape != null)
                    {
                        shapes.Add(s.Shape.Guid);
                    }
                }
                return shapes;
            }
            set
            {
                this.listBox.Items.Clear();
                foreach (var id in value)
                {
                    IShape shape = this.interaction.Shapes.GetShape(id);
                    if (shape != null)
                    {
                        this.listBox.Items.Add(new ShapeItem(shape));
                    }
                }
            }
        }


        /// <summary>
        /// Both buttons start disabled because no item is selected yet.
        /// </summary>
        public DragDropOrderForm(IInteractionBaseShape interaction)
        {
            this.InitializeComponent();
            this.interaction = interaction;

            this.buttonUp.Image = AllStockResources.GetSharedImage(StockImages.GoUp);
            this.buttonDown.Image = AllStockResources.GetSharedImage(StockImages.GoDown);
            this.buttonUp.Click += this.ButtonUpClick;
            this.buttonDown.Click += this.ButtonDownClick;
            this.listBox.SelectedIndexChanged += this.ListBoxSelectedIndexChanged;
            this.buttonUp.Enabled = false;
            this.buttonDown.Enabled = false;
        }

        /// <summary>
        /// Wraps a shape so the list item's text is its DisplayName, while the Shapes getter can
        /// still reach the shape's Guid.
        /// </summary>
        private sealed class ShapeItem
        {
            private readonly IShape shape;
            public IShape Shape => this.shape;
            public ShapeItem(IShape shape)
            {
                this.shape = shape;
            }
            public override string ToString()
            {
                return this.shape.DisplayName;
            }
        }

        /// <summary>
        /// Up is disabled on the first item and down on the last, so the move handlers never insert
        /// outside the list; with no selection both are off.
        /// </summary>
        private void ListBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.listBox.SelectedItem == null)
            {
                this.buttonDown.Enabled = this.buttonUp.Enabled = false;
                return;
            }
            this.buttonUp.Enabled = !(this.listBox.SelectedIndex == 0);
            this.buttonDown.Enabled = !(this.listBox.SelectedIndex == this.listBox.Items.Count - 1);
        }

        /// <summary>
        /// Removes the item and reinserts it one place later. With [A, B, C] and B at index 1,
        /// removal gives [A, C] and insertion at 2 gives [A, C, B]. Reselecting the moved item
        /// keeps it selected for the next click.
        /// </summary>
        private void ButtonDownClick(object sender, EventArgs e)
        {
            var index = this.listBox.SelectedIndex;
            var currentItem = this.listBox.SelectedItem;
            this.listBox.Items.Remove(currentItem);
            this.listBox.Items.Insert(index + 1, currentItem);
            this.listBox.SelectedItem = currentItem;
        }

        /// <summary>
        /// Mirror of ButtonDownClick: B at index 1 in [A, B, C] is removed and reinserted at 0,
        /// giving [B, A, C].
        /// </summary>
        private void ButtonUpClick(object sender, EventArgs e)
        {
            var index = this.listBox.SelectedIndex;
            var currentItem = this.listBox.SelectedItem;
            this.listBox.Items.Remove(currentItem);
            this.listBox.Items.Insert(index - 1, currentItem);
            this.listBox.SelectedItem = currentItem;
        }

        /// <summary>
        /// The title becomes the window caption and listLabel the text of the list's label.
        /// </summary>
        public void SetText(string title, string content, string listLabel)
        {
            Text = title;
            this.labelItems.Text = listLabel;
        }
    }
}
