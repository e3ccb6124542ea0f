/*
 * A toolbar button that opens a dropdown of color groups, each with a submenu of color swatches,
 * and shows the chosen color on its face. Setting ColorProvider rebuilds the menu: old items are
 * disposed, provider groups are matched case-insensitively to the player color group definitions,
 * sorted, and turned into items whose Tags carry the provider's group and color objects. The first
 * color of the first group is then selected. Selecting an item sets the text to "Group >> Color",
 * repaints the swatch and raises SelectedItemChanged. Clicking opens the menu below the button.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.PlayerProperties
{
    public abstract class NamedColorMenuButton : MetroToolButton
    {
        /// <summary>
        /// Layout in pixels: the 15 by 15 swatch sits 8 px from the left edge, and text starts 32
        /// px in with 16 px kept clear on the right.
        /// </summary>
        private const int ImageLeftMarginPixels = 8;
        private const int ImageWidthPixels = 15;
        private const int ImageHeightPixels = 15;
        private const int ImageBorderWidthPixels = 1;
        private const int TextRectangleLeftMarginPixels = 32;
        private const int TextRectangleRightMarginPixels = 16;

        // ReSharper disable once InconsistentNaming
        private static readonly Color ImageBorderColor = Color.FromArgb(197, 197, 197);

        private IColorMenuColorProvider colorProvider;
        private readonly List<PlayerColorGroupDef> colorGroupDefinitions;
        protected readonly CommandContextMenuStrip contextMenuStrip;
        /// <summary>
        /// Backing field. DisposeMenuItems writes it directly, so clearing the menu neither updates
        /// the text nor raises SelectedItemChanged.
        /// </summary>
        private ToolStripItem selectedItem;

        public event EventHandler SelectedItemChanged;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IColorMenuColorProvider ColorProvider
        {
            private get => colorProvider;
            // Any non-null value rebuilds the whole menu, even if it is the same provider again.
            // Assigning null keeps the existing items.
            set
            {
                colorProvider = value;
                if (ColorProvider != null)
                {
                    LoadColorMenuItems();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<PlayerColorGroupDef> PlayerColorGroupDefinitions => colorGroupDefinitions;

        protected CommandContextMenuStrip CommandContextMenuStrip => contextMenuStrip;

        /// <summary>
        /// For example, a 200 px wide button gives a text rectangle at x 32 that is 200 - 48 = 152
        /// px wide.
        /// </summary>
        protected virtual Rectangle TextRectangle => new Rectangle(TextRectangleLeftMarginPixels, 0,
            ClientRectangle.Width - (TextRectangleLeftMarginPixels + TextRectangleRightMarginPixels), ClientRectangle.Height);

        public ToolStripItem SelectedItem
        {
            get => selectedItem;
            protected set
            {
                // Order matters: text first, then repaint, then the event, so handlers see the
                // updated text. The value must be non-null and have an OwnerItem, because
                // UpdateButtonText reads both.
                selectedItem = value;
                UpdateButtonText();
                Invalidate();
                NotifySelectedItemChanged();
            }
        }

        protected NamedColorMenuButton(List<PlayerColorGroupDef> colorGroupDefinitions)
        {
            this.colorGroupDefinitions = colorGroupDefinitions;
            InitializeComponent();
            ShowDropArrow = true;
            TextAlign = ContentAlignment.MiddleLeft;
            // The strip is created here and not by the designer container, so Dispose releases it
            // separately.
            contextMenuStrip = new CommandContextMenuStrip();
        }

        protected virtual void LoadColorMenuItems()
        {
            // Clear, then populate, then select. SetDefaultSelection reads the items that
            // PopulateMenu built, and subclasses can hook into PopulateMenu.
            ClearMenu();
            PopulateMenu();
            SetDefaultSelection();
        }

        protected virtual void ClearMenu()
        {
            DisposeMenuItems();
        }

        private void DisposeMenuItems()
        {
            // The items are copied before Items is cleared, so they can still be disposed
            // afterwards. Child images are disposed explicitly because CreateColorItemImage
            // creates a new bitmap for every color.
            var items = contextMenuStrip.Items.OfType<ToolStripItem>().ToList();
            contextMenuStrip.Items.Clear();
            foreach (var item in items)
            {
                if (item is ToolStripDropDownItem group)
                {
                    foreach (var child in group.DropDownItems.OfType<ToolStripItem>().ToList())
                    {
                        child.Image?.Dispose();
                        child.Dispose();
                    }
                }
                item.Dispose();
            }
            selectedItem = null;
        }

        protected virtual void PopulateMenu()
        {
            List<IPlayerColorGroupDef> colorGroups = new List<IPlayerColorGroupDef>();
            // Provider groups with no matching definition are dropped. Matched definitions get the
            // provider group stored on them, and the definitions are then sorted by their own
            // comparison.
            foreach (IColorMenuColorGroup groupColors in (ColorProvider).Groups)
            {
                //  get the player color group definition
                var groupDef = GetPlayerColorGroupDef(groupColors.Name);
                if (groupDef != null)
                {
                    groupDef.Group = groupColors;
                    colorGroups.Add(groupDef);
                }
            }

            //  sort the list by description
            colorGroups.Sort();

            //  add the color groups
            foreach (var colorGroup in colorGroups)
            {
                // The group's Tag holds the provider group object. FilteredNamedColorMenuButton
                // reads its Name from there.
                CommandContextMenuStripItem group = new CommandContextMenuStripItem { Tag = colorGroup.Group, Text = colorGroup.Description };

                // Colors are sorted by their own comparison, on a copy, so the provider's
                // collection is left unchanged.
                foreach (var colorItem in CreatedSortedItemList(colorGroup.Group.ColorItems))
                {
                    var colorItemText = colorItem.Name;

                    try
                    {
                        // When the definition lacks this color, the lookup throws and the raw
                        // color name is used as the text.
                        colorItemText = GetPlayerColorSchemeColor(colorGroup, colorItem.Name).Description;
                    }
                    catch (InvalidOperationException)
                    {
                        // if this exception has occurred then this player version is not up to date with the frame definition.
                    }

                    // A click selects the clicked item through the SelectedItem setter, which
                    // updates the text and raises the event.
                    CommandContextMenuStripItem item = new CommandContextMenuStripItem(
                        (s, _) => { SelectedItem = s as ToolStripMenuItem; })
                    {
                        Tag = colorItem, Text = colorItemText, Image = CreateColorItemImage(colorItem)
                    };
                    group.DropDownItems.Add(item);
                }

                contextMenuStrip.Items.Add(group);
            }
        }

        /// <summary>
        /// Get the player color group definition Name matching the specified Name
        /// </summary>
        /// <param name="groupName"></param>
        /// <returns>Returns the matching PlayerColorGroupDef or null if one could not be found</returns>
        private IPlayerColorGroupDef GetPlayerColorGroupDef(string groupName)
        {
            // Case-insensitive invariant match. The first matching definition wins, and null means
            // the provider group is skipped.
            return PlayerColorGroupDefinitions.Find(group => group.Name.Equals(groupName, StringComparison.InvariantCultureIgnoreCase));

        }

        /// <summary>
        /// Get the player color group definition color Name matching the specified Name
        /// </summary>
        /// <param name="group"></param>
        /// <param name="colorName"></param>
        /// <returns>Returns the matching PlayerColorDef</returns>
        /// <exception cref="InvalidOperationException">If the color cannot be found in the PlayerColorGroupDefinitions</exception>
        private IPlayerColorDef GetPlayerColorSchemeColor(IPlayerColorGroupDef group, string colorName)
        {
            // Unlike the group lookup, color names must match exactly, case included.
            return group.Colors.FirstOrDefault(color => color.Name == colorName) ?? throw new InvalidOperationException("Color does not exist in Frame Definition");
        }

        protected virtual void SetDefaultSelection()
        {
            // Only the first color of the first group is selected. If the menu is empty, or the
            // first group has no colors, the selection stays null.
            if (contextMenuStrip.Items.Count > 0)
            {
                if (contextMenuStrip.Items[0] is ToolStripDropDownItem dropDown && dropDown.DropDownItems.Count > 0)
                {
                    SelectedItem = dropDown.DropDownItems[0];
                }
            }
        }

        private static IEnumerable<IColorMenuColorGroup> CreatedSortedGroupList(IEnumerable<IColorMenuColorGroup> groups)
        {
            List<IColorMenuColorGroup> sortedList = new List<IColorMenuColorGroup>(groups);
            sortedList.Sort();
            return sortedList;
        }

        private static IEnumerable<IColorMenuColorItem> CreatedSortedItemList(IEnumerable<IColorMenuColorItem> colorItems)
        {
            List<IColorMenuColorItem> sortedList = new List<IColorMenuColorItem>(colorItems);
            sortedList.Sort();
            return sortedList;
        }

        protected virtual void UpdateButtonText()
        {
            ToolStripItem toolStripItem = SelectedItem;

            // For example, group "Accent" and color "Blue" give the text "Accent >> &Blue", while
            // the tooltip shows just "Blue".
            string groupText = toolStripItem.OwnerItem.Text;
            if (!string.IsNullOrEmpty(groupText))
            {
                groupText = groupText + " >> ";
            }

            Text = groupText + @"&" + toolStripItem.Text;
            Tooltip = toolStripItem.Text;
        }

        private void ShowMenu()
        {
            // The menu opens at the button's bottom-left corner, directly under it.
            contextMenuStrip.Show(this, new Point(0, Height));
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ShowMenu();
        }

        protected override Rectangle GetImageRectangle(Graphics g, Rectangle bounds, int width, int height)
        {
            // The swatch is centred vertically. For example, a 25 px tall button gives y = (25 -
            // 15) / 2 = 5.
            return new Rectangle(ImageLeftMarginPixels, (Height - ImageHeightPixels) / 2, ImageWidthPixels, ImageHeightPixels);
        }

        protected override void PaintText(Graphics graphics, Rectangle bounds)
        {
            // Applies the same margins as TextRectangle, but to the bounds passed in.
            bounds.X += TextRectangleLeftMarginPixels;
            bounds.Width -= TextRectangleLeftMarginPixels + TextRectangleRightMarginPixels;
            MetroRenderer.DrawText(graphics, Text, Font, bounds, ForeColor, CreateTextFormatFlags());
        }

        public Image SelectedImage
        {
            get
            {
                if (SelectedItem is not CommandContextMenuStripItem colorItem)
                    return null;

                return colorItem.Image;
            }
        }

        protected override void PaintImage(Graphics graphics, Rectangle bounds, Image image)
        {
            // Ignores the image passed in and always draws the selected swatch. SelectedImage is
            // null when nothing is selected.
            base.PaintImage(graphics, bounds, SelectedImage);
        }

        public static Image CreateColorItemImage(IColorMenuColorItem colorItem)
        {
            // A fill with no colors returns this bitmap without any painting.
            Bitmap image = new Bitmap(ImageWidthPixels, ImageHeightPixels, PixelFormat.Format24bppRgb);
            IColorMenuColorFill fill = colorItem.Fill;

            if (fill.Colors.Count <= 0)
            {
                return image;
            }

            Color color1 = fill.Colors[0].Color;
            // A second fill color switches the swatch from a solid fill to a vertical gradient.
            Color color2 = fill.Colors.Count > 1 ? fill.Colors[1].Color : Color.Empty;

            using (Graphics graphics = Graphics.FromImage(image))
            {
                // The whole bitmap is filled with the frame gray first. The fills below are inset
                // by 1 px, so a 15 by 15 swatch gets a 13 by 13 interior at (1,1).
                using (var borderBrush = new SolidBrush(ImageBorderColor))
                    graphics.FillRectangle(borderBrush, 0, 0, image.Width, image.Height);

                if (color2 != Color.Empty)
                {
                    using LinearBrush gradientBrush = new LinearBrush(
                        new Rectangle(0, 0, image.Width, image.Height),
                        color1, color2, LinearGradientMode.Vertical);
                    // The gradient brush spans the full bitmap, while only the inner rectangle is
                    // painted.
                    graphics.FillRectangle(gradientBrush.Brush, ImageBorderWidthPixels, ImageBorderWidthPixels, image.Width - (2 * ImageBorderWidthPixels), image.Height - (2 * ImageBorderWidthPixels));
                }
                else
                {
                    using (var fillBrush = new SolidBrush(color1))
                        graphics.FillRectangle(fillBrush, ImageBorderWidthPixels, ImageBorderWidthPixels, image.Width - (2 * ImageBorderWidthPixels), image.Height - (2 * ImageBorderWidthPixels));
                }
            }
            return image;
        }

        protected virtual void OnSelectedItemChanged(EventArgs e)
        {
            SelectedItemChanged?.Invoke(this, e);
        }

        private void NotifySelectedItemChanged()
        {
            OnSelectedItemChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Searches for a specific color and color group in the dropdown menus,
        /// then sets the selected item to the specific menu item.
        /// </summary>
        /// <remarks>Designed for undo/redo</remarks>
        /// <param name="tempColorGroup">the group the color is located in, null if no group</param>
        /// <param name="tempColorName">the name of the color</param>
        public void SetSelectedColor(string tempColorGroup, string tempColorName)
        {
            // Matching uses the displayed text: the group's description and the color's text, not
            // the Tag names. Each match is assigned and raises SelectedItemChanged, so if several
            // items match the last one stays selected. No match leaves the selection unchanged.
            foreach (var item in contextMenuStrip.Items)
            {
                if (item is not CommandContextMenuStripItem toolStripMenuItem ||
                    toolStripMenuItem.Text != tempColorGroup)
                {
                    continue;
                }

                foreach (var _item in toolStripMenuItem.DropDownItems)
                {
                    if (_item is not CommandContextMenuStripItem subToolStripMenuItem ||
                        subToolStripMenuItem.Text != tempColorName)
                    {
                        continue;
                    }

                    SelectedItem = subToolStripMenuItem;
                }
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && contextMenuStrip != null)
            {
                // Menu items and their swatch bitmaps are disposed before the strip itself.
                DisposeMenuItems();
                contextMenuStrip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
