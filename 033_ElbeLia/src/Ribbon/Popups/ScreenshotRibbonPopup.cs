using System;
using System.Drawing;
using Zaldaren.Runtime.Remoting;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Commands;

namespace ElbeLia.Ribbon.Popups
{
    /// <summary>
    /// Screenshot submenu: a gallery of the open windows' screenshots and a menu with the screen
    /// clipping command. Picking a window or finishing a clipping raises ScreenshotSelected.
    /// </summary>
    internal sealed class ScreenshotRibbonPopup : RibbonPopup
    {
        private RibbonPopupGallery gallery;
        private RibbonMenu menu;

        public event ScreenshotSelectedEventHandler ScreenshotSelected;

        public ScreenshotRibbonPopup(ScreenClippingCommand screenClippingCommand)
        {
            gallery = new RibbonPopupGallery();
            gallery.ViewportSize = new Size(340, 130);

            menu = new RibbonMenu();
            menu.Items.Add(new RibbonMenuItem(screenClippingCommand));
            screenClippingCommand.ScreenshotSelected += (_, e) => OnScreenshotSelected(e);
        }

        public RibbonPopupGallery Gallery => gallery;

        public RibbonMenu Menu => menu;

        /// <summary>
        /// Refills the gallery with one button per open top-level window whose screenshot can be taken.
        /// </summary>
        public void PopulateGallery()
        {
            for (int i = gallery.Items.Count - 1; i >= 0; i--)
            {
                gallery.Items[i].Dispose();
            }

            gallery.Items.Clear();

            foreach (Window window in new Zaldaren.Runtime.Remoting.Windows().Items)
            {
                Image screenshot = window.GetScreenShot();
                if (screenshot == null)
                {
                    continue;
                }

                var button = new ScreenshotGalleryButton(window.Text, screenshot);
                button.Activate += (_, _) => OnScreenshotSelected(new ScreenshotSelectedEventArgs(new Bitmap(button.Screenshot)));
                gallery.Items.Add(button);
            }
        }

        private void OnScreenshotSelected(ScreenshotSelectedEventArgs e)
        {
            ScreenshotSelected?.Invoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                gallery?.Dispose();
                gallery = null;
                menu?.Dispose();
                menu = null;
            }
        }

        /// <summary>
        /// A window's screenshot, titled with the window's text; it owns the image.
        /// </summary>
        private sealed class ScreenshotGalleryButton : RibbonGalleryButton
        {
            public ScreenshotGalleryButton(string text, Image screenshot) : base(text)
            {
                Screenshot = screenshot;
                Image = screenshot;
            }

            public Image Screenshot { get; private set; }

            protected override void Dispose(bool disposing)
            {
                if (disposing && Screenshot != null)
                {
                    Screenshot.Dispose();
                    Screenshot = null;
                }

                base.Dispose(disposing);
            }
        }
    }
}
