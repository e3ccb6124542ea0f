/*
 * Inline numeric editor that appears over a trigger hyperlink to edit a double. Show stores the
 * link in Tag and places the box at the link. Enter, Leave or loss of focus call UpdateValue,
 * which hands the control back to the link's Save; Escape clears Tag so no later save happens. The
 * ITriggerControl members adapt the up-down to the list-based interface: Add seeds both the value
 * and the original that Change compares with, and SelectedItem wraps the current value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Triggers.UI
{
    [ToolboxItem(false)]
    public sealed class TriggerNumericEdit : MetroNumericUpDown, ITriggerControl
    {
        /// <summary>
        /// Value at the time Add seeded the control; Change compares against it to decide between
        /// commit and rollback.
        /// </summary>
        private double originalvalue;

        public TriggerNumericEdit(Control parent)
        {
            Parent = parent;
            Visible = false;
            Leave += TriggerNumericEdit_Leave;
            LostFocus += TriggerNumericEdit_LostFocus;
            KeyDown += TriggerNumericEdit_KeyDown;
            // Two decimals with 0.25 steps. The limits span the full double range unless narrowed
            // through ITriggerControl.MinValue and MaxValue.
            DecimalPlaces = 2;
            Increment = 0.25;
            Maximum = double.MaxValue;
            Minimum = double.MinValue;
        }
        

        public void Show(TriggerHyperlink link)
        {
            Tag = link;
            Width = DefaultSize.Width;
            // The box is pulled left so it ends at the parent's right edge. Example: parent right
            // 400, width 120 and link at x 320 give 440 > 400, so the box goes to x 280; a link at
            // x 200 puts it at x 197.
            if (link.Rectangle.Left + Width > Parent.ClientRectangle.Right)
            {
                Location = new System.Drawing.Point(Parent.ClientRectangle.Right - Width, link.Rectangle.Y - 7);
            }
            else
            {
                Location = new System.Drawing.Point(link.Rectangle.X - 3, link.Rectangle.Y - 7);
            }
            Visible = true;
        }

        void TriggerNumericEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
            {
                UpdateValue();
                return;
            }
            if (e.KeyCode == Keys.Escape)
            {
                // Clearing Tag before hiding makes UpdateValue do nothing for any Leave or
                // LostFocus that follows, so Escape discards the edit.
                Tag = null;
                Visible = false;
            }
        }

        void TriggerNumericEdit_LostFocus(object sender, EventArgs e)
        {
            // Unlike the Leave handler, this one saves even while the box is hidden.
            UpdateValue();
        }

 

        private void TriggerNumericEdit_Leave(object sender, EventArgs e)
        {
            // The visibility check skips saving once the control has been hidden, for example by
            // an earlier Save.
            if (Visible)
            {
                UpdateValue();
            }
        }

        public void UpdateValue()
        { 
            var link = Tag as TriggerHyperlink;
            if (link != null)
            {
                link.Save(this);
            }
        }

        /// <summary>
        /// There is no item list, so display-name and object lookups return fixed answers (0 here,
        /// -1 in IndexOf).
        /// </summary>
        int ITriggerControl.FindIndexOfDisplayName(string text)
        {
            return 0;
        }

        double ITriggerControl.MinValue
        {
            get { return Minimum; }
            set { Minimum = value; }
        }

        double ITriggerControl.MaxValue
        {
            get { return Maximum; }
            set { Maximum = value; }
        }

      

        void ITriggerControl.SetSimpleStyle(bool value)
        {
        }

        void ITriggerControl.Clear()
        {
            
        }

        void ITriggerControl.Add(TriggerComboItem item)
        {
            // A double is used as is. Anything else is cast to string and parsed with the current
            // culture, and an unparsable or null string seeds 0. An object that is neither double
            // nor string makes the cast throw.
            if (item.Object is double)
            {
                Value = (double)item.Object;
                originalvalue = (double)item.Object;
                return;
            }
            double num = 0;
            double.TryParse((string)item.Object, out num);
            Value = num;
            originalvalue = num;
        }

        public void Add(string headerDisplayName, TriggerComboItem item) { }

        bool ITriggerControl.Change
        {
            // Exact comparison of doubles: any edit to a different value counts as a change.
            get { return originalvalue != Value; }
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
                    // Invalidating the parent makes it repaint the area the box covered or
                    // uncovered.
                    Parent.Invalidate();
                }
            }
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
                // Builds a fresh entry on every read from the current value, with its text
                // formatted in the invariant culture.
                return new TriggerComboItem(link, Value, Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        int ITriggerControl.IndexOf(object value)
        {
            return -1;
        }

        Control ITriggerControl.Parent
        {
            get { return Parent; }
        }
    }
}
