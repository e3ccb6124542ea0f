/*
 * Builds the team slides browser by wiring one shared set of selections, updateables, settings and
 * manifest-backed filters into a TeamSlidesBrowserModel. The two public browser entry points
 * differ only in the display mode combo box and accept button they supply, and both delegate to
 * the private Create. Create first builds the objects that many components share: an item
 * selection, a folder selection and their Updateables. It then builds the item list, the folder
 * radio buttons and the preview on top of them. The disposable parts are bundled into the returned
 * model, so they live as long as the model does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;
using Zaldaren.ContentLibrary.ViewModel.Properties;
using Zaldaren.Doubles.IO;
using Zaldaren.Model.Licensing;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;
using ITeamSlides = Zaldaren.ThreeSixty.Model.ITeamSlides;
using LibraryResources = Zaldaren.ContentLibrary.Resources.Properties.Resources;

namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides
{
   public sealed class DependencyInjector : IDependencyInjector
   {
      public ITeamSlidesBrowserModel CreateForNewProject(ITeamSlidesManifest teamSlidesManifest, ConnectionStatus connectionStatus)
      {
         // The new-project browser gets a NullDisplayModeComboBox, and its factory ignores the
         // folder selection it is handed. Its accept button builds a project from the selected
         // item.
         return Create(teamSlidesManifest, connectionStatus, itemSelection => new NullDisplayModeComboBox(), (executer, colorTable, itemSelection) => new CreateProjectFromTeamSlidesAcceptButton(executer, colorTable, itemSelection, teamSlidesManifest));
      }

      public ITeamSlidesBrowserModel CreateForInsertSlides(ITeamSlidesManifest teamSlidesManifest, ConnectionStatus connectionStatus)
      {
         // The insert-slides browser gets a real combo box. The combo box receives the folder
         // selection and a delegate that is true while the Deleted Projects folder is among the
         // selected folders.
         return Create(teamSlidesManifest, connectionStatus, folderSelection => new DisplayModeComboBox(() => folderSelection.Current.Contains(DeletedProjectsFolderId), folderSelection), (executer, colorTable, itemSelection) => new InsertTeamSlidesAcceptButton(executer, colorTable, itemSelection, teamSlidesManifest));
      }

      public ITeamSlidesBatchDownloader Create(ITeamSlides teamSlides, IEnumerable<ITeamTemplate> teamTemplates)
      {
         return new BatchDownloader(teamSlides, teamTemplates);
      }

      private static ITeamSlidesBrowserModel Create(ITeamSlidesManifest teamSlidesManifest, ConnectionStatus connectionStatus, Func<ISelection<string>, IDisplayModeComboBox> displayModeComboBoxFactory, Func<IExecuter, IMetroColorTable, ISelection<string>, IAcceptButton> acceptButtonFactory)
      {
         // Services are resolved from the static container on every call, so the container must be
         // configured before any browser is created.
         var teamSlides = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ThreeSixty.Model.ITeamSlides>();
         string userId = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IIdentification>().UserId;
         bool isTeamAdmin = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ILicensor>().IsTeamAdmin;
         CacheKeyCalculator cacheKeyCalculator = new CacheKeyCalculator();
         Updateable itemsUpdateable = new Updateable();
         // Item selection and folder selection are separate instances, and almost every component
         // built below shares one or both of them.
         Selection itemSelection = new Selection();
         Updateable foldersUpdateable = new Updateable();
         Selection folderSelection = new Selection();

         Enableable<string> enableableItemSelection = new Enableable<string>(itemSelection);
         Internal.TeamSlides.SettingsWrapper settingsWrapper = new Internal.TeamSlides.SettingsWrapper(Settings.Default);
         FileSystemWrapper fileSystemWrapper = new FileSystemWrapper();

         var teamSlidesUsages = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IUsages<ITeamSlide>>();

         // The combo box is built early because the search box, the view options, the folder link
         // label and the item list all depend on it.
         var displayModeComboBox = displayModeComboBoxFactory(folderSelection);
         DisplayModeSelection displayModeSelection = new DisplayModeSelection(displayModeComboBox, itemSelection, teamSlidesManifest);

         TeamSlidesSearchTextBox teamSlidesTextBox = new TeamSlidesSearchTextBox(displayModeComboBox);
         var teamTemplateSearchCriteria = new TeamSlidesSearchCriteria(teamSlidesTextBox, new QueryAnalyzer(), teamSlidesManifest);

         // Ordinal comparison means a user id differing only in case does not count as the owner.
         // For example, a non-admin "ab" cannot see an archived template owned by "AB".
         Func<ITeamTemplate, bool> archivedTemplatePredicate = template => template.Archived && (isTeamAdmin || userId.Equals(template.UserId, StringComparison.Ordinal));
         // && binds tighter than ||, so a template passes in two cases. It passes if it is
         // unarchived and either no folder is selected or its folder is selected. It also passes
         // if archivedTemplatePredicate accepts it and Deleted Projects is selected. With no
         // folder selected, every unarchived template passes and no archived one does.
         // folderSelection.Current is read on each call, not captured here.
         Func<ITeamTemplate, bool> templatePredicate = template => !template.Archived && (!folderSelection.Current.Any() || folderSelection.Current.Contains(template.FolderId)) || archivedTemplatePredicate(template) && folderSelection.Current.Contains(DeletedProjectsFolderId);
         // In Project mode the search criteria filter whole templates. In Slide mode templates are
         // filtered only by folder, and the search is applied to each slide further down.
         Dictionary<DisplayMode, Func<ITeamTemplate, bool>> templatePredicateMap = new Dictionary<DisplayMode, Func<ITeamTemplate, bool>>
         {
            {DisplayMode.Project, template => teamTemplateSearchCriteria.Matches(template) && templatePredicate(template)},
            {DisplayMode.Slide, template => templatePredicate(template)},
         };

         TeamSlidesViewOptions teamSlidesViewOptions = new TeamSlidesViewOptions(teamSlidesManifest, displayModeComboBox, templatePredicateMap);
         EnableableSortingSelection enableableTeamTemplateSortingSelection = new EnableableSortingSelection(Factory.WindowState, teamSlidesViewOptions, enableableItemSelection);
         TextBoxUpdateable searchTextBoxUpdateable = new TextBoxUpdateable(teamSlidesTextBox);
         ZoomLevel zoomLevel = new ZoomLevel(settingsWrapper);
         IWindowSettings windowSettings = WindowSettingsFactory.Value.Create(settingsWrapper, zoomLevel);
         BrowserSettings browserSettings = new BrowserSettings(windowSettings, enableableTeamTemplateSortingSelection, Properties);
         DeleteConfirmation deleteConfirmation = new DeleteConfirmation();
         var messageBoxWrapper = new MessageBoxWrapper();
         var waitCursor = new WaitCursorWrapper();

         AcceptExecuter acceptExecuter = new AcceptExecuter(Factory.WindowState);
         // The preview image and the accept button share acceptExecuter and itemSelection with the
         // item list. Initialize is called only after the preview is fully constructed.
         TeamSlidesItemPreview teamSlidesItemPreview = new TeamSlidesItemPreview(new TeamSlidesItemPreviewImage(itemSelection, new TeamSlidesPreviewImageCachingBitmapPrimitiveProvider(Factory.TeamSlidesCacheFactory, cacheKeyCalculator, teamSlides, fileSystemWrapper, itemSelection), acceptExecuter, enableableItemSelection, Instances.UrlHandler), acceptButtonFactory(acceptExecuter, MetroTheme.ColorTable, itemSelection), itemSelection, Instances.UrlHandler, Instances.InProductContent, new TeamFolderLinkLabel(teamSlidesManifest, displayModeComboBox, itemSelection, folderSelection), teamSlidesManifest.GetTemplate, teamSlidesManifest.GetSlide);
         teamSlidesItemPreview.Initialize();
         // Templates are compared by id, by the template's PublishedAt, and by its last-used value
         // from the usages service.
         var teamTemplateItemComparer = new ItemComparer<string>(enableableTeamTemplateSortingSelection, teamSlidesViewOptions, item => ((ITeamSlidesItem) item).Id, itemId => teamSlidesManifest.GetTemplate(itemId).PublishedAt, itemId => teamSlidesManifest.GetLastUsed(teamSlidesUsages, itemId));
         var teamSlideItemComparer = new TeamSlideItemComparer(enableableTeamTemplateSortingSelection, teamSlidesViewOptions, teamSlidesManifest, teamSlidesUsages);

         // Restoring a template changes both the item list and the folders, so the restore menu
         // item is given this combined notifier rather than a single Updateable.
         ConsolidatedNotifyUpdated itemsAndFoldersNotifyUpdated = new ConsolidatedNotifyUpdated(new Updateable[] { itemsUpdateable, foldersUpdateable });

         // The items come from a delegate, so the manifest and the combo box mode are read each
         // time it is invoked, not once here. The comparer delegate at the end is chosen by the
         // same mode.
         TeamSlidesItems teamSlidesItems = new TeamSlidesItems(() =>
         {
            if (displayModeComboBox.Selected == DisplayMode.Project)
            {
               return teamSlidesManifest.Templates.Where(templatePredicateMap[DisplayMode.Project]).Select(template =>
               {
                  // The delete item is created before the template item. The item's delete
                  // callback and its context menu then share this one instance.
                  DeleteTemplateContextMenuItem deleteTemplateContextMenuItem = new DeleteTemplateContextMenuItem(itemsUpdateable, messageBoxWrapper, deleteConfirmation, waitCursor, teamSlides, teamSlidesManifest, itemSelection, template.Id, userId, isTeamAdmin);
                  TeamTemplateItem item = new TeamTemplateItem(acceptExecuter, new TeamSlidesItemCachingBitmapPrimitiveProvider(Factory.TeamSlidesCacheFactory, cacheKeyCalculator, teamSlides, fileSystemWrapper, template.Id), itemSelection, teamSlides, teamSlidesManifest, template, () => deleteTemplateContextMenuItem.ExecuteAsync(), renameOperation => new Renameable(messageBoxWrapper, itemsUpdateable, renameOperation, LibraryResources.RenameProjectError));
                  // Archived templates offer Restore in place of Rename, and Delete is always the
                  // second entry.
                  item.InitializeContextMenu(new IContextMenuItem[]
                  {
                     template.Archived ? (IContextMenuItem)new RestoreTemplateContextMenuItem(itemsAndFoldersNotifyUpdated, messageBoxWrapper, waitCursor, teamSlides, teamSlidesManifest, template, itemSelection, userId, isTeamAdmin) :
                        new RenameContextMenuItem(item),
                     deleteTemplateContextMenuItem
                  });
                  return item;
               });
            }
            else
            {
               // Slide mode flattens every passing template into its slides and keeps only slides
               // that match the search. Each TeamSlideItem carries both its template and its
               // slide.
               return from template in teamSlidesManifest.Templates.Where(templatePredicateMap[DisplayMode.Slide])
                  from slide in template.Slides
                  select new {template, slide}
                  into obj
                  where teamTemplateSearchCriteria.Matches(obj.slide)
                  select new TeamSlideItem(acceptExecuter, new TeamSlidesItemCachingBitmapPrimitiveProvider(Factory.TeamSlidesCacheFactory, cacheKeyCalculator, teamSlides, fileSystemWrapper, obj.slide.Id), itemSelection, obj.template, obj.slide);
            }
         }, itemSelection, new ConsolidatedUpdateable(new IUpdateable[] { searchTextBoxUpdateable, enableableTeamTemplateSortingSelection, itemsUpdateable, folderSelection, displayModeComboBox, foldersUpdateable }),
            () => displayModeComboBox.Selected == DisplayMode.Project ? (IComparer<IItem>) teamTemplateItemComparer : teamSlideItemComparer);

         // The list starts with the All Projects button, which has a null folder id. Its delete
         // callback throws NotSupportedException.
         var teamFolderRadioButtons = new List<ITeamFolderRadioButton>
         {
            new TeamFolderRadioButton(LibraryResources.AllProjects,
               null,
               TeamFolderType.AllProjects,
               folderSelection,
               teamSlides,
               teamSlidesManifest,
               waitCursor,
               foldersUpdateable,
               messageBoxWrapper, () => throw new NotSupportedException(), renameOperation => new Renameable(messageBoxWrapper, itemsUpdateable, renameOperation, LibraryResources.RenameFolderError), userId)
         };

         // The same factory is handed to AddNewFolderButton, so folders created later are built
         // exactly like those loaded from the manifest. The delete menu item receives the live
         // radio button list.
         Func<string, string, ITeamFolderRadioButton> radioButtonFactory = (folderId, folderName) =>
         {
            DeleteFolderContextMenuItem deleteFolderContextMenuItem = new DeleteFolderContextMenuItem(foldersUpdateable, messageBoxWrapper, deleteConfirmation, waitCursor, teamSlides, teamSlidesManifest, folderSelection, teamFolderRadioButtons, folderId, userId, isTeamAdmin);

            var radioButton = new TeamFolderRadioButton(folderName, folderId, TeamFolderType.UserCreated, folderSelection, teamSlides, teamSlidesManifest, waitCursor, foldersUpdateable, messageBoxWrapper, () => deleteFolderContextMenuItem.ExecuteAsync(), renameOperation => new Renameable(messageBoxWrapper, itemsUpdateable, renameOperation, LibraryResources.RenameFolderError), userId);
            radioButton.ContextMenuItems = new IContextMenuItem[] {new RenameContextMenuItem(radioButton), deleteFolderContextMenuItem};
            return radioButton;
         };

         // Manifest folders are added in manifest order, after All Projects and before Deleted
         // Projects.
         foreach (ITeamFolder teamFolder in teamSlidesManifest.Folders)
         {
            teamFolderRadioButtons.Add(radioButtonFactory(teamFolder.Id, teamFolder.Name));
         }

         // The Deleted Projects button is added last, using the fixed DeletedProjectsFolderId. Its
         // only menu item deletes archived templates, filtered with the same
         // archivedTemplatePredicate that decides which archived templates are visible.
         teamFolderRadioButtons.Add(new TeamFolderRadioButton(LibraryResources.DeletedProjects, DeletedProjectsFolderId, TeamFolderType.DeletedProjects, folderSelection, teamSlides, teamSlidesManifest, waitCursor, foldersUpdateable, messageBoxWrapper, () => throw new NotSupportedException(), renameOperation => new Renameable(messageBoxWrapper, itemsUpdateable, renameOperation, LibraryResources.RenameFolderError), userId)
         {
            ContextMenuItems = new IContextMenuItem[]
            {
               new DeleteArchivedTemplatesContextMenuItem(teamSlides, teamSlidesManifest, foldersUpdateable, messageBoxWrapper, deleteConfirmation, waitCursor, archivedTemplatePredicate)
            }
         });

         // The folder list depends on both the folders and the search text, so these two sources
         // are combined here.
         var foldersUnionSlidesAndItemsUpdateable = new ConsolidatedUpdateable(new IUpdateable[] { foldersUpdateable, searchTextBoxUpdateable });
         var teamFolderRadioButtonsEnumerable = new TeamFolderRadioButtons(teamFolderRadioButtons, foldersUnionSlidesAndItemsUpdateable, teamTemplateSearchCriteria, teamSlidesManifest, displayModeComboBox);
         AddNewFolderButton addNewFolderButton = new AddNewFolderButton(teamSlides, teamSlidesManifest, folderSelection, foldersUpdateable, radioButtonFactory, teamFolderRadioButtons, teamSlidesTextBox, messageBoxWrapper, waitCursor);

         // The full id set is every template id followed by every slide id. The visible set is
         // taken from the current items, and the enforcer is driven by folder selection and item
         // changes.
         SelectionConsistencyEnforcer consistencyEnforcer = new SelectionConsistencyEnforcer(new ConsolidatedUpdateable(new IUpdateable[] { folderSelection, teamSlidesItems }), itemSelection, teamSlidesManifest.Templates.Select(template => template.Id).Concat(teamSlidesManifest.Templates.SelectMany(template => template.Slides).Select(slide => slide.Id)), teamSlidesItems.Select(item => ((ITeamSlidesItem) item).Id));
         // For folders, the full set comes from every button in the list, and the visible set
         // comes from the filtered TeamFolderRadioButtons.
         SelectionConsistencyEnforcer folderConsistencyEnforcer = new SelectionConsistencyEnforcer(foldersUnionSlidesAndItemsUpdateable, folderSelection, teamFolderRadioButtons.Select(teamFolderRadioButton => teamFolderRadioButton.FolderId), teamFolderRadioButtonsEnumerable.Select(teamFolderRadioButton => teamFolderRadioButton.FolderId));

         // The enforcers, the search box updateable, the display mode selection and the combined
         // notifier are all disposed through the model via a single ConsolidatedDisposable.
         return new TeamSlidesBrowserModel(teamSlidesManifest, browserSettings, new ConsolidatedDisposable(new IDisposable[] { consistencyEnforcer, folderConsistencyEnforcer, searchTextBoxUpdateable, displayModeSelection, itemsAndFoldersNotifyUpdated}), Factory.WindowState, Internal.TeamSlides.MarqueeFactory.Create(teamSlidesManifest, connectionStatus), teamSlidesItems, windowSettings, Factory.TabFocusManager, MetroTheme.ColorTable, teamFolderRadioButtonsEnumerable, addNewFolderButton, itemSelection, folderSelection, teamSlidesItemPreview, displayModeComboBox, enableableTeamTemplateSortingSelection, teamSlidesTextBox, teamSlidesViewOptions);
      }

      /// <summary>
      /// The window settings factory is created on first use and shared by every browser built
      /// afterwards.
      /// </summary>
      private static readonly Lazy<IWindowSettingsFactory> WindowSettingsFactory = new Lazy<IWindowSettingsFactory>(() => new WindowSettingsFactory());
      /// <summary>
      /// One static dictionary is passed to the BrowserSettings of every browser, so all browsers
      /// share it.
      /// </summary>
      private static readonly Dictionary<string, object> Properties = new Dictionary<string, object>();
      /// <summary>
      /// Fixed folder id that marks the Deleted Projects pseudo-folder. Both the template predicate
      /// and the display mode combo box test for it.
      /// </summary>
      private const string DeletedProjectsFolderId = "C21A0AB297824D19BE49A8A6B3F55AC9";
   }
}
