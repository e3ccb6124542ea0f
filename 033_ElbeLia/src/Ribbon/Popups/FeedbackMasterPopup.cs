/*
 * A popup that hosts the feedback master gallery plus an Edit menu item, and sizes the gallery
 * viewport to fit one to three buttons.
 */
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Runtime;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
   public sealed class FeedbackMasterPopup :
      RibbonPopup<FeedbackMasterGalleryButton, FeedbackMasterPopupData, FeedbackMasterContext>
   {
      private const int GalleryHeight = 152;
      private const int DefaultButtonWidth = 120 + 20;

      private RibbonMenu menu;

      public override void SetViewPortSize()
      {
         var children = Gallery.Items.OfType<FeedbackMasterGalleryButton>().ToArray();

         var defaultItem = children.FirstOrDefault();
         var buttonWidth = defaultItem == null ? DefaultButtonWidth : defaultItem.Width + 8;

         // The viewport width counts 1 to 3 buttons: 5 masters whose first button is 186 wide give
         // 3 × 194 = 582 by 152, while an empty gallery gets one default slot 140 wide.
         Gallery.ViewportSize = new Size((Zaldaren.MathEx.Constrain(children.Length, 1, 3) * buttonWidth), GalleryHeight);
      }

      protected override void InitializeComponent()
      {
         base.InitializeComponent();
         menu = new RibbonMenu();
         menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonFeedbackSlideMasterEdit"),
            "Edit"));
         Items.Add(menu);
      }
   }
}
