/*
 * Drop-down button that opens a DropDownPopup holding a list of DropDownListItem entries. The
 * popup is created lazily on first access to Popup and sized from PopUpWidth and PopUpHeight.
 * Items are loaded in order: BeginAddListItems clears, AddListItem fills the shared collection,
 * and EndAddListItems hands the whole collection to the popup as one untitled group. When an item
 * is picked, DoSelect raises SelectionChange, hides the popup and returns focus to the button.
 * With DrawBlock set, the button also paints a gradient block or its image.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Drawing2D;

namespace Zaldaren.Windows.Forms.Metro
{
    public sealed class FormDropDownButton : MetroDropDownButton, IDropDownPopupOwner
    {

        /// <summary>
        /// Default popup size in pixels, applied when CheckPopUp creates the popup.
        /// </summary>
        private int popupheight = 138;
        private int popupwidth = 184;


        /// <summary>
        /// Null until CheckPopUp runs; read it through Popup unless creation must be avoided.
        /// </summary>
        private DropDownPopup popup;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public DropDownPopup Popup
        {
            get
            {
                CheckPopUp();
                return popup;
            }
        }

        string IDropDownPopupOwner.Name
        {
            get
            {
                return base.Name;
            }
        }

        /// <summary>
        /// Creates the popup once, with this button as owner, hiding automatically and kept out of
        /// the title bar and taskbar.
        /// </summary>
        private void CheckPopUp()
        {
            if (popup == null)
            {
                popup = new DropDownPopup(this);
                popup.AutoHide = true;
                popup.ShowTitle = false;
                popup.ShowInTaskbar = false;
                popup.Width = PopUpWidth;
                popup.Height = PopUpHeight;
            }
        }

        public int PopUpHeight
        {
            get
            {
                return popupheight;
            }
            set
            {
                // Writing the size goes through Popup, so changing either dimension creates the
                // popup if it does not yet exist.
                if (popupheight != value)
                {
                    popupheight = value;
                    Popup.Height = popupheight;
                }
            }
        }

        public int PopUpWidth
        {
            get
            {
                return popupwidth;
            }
            set
            {
                if (popupwidth != value)
                {
                    popupwidth = value;
                    Popup.Width = popupwidth;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ItemHeight
        {
            get
            {
                // Before the popup exists the getter reports 44, and the setter stores nothing, so
                // a value set at that point is not kept.
                if (popup != null)
                {
                    return popup.ItemHeight;
                }

                return 44;
            }
            set
            {
                if (popup != null)
                {
                    popup.ItemHeight = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ItemWidth
        {
            get
            {
                if (popup != null)
                {
                    return popup.ItemWidth;
                }

                return 44;
            }
            set
            {
                if (popup != null)
                {
                    popup.ItemWidth = value;
                }
            }
        }

        public override void ShowPopup()
        {
            if (this.Popup != null)
            {
                // The popup opens below the button and flips above it when it would pass the
                // bottom of the working area. Example: button top at screen y 900, height 30,
                // popup height 138, working-area bottom 1040; 930 + 138 = 1068 > 1040, so the
                // point moves by -(138 + 30) to y 762, putting the popup's bottom at the button's
                // top.
                var popupHeight = Popup.Bounds.Height;

                Point location = new Point(0, this.Height);
                Point point = this.PointToScreen(location);

                if (point.Y + popupHeight > Screen.GetWorkingArea(this).Bottom)
                {
                    point.Offset(0, -(popupHeight + this.Height));
                }

                this.OnBeforePopup(EventArgs.Empty);
                Zaldaren.Windows.Forms.Popup.Show(this.Popup, this.FindForm(), point);
                this.OnAfterPopup(EventArgs.Empty);
            }
        }

        public override void HidePopup()
        {
            // Cancels the popup only while it is shown; reading Popup here creates it if needed.
            if (this.Popup.Visible)
            {
                this.Popup.CancelPopup();
            }
        }

        bool drawblock = false;

        public bool DrawBlock
        {
            get
            {
                return drawblock;
            }
            set
            {
                // Invalidates so the block is added or removed on the next paint.
                drawblock = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            // Drawn over the base painting: with no Image, a white-to-blue diagonal gradient (gray
            // when disabled) fills BlockRectangle; with an Image, the image is drawn instead.
            if (DrawBlock)
            {
                Rectangle blockRectangle = BlockRectangle;

                Color blockColor = Enabled ? Color.FromArgb(80, 104, 160) : Color.Gray;

                if (Image == null)
                {
                    if (DrawBlock)
                    {
                        using (var lb = new LinearBrush(blockRectangle, Color.White, blockColor, LinearGradientMode.ForwardDiagonal))
                        {
                            pevent.Graphics.FillRectangle(lb.Brush, blockRectangle);
                        }
                    }
                }
                else
                {
                    DoDrawBlockImage(pevent.Graphics);
                }
            }

        }
        /// <summary>
        /// Centres the image in the width minus 12 pixels, leaving room on the right. Example:
        /// width 60 and image width 16 give x = (60 - 12 - 16) / 2 = 16.
        /// </summary>
        private Rectangle ImageRectangle
        {
            get
            {
                return new Rectangle(
                    (this.Width - 12 - Image.Width) / 2,
                    (this.Height - Image.Height) / 2,
                    Image.Width,
                    Image.Height);
            }
        }
        /// <summary>
        /// Inset 4 pixels at left, top and bottom and 20 at right. Example: a 80 by 30 client area
        /// gives (4, 4, 56, 22).
        /// </summary>
        public Rectangle BlockRectangle
        {
            get
            {
                return new Rectangle(
                  this.ClientRectangle.Left + 4,
                  this.ClientRectangle.Top + 4,
                  this.ClientRectangle.Width - 24,
                  this.ClientRectangle.Height - 8);
            }
        }

        private void DoDrawBlockImage(Graphics g)
        {
            // Without a drop arrow the image is centred in the full control width.
            if (!ShowDropArrow)
            {
                g.DrawImage(Image,
                   new Rectangle(
                       (this.Width - Image.Width) / 2,
                       (this.Height - Image.Height) / 2,
                       Image.Width,
                       Image.Height),
                   0, 0, Image.Width, Image.Height,
                   GraphicsUnit.Pixel);
                return;
            }
            g.DrawImage(Image,
                  ImageRectangle,
                  0, 0, Image.Width, Image.Height,
                  GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Shared with the popup through EndAddListItems, so Items and Count reflect what the popup
        /// was given.
        /// </summary>
        internal DropDownCollection collection = new DropDownCollection();

        #region manage items

        public int AddListItem(DropDownListItem item)
        {
            // Reading Popup creates it, so every added item gets a non-null owner; the return
            // value is whatever the collection's Add returns.
            item.owner = this.Popup;
            return collection.Add(item);
        }

        public void ClearList()
        {
            // The popup's view is cleared only if the popup already exists, so clearing never
            // creates it.
            collection.Clear();

            if (popup != null)
            {
                popup.ClearCatalogView();
            }
        }


        public void BeginAddListItems()
        {
            ClearList();
        }

        public void EndAddListItems()
        {
            this.Popup.AddGroup(string.Empty, collection);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int Count
        {
            get
            {
                return collection.Count;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IList Items
        {
            get
            {
                return collection;
            }
        }

        /// <summary>
        /// Raised with the chosen item as sender, not the button.
        /// </summary>
        public event EventHandler SelectionChange;

        /// <summary>
        /// Order matters: handlers see the selection before the popup closes, then focus goes back
        /// to the button when it can take it.
        /// </summary>
        public void DoSelect(DropDownListItem item)
        {
            if (SelectionChange != null)
            {
                SelectionChange(item, EventArgs.Empty);
            }

            this.HidePopup();

            if (this.CanFocus)
            {
                this.Focus();
            }
        }

        #endregion
    }
}
