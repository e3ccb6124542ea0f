/*
 * A ribbon popup that shows a gallery of direction buttons for a shape's entrance direction and
 * reads and writes the chosen value through the shared static
 * AnimationContext.ShapeEntranceDirection. Before each showing, OnBeforePopup fills the gallery if
 * it is still empty and then marks as current the button whose direction matches that shared
 * value. Because the selection lives in the static context and not in the popup, every instance of
 * the popup sees the same current direction.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    [DesignTimeVisible(false)]
    public sealed class MouseEntranceDirectionPopup : RibbonPopup
    {
        private RibbonPopupGallery gallery;

        public MouseEntranceDirectionPopup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            HideAnimation = PopupAnimation.SlideUp;

            gallery = new RibbonPopupGallery();
            Items.Add(gallery);
            gallery.ViewportSize = new Size(91, 93);
            gallery.Margin = new WidgetEdges(0, 0, -SystemInformation.VerticalScrollBarWidth, 0);
            ResizableGallery = null;
        }

        public RibbonPopupGallery Gallery => gallery;

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            // Populating must come before SetCurrent: on the first showing the gallery has no
            // items, so SetCurrent would have nothing to mark.
            PopulateGallery();
            SetCurrent();
        }

        private void SetCurrent()
        {
            // The foreach casts every gallery item to MouseEntranceDirectionGalleryButton, so any
            // other item type in the gallery would throw InvalidCastException when the popup
            // opens.
            foreach (MouseEntranceDirectionGalleryButton item in gallery.Items)
            {
                item.Current = item.Direction == CurrentDirection;
            }
        }

        public Direction CurrentDirection
        {
            // A null shared value reads as default(Direction), so no stored choice is treated the
            // same as the enum's zero member.
            get => Zaldaren.Design.UI.Ribbon.AnimationContext.ShapeEntranceDirection != null ? Zaldaren.Design.UI.Ribbon.AnimationContext.ShapeEntranceDirection.Value : default;
            set => Zaldaren.Design.UI.Ribbon.AnimationContext.ShapeEntranceDirection = value;
        }

        public void PopulateGallery()
        {
            // Fills only once: any existing item, of any kind, stops the fill, so repeated
            // showings do not duplicate the buttons.
            if (gallery.Items.Count != 0)
            {
                return;
            }
            // The order follows a compass read row by row: top row, then Left, None and Right,
            // then bottom row.
            AddButton(Direction.UpLeft);
            AddButton(Direction.Up);
            AddButton(Direction.UpRight);
            AddButton(Direction.Left);
            AddButton(Direction.None);
            AddButton(Direction.Right);
            AddButton(Direction.DownLeft);
            AddButton(Direction.Down);
            AddButton(Direction.DownRight);
        }

        private void AddButton(Direction direction)
        {
            gallery.Items.Add(new MouseEntranceDirectionGalleryButton(this, direction));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The gallery is released only on the disposing path, and the field is nulled so a
            // second Dispose call skips it.
            if (!disposing || gallery == null)
            {
                return;
            }

            gallery.Dispose();
            gallery = null;
        }
    }
}
