/*
 * Gallery data for one master slide, exposing its id, name and size along with a thumbnail picked
 * to match the current slide's layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Design;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
   public sealed class FeedbackMasterPopupData : IRibbonGalleryButtonContent
   {
      public Guid Id => MasterSlide.Guid;

      public Image Image
      {
         get
         {
            // returns a thumbnail for the correct layout to show the master in its current usage
            var currentSlideRole = ProjectProvider.CurrentSlideBase?.Layout?.Role;
            // A current slide with a feedback layout role shows the master's matching layout.
            // Otherwise the "Correct" layout is used, and if the master has no layout with that
            // role, the master itself is thumbnailed.
            var thumbnailRole = Zaldaren.DataModel.Design.Slides.CommonRole.FeedbackLayoutRoles.Contains(currentSlideRole)
               ? currentSlideRole
               : "Correct";

            var correctLayout = MasterSlide.Layouts.Find(layout => layout.Role == thumbnailRole);

            return (correctLayout ?? (ISlideBase) MasterSlide).GetThumbnail(300, MasterSlide.Guid)?.Image;
         }
      }


      public Size Size => MasterSlide.Size;

      public string Text => MasterSlide.Name;

      public IMasterSlide MasterSlide { get; }

      public bool IsNew { get; }

      public FeedbackMasterPopupData(IMasterSlide masterSlide, bool isNew = false)
      {
         MasterSlide = masterSlide;
         IsNew = isNew;
      }
   }
}
