/*
 * Implements a button that opens a popup list of items below itself and reports the item the user
 * picks. OnClick and the DroppedDown setter show or hide a DropDownPopup according to Down, and
 * the Popup property creates that popup on first use. Items are staged in a DropDownCollection
 * through BeginAddListItems and AddListItem, and EndAddListItems hands them to the popup as one
 * group. A chosen item flows from the item to the popup and into DoSelect, which raises
 * SelectionChange, closes the popup and refocuses the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing.Drawing2D;

namespace Zaldaren.Windows.Forms;

[ToolboxItem(true)]
public sealed class DropDownButton : BaseButton, IDropDownPopupOwner
{
    /// <summary>
    /// Holds the staged items; EndAddListItems copies them into the popup's view.
    /// </summary>
    internal DropDownCollection collection = new DropDownCollection();
    private DropDownPopup popup;
    private int popupheight = 138;
    private int popupwidth = 184;
    private bool drawblock = true;
    private bool drawarrow = true;

    /// <summary>
    /// Reading this creates and wires the popup on first access, so any member that uses it, HideUI
    /// included, brings a popup into existence. Members that use the field directly leave it
    /// uncreated.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    private DropDownPopup Popup
    {
        get
        {
            CheckPopUp();
            return popup;
        }
    }

    /// <summary>
    /// Leaves 4 pixels on the left, top and bottom and 13 on the right for the arrow. A 100x30
    /// client area gives (4, 4, 83, 22).
    /// </summary>
    public Rectangle BlockRectangle => new Rectangle(ClientRectangle.Left + 4, ClientRectangle.Top + 4, ClientRectangle.Width - 17, ClientRectangle.Height - 8);

    public Rectangle TextRectangle => BlockRectangle;

    /// <summary>
    /// Centres the image in the width left of the 12-pixel arrow strip. A 100x30 button with a
    /// 16x16 image puts it at (36, 7).
    /// </summary>
    private Rectangle ImageRectangle => new Rectangle(((Width - 12 - Image.Width) / 2), ((Height - Image.Height) / 2), Image.Width, Image.Height);

    /// <summary>
    /// Later checks override earlier ones, so the priority is mouse pressed, then Down, then
    /// hovered. The factor of 22 turns that into column 0, 22, 44 or 88, which DoDrawBlock samples
    /// for its border colour.
    /// </summary>
    private int ImageOffset
    {
        get
        {
            var offset = 0;
            if (Zaldaren.Configuration.IDE.DesignMode)
            {
                offset = 0;
            }

            if (IsMouseInControl)
            {
                offset = 1;
            }

            if (Down)
            {
                offset = 2;
            }

            if (IsMouseDown)
            {
                offset = 4;
            }

            return 22 * offset;
        }
    }
    /// <summary>
    /// Uses the field, not Popup, so before the popup exists the getter returns 44 and an assigned
    /// value is dropped; ItemWidth behaves the same way.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int ItemHeight
    {
        get => popup != null ? popup.ItemHeight : 44;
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
        get => popup != null ? popup.ItemWidth : 44;
        set
        {
            if (popup != null)
            {
                popup.ItemWidth = value;
            }
        }
    }

    public DropDownButton()
    {
        FlatStyle = FlatStyle.Flat;
    }
    /// <summary>
    ///     Handles the <see cref="Control.Paint" /> event.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(PaintEventArgs e)
    {
        DoDrawFrame(e.Graphics);
        DoDrawBlock(e.Graphics);
        if (DrawArrow)
        {
            DoDrawArrow(e.Graphics);
        }
    }
        
    /// <summary>
    /// Without an image, a diagonal gradient from white to the end colour fills the block when
    /// DrawBlock is on; with an image, the image replaces the gradient. The outline is drawn 1
    /// pixel inside the block in a colour sampled from BitMap. Text is drawn only when DrawBlock is
    /// off, since DrawText is its inverse.
    /// </summary>
    private void DoDrawBlock(Graphics g)
    {
        var drawrect = BlockRectangle;

        var endcolor = Enabled ? Color.FromArgb(80, 104, 160) : Color.Gray;

        if (Image == null)
        {
            if (DrawBlock)
            {
                using (var opacitybrush = new LinearBrush(drawrect, Color.White, endcolor, LinearGradientMode.ForwardDiagonal))
                {
                    g.FillRectangle(opacitybrush.Brush, drawrect);
                }
            }
        }
        else
        {
            DoDrawBlockImage(g);
        }

        drawrect.Inflate(-1, -1);

        if (DrawBlock)
        {
            using (var pen = new Pen(BitMap.GetPixel(ImageOffset, 5)))
            {
                g.DrawRectangle(pen, drawrect);
            }
        }

        if (DrawText)
        {
            DoDrawText(g, TextRectangle);
        }
    }

    /// <summary>
    /// Draws a downward triangle as three centred rows of 5, 3 and 1 pixels, leaving 5 pixels clear
    /// at the right edge. For a 30-pixel-high button the rows sit at y 13, 14 and 15. The darker
    /// fill marks hover or Down.
    /// </summary>
    private void DoDrawArrow(Graphics g)
    {
        SolidBrush b = null;

        if (IsMouseInControl | Down)
        {
            b = new SolidBrush(Color.FromArgb(66, 66, 66));
        }
        else
        {
            b = new SolidBrush(Color.FromArgb(124, 124, 124));
        }

        var vcenter = (ClientRectangle.Height / 2) - 2;

        g.FillRectangle(b, ClientRectangle.Width - 10, vcenter, 5, 1);
        g.FillRectangle(b, ClientRectangle.Width - 9, vcenter + 1, 3, 1);
        g.FillRectangle(b, ClientRectangle.Width - 8, vcenter + 2, 1, 1);

        b.Dispose();
    }

    /// <summary>
    /// With no arrow the image is centred in the whole control; with the arrow it uses
    /// ImageRectangle, which keeps the arrow strip clear.
    /// </summary>
    private void DoDrawBlockImage(Graphics g)
    {
        if (!DrawArrow)
        {
            g.DrawImage(Image, new Rectangle(((Width - Image.Width) / 2), ((Height - Image.Height) / 2), Image.Width, Image.Height), 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel);

            return;
        }
        g.DrawImage(Image, ImageRectangle, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel);
    }

    /// <summary>
    /// Down is cleared only when IsMouseDown is not set; while it is set, Down is left unchanged.
    /// </summary>
    private void popup_PopupCancel(object sender, PopupCancelEventArgs e)
    {
        if (IsMouseDown)
        {
            return;
        }

        Down = false;
    }

    /// <summary>
    /// Follows the same rule as popup_PopupCancel.
    /// </summary>
    private void popup_PopupClosed(object sender, PopupClosedEventArgs e)
    {
        if (IsMouseDown)
        {
            return;
        }

        Down = false;
    }

    /// <summary>
    /// Always true, and the setter forces the base value to true whatever is passed. OnClick opens
    /// the popup only when Down is set.
    /// </summary>
    public override bool AllowDown
    {
        get => true;
        set => base.AllowDown = true;
    }

    /// <summary>
    /// Acts on Down as it stands after base.OnClick: when set it opens the popup, when clear it
    /// closes it.
    /// </summary>
    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);
        if (Down)
        {
            ShowUI();
        }
        else
        {
            HideUI();
        }
    }

    public event EventHandler BeforePopup;

    private void OnBeforePopup(EventArgs e)
    {
        if (BeforePopup != null)
        {
            BeforePopup.Invoke(this, e);
        }
    }

    /// <summary>
    /// Raises BeforePopup before anything is sized or shown. It then resets the height to
    /// PopUpHeight each time, which undoes any shortening from an earlier opening.
    /// </summary>
    private void ShowUI()
    {
        OnBeforePopup(EventArgs.Empty);
        Popup.Height = PopUpHeight;

        // Opens below the button. If the popup would pass the screen bottom it flips above, and is
        // shortened when it would then go above the screen top.
        var screen = Screen.FromControl(this);
        // For a 30-pixel button whose bottom is at screen y 1000, a 138-pixel popup on a
        // 1080-pixel screen would end at 1138. It therefore moves to 1000 - 30 - 138 = 832, just
        // above the button. Horizontally, the popup is pulled left until its right edge meets the
        // screen's right edge.
        var popuppt = PointToScreen(new Point(0, Height));

        if (popuppt.Y + Popup.Height > screen.Bounds.Bottom)
        {
            popuppt.Y -= Height + Popup.Height;

            if (popuppt.Y < screen.Bounds.Top)
            {
                Popup.Height -= screen.Bounds.Top - popuppt.Y;
                popuppt.Y = screen.Bounds.Top;
            }
        }

        if (popuppt.X + Popup.Width > screen.Bounds.Right)
        {
            popuppt.X = screen.Bounds.Right - Popup.Width;
        }

        Zaldaren.Windows.Forms.Popup.Show(Popup, FindForm(), popuppt);
    }

    /// <summary>
    /// Closes the popup if it is visible and clears Down in every case. Reading Popup here creates
    /// the popup if it does not exist yet.
    /// </summary>
    private void HideUI()
    {
        if (Popup.Visible)
        {
            Popup.CancelPopup();
        }

        Down = false;
    }

    /// <summary>
    /// Setting this repaints and then shows or hides the popup, even when the value is unchanged.
    /// Setting true again therefore raises BeforePopup again and repositions the popup.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DroppedDown
    {
        get => Down;
        set
        {
            Down = value;
            Invalidate();
            if (Down)
            {
                ShowUI();
            }
            else
            {
                HideUI();
            }
        }
    }

    /// <summary>
    /// Points the item at the popup, creating the popup, so that picking the item reaches DoSelect.
    /// An item already in the list keeps its index and is not added twice. The item appears only
    /// after EndAddListItems.
    /// </summary>
    public int AddListItem(DropDownListItem item)
    {
        item.owner = Popup;
        return collection.Add(item);
    }

    /// <summary>
    /// Clears the popup's view only if the popup exists, without creating one.
    /// </summary>
    public void ClearList()
    {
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

    /// <summary>
    /// Copies the whole collection into the popup as one unnamed group.
    /// </summary>
    public void EndAddListItems()
    {
        Popup.AddGroup(string.Empty, collection);
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Count => collection.Count;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public System.Collections.IList Items => collection;
    /// <summary>
    /// Assigning an unchanged value does nothing. A new value is applied to the popup at once,
    /// which creates the popup if needed; PopUpWidth works the same way.
    /// </summary>
    public int PopUpHeight
    {
        get => popupheight;
        set
        {
            if (popupheight != value)
            {
                popupheight = value;
                Popup.Height = popupheight;
            }
        }
    }

    public int PopUpWidth
    {
        get => popupwidth;
        set
        {
            if (popupwidth != value)
            {
                popupwidth = value;
                Popup.Width = popupwidth;
            }
        }
    }

    /// <summary>
    /// Builds the popup once, hooks the close and cancel handlers that reset Down, and sizes the
    /// popup from PopUpWidth and PopUpHeight.
    /// </summary>
    private void CheckPopUp()
    {
        if (popup == null)
        {
            popup = new DropDownPopup(this);
            popup.PopupClosed += popup_PopupClosed;
            popup.PopupCancel += popup_PopupCancel;
            popup.AutoHide = true;
            popup.ShowTitle = false;
            popup.ShowInTaskbar = false;
            popup.Width = PopUpWidth;
            popup.Height = PopUpHeight;
        }
    }

    public event EventHandler SelectionChange;

    /// <summary>
    /// Handlers of SelectionChange receive the item, not the button, as sender, and the popup is
    /// closed after they run.
    /// </summary>
    public void DoSelect(DropDownListItem item)
    {
        if (SelectionChange != null)
        {
            SelectionChange.Invoke(item, EventArgs.Empty);
        }
        HideUI();
        if (CanFocus)
        {
            Focus();
        }
    }

    public bool DrawBlock
    {
        get => drawblock;
        set
        {
            drawblock = value;
            Invalidate();
        }
    }

    public bool DrawArrow
    {
        get => drawarrow;
        set
        {
            drawarrow = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Inverse of DrawBlock: setting either one sets the other.
    /// </summary>
    public bool DrawText
    {
        get => !DrawBlock;
        set => DrawBlock = !value;
    }
    string IDropDownPopupOwner.Name => Name;
}
