/*
 * An editable ribbon combo box for font sizes that lists 24 preset sizes and passes what the user
 * picks or types to an IFontSizeEditor. The FontSize setter fills the box from code inside
 * BeginUpdate and EndUpdate, and the Updating flag keeps that write from being sent back to the
 * editor. User input reaches the editor through selection changes, the Enter key, losing focus and
 * opening the drop-down. Text is read through FontSize, which falls back to the last size set and
 * clamps the result to 1..1638.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// RibbonFontSizeComboBox class.
    /// </summary>
    /// <seealso cref="Zaldaren.Windows.Forms.Ribbon.RibbonComboBox" />
    public sealed class RibbonFontSizeComboBox : RibbonComboBox
    {
        private readonly IFontSizeEditor fontSizeEditor;
        /// <summary>
        /// Resolved from the container on first use in SelectAllAsync and reused after that.
        /// </summary>
        private JoinableTaskFactory jtf;

        /// <summary>
        /// The last valid font size, used when the entered value is not a number.
        /// </summary>
        private float lastValidFontSize = 12;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonFontSizeComboBox"/> class.
        /// </summary>
        /// <param name="fontSizeEditor">The font size editor.</param>
        public RibbonFontSizeComboBox(IFontSizeEditor fontSizeEditor)
        {
            this.fontSizeEditor = fontSizeEditor;
            Editable = true;
            DisplaySize = new Size(34, 22);
            DropDownSize = new Size(30, 420);

            TextBox.LostFocus += TextBox_LostFocus;
            TextBox.KeyDown += TextBox_KeyDown;
            TextBox.Enter += TextBox_Enter;

            float[] items = new[] { 8f, 9f, 10f, 10.5f, 11f, 12f, 14f, 16f, 18f, 20f, 24f, 28f, 32f, 36f, 40f, 44f, 48f, 54f, 60f, 66, 72f, 80f, 88f, 96f };

            foreach (float value in items)
            {
                Items.Add(new RibbonFontSizeComboBoxItem(this, value));
            }
        }

        /// <summary>
        /// Doubles, rounds to a whole number, then halves: 10.3 gives 20.6, 21, 10.5. Math.Round
        /// sends ties to the even number, so 10.25 gives 20.5, 20, 10.
        /// </summary>
        public static float RoundToHalfValue(float value)
        {
            return (int)Math.Round(value * 2) / 2f;
        }

        protected override void OnSelectedItemChanged(EventArgs e)
        {
            base.OnSelectedItemChanged(e);
            if (!Updating)
            {
                fontSizeEditor.UpdateFontSize(FontSize);
                
                // This runs only for user-driven changes; if the editor asks for inline editing,
                // all the text is selected so the next keystrokes replace it.
                if(fontSizeEditor.CheckIfNeedInlineEdit(FontSize))
                {
                    SelectAllAsync().Forget();
                }
            }
        }

        public float FontSize
        {
            get
            {
                // Unparseable text or NaN falls back to the last size set, which is 12 before any
                // set. Anything at or below 0 then becomes 1 and anything above 1638 becomes 1638,
                // so "-3" gives 1 and "2000" gives 1638.
                if (!float.TryParse(Value, out float result) || float.IsNaN(result))
                {
                    result = this.lastValidFontSize;
                }
                if (result <= 0)
                {
                    result = 1f;
                }

                if (result > 1638f)
                {
                    result = 1638f;
                }

                return result;
            }
            set
            {
                BeginUpdate(); // skip events, value set etc.

                try
                {
                    // NaN is replaced by the last valid size before being stored; the stored value
                    // keeps full precision while the text shows the rounded one, so setting 10.3
                    // stores 10.3 and shows 10.5.
                    if (float.IsNaN(value))
                    {
                        value = this.lastValidFontSize;
                    }

                    this.lastValidFontSize = value;

                    // Find appropriate item in the list that matches this size...
                    SelectedItem = GetItem(value);

                    // The preset match above uses the unrounded value, so a size that is not
                    // exactly in the list sets SelectedItem to null.
                    value = RoundToHalfValue(value);

                    // A size that rounds to 0 shows an empty box, e.g. 0.2 gives 0.
                    Value = value == 0 ? string.Empty : value.ToString();
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="fontSize">The font size.</param>
        /// <returns></returns>
        public WidgetBase GetItem(float fontSize)
        {
                // Uses an exact float comparison and returns null when no preset equals fontSize;
                // the cast expects every item to be a size item.
                return Items.Cast<RibbonFontSizeComboBoxItem>().
                    FirstOrDefault(item => item.Size == fontSize);
        }

        /// <summary>
        /// Only checks that the text parses; FontSize handles range and NaN.
        /// </summary>
        private bool IsFontSizeValid => float.TryParse(Value, out _);

        protected override void OnBeforeDropDown(EventArgs e)
        {
            if (!Updating && IsFontSizeValid)
            {
                fontSizeEditor.UpdateFontSize(FontSize);
            }

            base.OnBeforeDropDown(e);

            SelectAllAsync().Forget();
        }

        private void TextBox_Enter(object sender, EventArgs e)
        {
            SelectAllAsync().Forget();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter is handled; it is marked handled and its key press is suppressed so it
            // does not reach the text box as a character.
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }

            fontSizeEditor.OnReturnKeyDown(FontSize);
            e.SuppressKeyPress = true;
            e.Handled = true;
        }

        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            if (!Updating && IsFontSizeValid)
            {
                fontSizeEditor.UpdateFontSize(FontSize);
            }
        }

        /// <summary>
        /// Hops to the thread pool and then back to the UI thread, so SelectAll runs after the
        /// current event handler has returned rather than inside it; callers discard the task with
        /// Forget.
        /// </summary>
        private async Task SelectAllAsync()
        {
            await TaskScheduler.Default;

            jtf ??= Autofac.ResolutionExtensions.Resolve<JoinableTaskFactory>(ContainerFactoryBase.Container);
            await jtf.SwitchToMainThreadAsync();

            TextBox.SelectAll();
        }
    }
}
