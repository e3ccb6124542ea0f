/*
 * A ribbon popup whose menu offers picture insertion from a file or from the media library, plus
 * an AI image command only when the subscription feature is available at construction. It also has
 * a Screenshot submenu that reuses the gallery and menu of a ScreenshotRibbonPopup it owns. Before
 * each showing, that screenshot gallery is repopulated.
 */
using System.ComponentModel;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using ElbeLia.Commands;
using ElbeLia.Commands.Ai;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Ribbon.Popups
{
    [DesignTimeVisible(false)]
    public sealed class PictureAndScreenshotRibbonPopup : RibbonPopup
    {
        private ScreenshotRibbonPopup screenshotPopup;
        private RibbonMenu menu;

        public PictureAndScreenshotRibbonPopup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            HideAnimation = PopupAnimation.SlideUp;
            ResizeType = PopupResizeType.ResizeHeight;

            menu = new RibbonMenu();
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("PictureFromFile"), "picture", false));
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("PictureFromMediaLibrary"), "picture", false));

            if (Features.AiAssistantSubscription.IsAvailable())
            {
                menu.Items.Add(new RibbonMenuItem(Command.GetCommand<InsertAiImageCommand>(), "picture", false));
            }

            var screenshotMenu = new RibbonMenuItem(Resources.Screenshot);
            screenshotMenu.Image = SR.GetSharedImage(SharedImages.ScreenClipping);
            screenshotPopup = new ScreenshotRibbonPopup(Command.GetCommand<ScreenClippingCommand>());
            screenshotMenu.Items.Add(screenshotPopup.Gallery);
            screenshotMenu.Items.Add(screenshotPopup.Menu);

            menu.Items.Add(screenshotMenu);
            Items.Add(menu);
        }

        internal ScreenshotRibbonPopup ScreenshotPopup => screenshotPopup;

        public RibbonMenu Menu => menu;

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            screenshotPopup.PopulateGallery();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The owned screenshot popup is disposed before the base disposal.
                screenshotPopup?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
