/*
 * Combo box for picking a player colour scheme from a list that may mix schemes with header or
 * separator items. SelectedScheme selects by scheme name and falls back to the "default" scheme.
 * Selecting a non-scheme item moves the selection on to the next entry. Hovering shows the full
 * name in a tooltip only when it is wider than the box, and several focus and mouse events hide it
 * again.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.PlayerProperties
{
    [ToolboxItem(false)]
    internal sealed class ColorSchemeComboBoxEx : MetroComboBox
    {
        readonly ToolTip toolTip;

        public PlayerColorScheme SelectedScheme
        {
            // Returns null when the selected item is a header or separator rather than a scheme.
            get => SelectedItem as PlayerColorScheme;
            set
            {
                // A null value is treated as a request for the scheme named "Default".
                string name = (value != null) ? value.Name : "Default";

                int index = -1;

                bool found = false;
                
                // index counts every item, including non-scheme entries, so it stays a true
                // position in Items. For example, with [header, "Blue", "Default"] and value null,
                // the match is at index 2.
                foreach (object item in Items)
                {
                    index++;
                    var scheme = item as PlayerColorScheme;

                    if (scheme != null)
                    {
                        if (string.Compare(scheme.Name, name, System.StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            found = true;
                            break;
                        } 
                    }
                }

                // When nothing matches, the same scan is done for "default". If that also fails,
                // index ends on the last item, or stays -1 when Items is empty.
                if (!found)
                {
                    index = -1;
                    foreach (var item in Items)
                    {
                        index++;
                        var scheme = item as PlayerColorScheme;

                        if (scheme != null)
                        {
                            if (string.Compare(scheme.Name, "default", System.StringComparison.OrdinalIgnoreCase) == 0) break;
                        } 
                    }
                }

                
                SelectedIndex = index;
            }
        }

        public ColorSchemeComboBoxEx()
        {
            toolTip = new ToolTip();
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // Header/Separator detection and handling
            if (SelectedIndex != -1 && (Items[SelectedIndex] is PlayerColorScheme) == false)
            {
                int index = SelectedIndex;
                SelectedIndex = index + 1;
            }
        }

        // Simple code to deal with the tooltip
        protected override void OnDropDownClosed(System.EventArgs e)
        {
            toolTip.Hide(this);
            base.OnDropDownClosed(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            toolTip.Hide(this);
            base.OnMouseLeave(e);
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            toolTip.Hide(this);
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Measures the selected item's display text in the control's font. The tooltip appears
        /// only when that width exceeds the control width, offset right of the cursor by the
        /// cursor's width.
        /// </summary>
        protected override void OnMouseHover(System.EventArgs e)
        {
            using (Graphics g = Graphics.FromHwnd(Handle))
            {
                string displayString = GetDisplayString(SelectedItem);
                if (g.MeasureString(displayString, Font).Width > Width)
                {
                    Point pnt = PointToClient(Cursor.Position);
                    toolTip.Show(displayString, this, pnt.X + Cursor.Size.Width, pnt.Y);
                }
                else
                {
                    toolTip.Hide(this);
                }
            }
            base.OnMouseHover(e);
        }

        /// <summary>
        /// Schemes show their Name, and any other item shows its ToString. A null item gives an
        /// empty string.
        /// </summary>
        static string GetDisplayString(object item)
        {
            // Provides the string to display based on the passed in item.
            string str = item?.ToString() ?? string.Empty;

            if (item is PlayerColorScheme)
            {
                PlayerColorScheme scheme = item as PlayerColorScheme;
                str = scheme.Name;
                // A scheme whose file is missing from disk gets an extra resource text appended to
                // its name.
                if (File.Exists(scheme.Filename) == false)
                {
                    str += Resources.Properties.Resources.PlayerPropertiesInProjectMenuText;
                }
            }
            return str;
        }
    }
}
