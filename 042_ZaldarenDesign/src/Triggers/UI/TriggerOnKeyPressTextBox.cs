/*
 * Inline hotkey capture box that edits a Keys value for a trigger hyperlink. Show stores the link
 * in Tag, places the box at the link and focuses it. Leaving the box calls UpdateValue, which
 * hands the control to the link's Save. Add seeds both the captured keys and the original value
 * that Change compares against, and SelectedItem wraps the current keys with the box's text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Triggers.UI
{
    [ToolboxItem(false)]
    public sealed class TriggerOnKeyPressTextBox : MetroHotKey, ITriggerControl
    {
        private Keys originalvalue;
        public TriggerOnKeyPressTextBox(Control parent)
        {
            Parent = parent;
            Visible = false;
            Leave += _Leave;
            KeyDown += _KeyDown;
            Keys = Keys.None;
            AllowSystemKeys = true;
        }
        public void Show(TriggerHyperlink link)
        {
            Tag = link;
            Location = new System.Drawing.Point(link.Rectangle.X - 3, link.Rectangle.Y - 8);
            Visible = true;
            // Focus is taken at once, so keystrokes reach the capture box and a later Leave
            // triggers the save.
            Focus();
        }

        void _KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape only hides the box and keeps Tag, so unlike the numeric editor a later
                // Leave can still reach Save.
                Visible = false;
            }
        }

        private void _Leave(object sender, EventArgs e)
        {
            UpdateValue();
        }

        public void UpdateValue()
        {
            var link = Tag as TriggerHyperlink;
            if (link != null)
            {
                link.Save(this);
            }
        }

        int ITriggerControl.FindIndexOfDisplayName(string text)
        {
            return 0;
        }

        /// <summary>
        /// There is no numeric range: reads report the full double range and writes are ignored.
        /// </summary>
        double ITriggerControl.MinValue
        {
            get { return double.MinValue; }
            set { }
        }

        double ITriggerControl.MaxValue
        {
            get { return double.MaxValue; }
            set { }
        }

        void ITriggerControl.SetSimpleStyle(bool value)
        {
        }

        void ITriggerControl.Clear()
        {
            // Resets the captured keys but not originalvalue, which only Add sets.
            Keys = Keys.None;
        }

        void ITriggerControl.Add(TriggerComboItem item)
        {
            // item.Object must be a boxed Keys value; any other type makes the unboxing throw.
            Keys = (Keys)item.Object;
            originalvalue = (Keys)item.Object;
        }

        public void Add(string headerDisplayName, TriggerComboItem item) { }

        bool ITriggerControl.Change
        {
            // True when the captured keys differ from the seeded value.
            // TriggerKeyPressHyperlink.Save makes its own comparison rather than reading this.
            get { return originalvalue != Keys; }
        }

        void ITriggerControl.Add(TriggerComboNewItem item)
        { 
        }

        bool ITriggerControl.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
                if (Parent != null)
                {
                    Parent.Invalidate();
                }
            }
        }

        int ITriggerControl.IndexOf(object value)
        {
            return -1;
        }

        void ITriggerControl.Invalidate()
        {
            Invalidate();
        }

        void ITriggerControl.Show(TriggerHyperlink link)
        {
            Show(link);
        }

        TriggerComboItem ITriggerControl.SelectedItem
        {
            get
            {
                var link = Tag as TriggerHyperlink;
                if (link == null)
                {
                    return null;
                }
                // Builds a fresh entry on each read from the current keys, with the box's text as
                // display name.
                return new TriggerComboItem(link, Keys, Text);
            }
        }

        Control ITriggerControl.Parent
        {
            get { return Parent; }
        }
    }
}
