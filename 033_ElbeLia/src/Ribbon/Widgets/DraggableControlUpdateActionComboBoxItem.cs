/*
 * One entry in the update-action combo box. It is a gallery button that carries a
 * DraggableControlUpdateAction and its caption. It keeps a reference to its owning combo box so
 * that it can draw an extra highlight while it is that box's selected item.
 */
using System.Drawing;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;

using Resources = ElbeLia.Properties.Resources;


namespace ElbeLia.Ribbon.Widgets
{
    public sealed class DraggableControlUpdateActionComboBoxItem : GalleryButton
    {
        private Zaldaren.Enums.DraggableControlUpdateAction updateAction;
        private readonly DraggableControlUpdateActionComboBox combobox;

        public Zaldaren.Enums.DraggableControlUpdateAction UpdateAction
        {
            get => updateAction;
            set => updateAction = value;
        }

        protected override void DrawBackground(RenderingContext context)
        {
            base.DrawBackground(context);

            // Compared by reference, so only this exact instance gets the highlight.
            if (this.combobox.SelectedItem == this)
            {
                this.DrawHighlight(context, base.Bounds, 0.6, 0.6);
            }
        }

        private void InitializeComponent()
        {
            this.MinimumSize = new Size(67, 13);
            this.Padding = new WidgetEdges(2, 1, 2, 1);
        }

        public DraggableControlUpdateActionComboBoxItem(DraggableControlUpdateActionComboBox comboBox)
        {
            this.combobox = comboBox;
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the one-argument constructor first, so minimum size and padding are set before
        /// the action and caption.
        /// </summary>
        public DraggableControlUpdateActionComboBoxItem(DraggableControlUpdateActionComboBox comboBox,
            Zaldaren.Enums.DraggableControlUpdateAction updateAction, string updateActionDescription) : this(comboBox)
        {

            this.updateAction = updateAction;
            Text = updateActionDescription;
        }

    }
}
