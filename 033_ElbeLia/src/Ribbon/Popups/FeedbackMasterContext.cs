/*
 * Fills a gallery with the current project's feedback masters and keeps their thumbnails in step
 * with that project. CreateItems clears the gallery, adds a heading and one button per master
 * slide whose role is "Feedback", sizes the viewport, and then attaches to the project's disposing
 * and size events. A size change clears the cached thumbnails of those masters and of the
 * accessible feedback master. Disposal detaches both handlers, drops the project and empties the
 * remembered gallery.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Commands;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
   public sealed class FeedbackMasterContext : IGalleryContext<FeedbackMasterGalleryButton>
   {
      private IProject project;

      /// <summary>
      /// No item is marked selected, because Guid.Empty is always returned.
      /// </summary>
      public Guid SelectedItemId => Guid.Empty;

      private IProject Project
      {
         set
         {
            // Assigning the same project again leaves the handlers as they are, so repeated
            // CreateItems calls for one project never subscribe twice.
            if (project != value)
            {
               if (project != null)
               {
                  project.Disposing -= project_Disposing;

                  project.ProjectSizeChanged -= project_SizeChanged;
               }

               project = value;

               if (project != null)
               {
                  project.Disposing += project_Disposing;

                  project.ProjectSizeChanged += project_SizeChanged;
               }
            }
         }
      }

      private void project_SizeChanged(object sender, EventArgs e)
      {
         AccessibleFeedbackMasterProvider.AccessibleFeedbackMaster?.ClearThumbnail(false);
         foreach (var feedbackMaster in ((Project) StoryFile.CurrentProject).DefaultTheme.MasterSlides.Where(master => master.Role == "Feedback"))
         {
            feedbackMaster.ClearThumbnail(false);
         }
      }

      /// <summary>
      /// Both the Disposing handler and the size handler are detached from the old project here.
      /// </summary>
      private void project_Disposing(object sender, EventArgs e)
      {
         if (project != null)
         {
            project.Disposing -= project_Disposing;
            project.ProjectSizeChanged -= project_SizeChanged;
            project = null;
         }
         // The handlers are attached only after CreateItems has stored Gallery, so it is set by
         // the time this runs.
         Gallery.ClearItems();
         AccessibleFeedbackMasterProvider.AccessibleFeedbackMaster?.ClearThumbnail(false);
      }

      private IGallery<FeedbackMasterGalleryButton> Gallery { get; set; }

      public bool CreateItems(IGallery<FeedbackMasterGalleryButton> gallery,
         GalleryLoadReason reason, bool isEmpty)
      {
         gallery.ClearItems();

         gallery.AddHeading(Resources.FeedbackMaster);

         Gallery = gallery;

         var project = StoryFile.CurrentProject;
         // With no project open the gallery keeps only the heading, and the project subscription
         // is left unchanged.
         if (project == null) return true;

         foreach (var feedbackMaster in ((Project) StoryFile.CurrentProject).DefaultTheme.MasterSlides.Where(master => master.Role == "Feedback"))
         {
            gallery.AddItem(new FeedbackMasterGalleryButton(gallery, Command.GetCommand<RibbonApplyFeedbackMasterCommand>(), new FeedbackMasterPopupData(feedbackMaster)));
         }

         gallery.SetViewPortSize();

         Project = StoryFile.CurrentProject;
         return true;
      }
   }
}
