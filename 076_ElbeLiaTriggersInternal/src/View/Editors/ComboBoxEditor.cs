/*
 * Lets the user pick one of a block's options from a shared drop-down list placed over a given
 * rectangle. Show fills the list, putting options under group headers, and preselects the option
 * marked selected. It then sizes the list to its widest text and opens it. Committing a choice
 * hides the list first; that hide detaches this editor's handlers and runs the hide callback. Only
 * then is the chosen option selected and the commit callback run. Show must run before any event,
 * so both callbacks are set.
 */
using System.Windows.Forms;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View.Editors
{
    using System;
    using System.Drawing;
    using System.Linq;
    using Zaldaren.Windows.Forms.Metro;

    internal sealed class ComboBoxEditor : ITriggerEditor
    {
        private Action hideCallback;
        private Action commitCallback;
        private readonly IComboBoxBlock comboBlock;

        public ComboBoxEditor(ITriggersControlsProvider controlsProvider, IComboBoxBlock editableBlock)
        {
            this.comboBlock = editableBlock;
            this.ComboBox = controlsProvider.ComboBox;
        }

        private TriggersListComboBox ComboBox { get; }
        private System.Collections.Generic.IEnumerable<ITriggerOption> Options => comboBlock.Options;

        public void Show(Rectangle bounds, Action hideCallback, Action commitCallback)
        {
            this.hideCallback = hideCallback;
            this.commitCallback = commitCallback;
            // The list is shared between editors, so the previous editor's items are cleared
            // first.
            this.ComboBox.ClearItems();
            this.ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            string previousEditorGroup = string.Empty;
            int textWidth = 0;
            foreach (var option in this.Options)
            {
                // A header is added when the group is non-empty, differs from the last option's
                // group and has no header yet; e.g. groups A, A, B, A give headers A and B only.
                if (!string.IsNullOrEmpty(option.EditorGroup) && !option.EditorGroup.Equals(previousEditorGroup) && !this.ComboContainsHeader(option.EditorGroup))
                {
                    this.ComboBox.Add(option.EditorGroup, new ComboBoxHeaderItem(option.EditorGroup));
                    textWidth = Math.Max(textWidth, MeasureTextWidth(option.EditorGroup));
                }
                var item = new ComboBoxItem(option);
                this.ComboBox.Add(option.EditorGroup, item);
                if (option.IsSelected)
                {
                    this.ComboBox.SelectedItem = item;
                }
                previousEditorGroup = option.EditorGroup;
                textWidth = Math.Max(textWidth, MeasureTextWidth(option.DisplayName));
            }
            // Placement happens after the loop, once the widest header or option text is known.
            this.ComboBox.Bounds = this.FitItems(bounds, textWidth);
            this.ComboBox.BringToFront();
            // Handlers are attached on each Show and detached when the list hides, so they don't
            // pile up on the shared control.
            this.ComboBox.SelectionChangeCommitted += this.ComboBoxOnSelectionChangeCommitted;
            this.ComboBox.VisibleChanged += this.ComboBox_VisibleChanged;
            this.ComboBox.Show(this.comboBlock);
            this.ComboBox.DroppedDown = true;
        }

        private int MeasureTextWidth(string text)
        {
            using (var graphics = this.ComboBox.CreateGraphics())
            {
                return TextRenderer.MeasureText(graphics, text, this.ComboBox.Font).Width;
            }
        }

        private Rectangle FitItems(Rectangle bounds, int maxItemWidth)
        {
            // Centres the list vertically on the row; e.g. a 30-pixel list over a 20-pixel row
            // moves up 5 pixels.
            bounds.Y -= (this.ComboBox.Height - bounds.Height) / 2;
            // Widens to the widest text plus 32 pixels, never narrower than the row, then passes
            // the result to FitToParent with the parent's client size.
            bounds.Width = Math.Max(bounds.Width, maxItemWidth + 32);
            return TriggerObjectGroup.FitToParent(bounds, this.ComboBox.Parent.ClientSize);
        }

        private bool ComboContainsHeader(string editorGroup)
        {
            // Looks through existing header items by Description, so a group that comes back after
            // another group gets no second header.
            return this.ComboBox
                       .Items
                       .OfType<ComboBoxHeaderItem>()
                       .Any(headerItem => headerItem.Description == editorGroup);
        }

        private void ComboBox_VisibleChanged(object sender, EventArgs e)
        {
            if (this.ComboBox.Visible)
            {
                return;
            }
            this.ComboBox.SelectionChangeCommitted -= this.ComboBoxOnSelectionChangeCommitted;
            this.ComboBox.VisibleChanged -= this.ComboBox_VisibleChanged;
            if (this.hideCallback == null)
            {
                return;
            }
            this.hideCallback();
            // Cleared so that a later hide without a new Show calls nothing.
            this.hideCallback = null;
        }

        private void ComboBoxOnSelectionChangeCommitted(object sender, EventArgs eventArgs)
        {
            // A selection that isn't an IComboBoxItem, or has no Value, closes the list without
            // selecting or committing.
            var selectedValue = (this.ComboBox.SelectedItem as IComboBoxItem)?.Value;
            // Hide fires VisibleChanged at once, so the handlers are detached and the hide
            // callback runs before the option is selected and committed.
            this.ComboBox.Hide();
            if (selectedValue == null)
            {
                return;
            }
            selectedValue.Select();
            this.commitCallback?.Invoke();
        }
    }
}
