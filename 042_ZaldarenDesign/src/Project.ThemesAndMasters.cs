/*
 * Manages the project's theme, its master slides and layouts, and the primary scene, and also
 * routes placeholder clicks to insert commands, stores a few boolean project flags and counts
 * layout issues per language. DefaultTheme finds a theme lazily and installs it through AddTheme.
 * Later AddTheme calls clone the incoming masters into that theme through InternalAddTheme, which
 * can move user shapes from the current slide's master onto a matching new master.
 * OnShowMasterView and OnHideMasterView work as a pair around master view through the shared
 * masterSnapshot, so that only slides whose layouts changed lose their thumbnails. Default masters
 * per role are cached in defaultmasterguids.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Microsoft;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using Serilog;
using ICommand = Zaldaren.Windows.Forms.ICommand;
using IThemeFonts = Zaldaren.Drawing.Theme.IThemeFonts;

namespace Zaldaren.Design {
    public abstract partial class Project : DisposableBase, IProject {
        /// <summary>
        /// Built from guid on the first read and cached in uniquekey; a null or empty cached key is
        /// computed again.
        /// </summary>
        public string UniqueKey {
            get {
                if (string.IsNullOrEmpty(uniquekey)) {
                    uniquekey = CommonUtils.GetUniqueKey(guid);
                }
                return uniquekey;
            }
        }

        /// <summary>
        /// Will be <see cref="Guid.Empty"/> if not set yet
        /// </summary>
        public Guid PrimaryGuid {
            // When no primary is set, the getter stores the first scene's Guid in primaryguid, so
            // reading it has a side effect; with no scenes it stays Guid.Empty.
            get {
                if (primaryguid != Guid.Empty) {
                    return primaryguid;
                }

                var firstScene = Scenes.FirstOrDefault();
                if (firstScene != null) {
                    primaryguid = firstScene.Guid;
                }
                return primaryguid;
            }
        }
        public virtual IScene Primary {
            get {
                if (Scenes == null) {
                    return null;
                }
                // When GetScene finds nothing for primaryguid, the first scene is returned, but
                // unlike PrimaryGuid this fallback is not written back to primaryguid.
                return Scenes.GetScene(primaryguid) ?? Scenes.FirstOrDefault();
            }
            set {
                // A null value clears the primary to Guid.Empty; assigning the guid already held
                // returns early, with no notification and no dirty mark.
                var newGuid = value == null ? Guid.Empty : value.Guid;
                if (primaryguid == newGuid) {
                    return;
                }
                primaryguid = newGuid;
                var newPrimaryScene = Scenes.GetScene(primaryguid);
                // primaryguid is updated before the notification, so listeners that read Primary
                // during it see the new scene.
                ProjectFile.NotifyPrimarySceneChanged(newPrimaryScene);
                MakeDirty(false);
            }
        }

        /// <summary>
        /// A missing version string counts as older than any version. Components compare
        /// numerically, so a project at "3.2" is older than 3.10, because minor 2 &lt; 10.
        /// </summary>
        public bool IsOlderThan(Version version) {
            string projectVersionString = ProjectFile.Properties.Version;
            if (string.IsNullOrEmpty(projectVersionString)) {
                return true;
            }
            var projectVersion = new Version(projectVersionString);
            return projectVersion < version;
        }

        /// <summary>
        /// Records the current Version of every layout of every master in DefaultTheme, keyed by
        /// InternalGuid and replacing any earlier snapshot; OnHideMasterView compares against it
        /// later.
        /// </summary>
        public virtual void OnShowMasterView(EventArgs e) {
            masterSnapshot.Clear();
            foreach (var layout in DefaultTheme.MasterSlides.Select(mslide => mslide.GetAllLayouts()).SelectMany(layouts => layouts)) {
                masterSnapshot.Add(layout.InternalGuid, layout.Version);
            }
        }

        /// <summary>
        /// The first pass drops snapshot entries whose layout version is unchanged, so only changed
        /// layouts remain. For example, a layout recorded at version 4 and now at 5 stays in the
        /// snapshot. Layouts created during master view were never recorded and are not considered.
        /// </summary>
        public virtual void OnHideMasterView(EventArgs e) {
            // Make sure that we remove the layout thumbnails for any layouts which have been
            // custimised
            foreach (var master in DefaultTheme.MasterSlides) {
                foreach (var layout in master.GetAllLayouts()) {
                    var guid = layout.InternalGuid;
                    if (masterSnapshot.ContainsKey(guid)) {
                        int snapshotVersion= masterSnapshot[guid];

                        // is this the same version as our snapshot
                        if (layout.Version == snapshotVersion) {
                            // The layout that we thought changed is the same version as
                            // what was in our snapshot, so we can safely assume that
                            // nothing was changed in design view, so we remove it from
                            // our snapshot, and therefore don't need to updat any thumbnails
                            masterSnapshot.Remove(guid);
                        }
                    }
                }
            }
            // Slides are matched by their LayoutGuid against the remaining InternalGuid keys, and
            // only those slides have their thumbnails cleared.
            foreach (var scene in Scenes) {
                foreach (var slide in scene.Slides) {
                    if (masterSnapshot.ContainsKey(slide.LayoutGuid)) {
                        slide.ClearThumbnail(false);
                    }
                }
            }
            // Emptied so that the next OnShowMasterView starts a new snapshot.
            masterSnapshot.Clear();
        }

        /// <summary>
        /// A cached non-empty guid for the role is used first. When it finds nothing, the theme is
        /// asked for the role's master and its InternalGuid is cached. When the theme has none, the
        /// first master is returned without caching, so a later call tries the role lookup again. A
        /// role stored as Guid.Empty is resolved again and overwritten.
        /// </summary>
        public virtual IMasterSlide GetDefaultMasterSlide(string role) {
            IMasterSlide defaultslide = null;
            if (defaultmasterguids.ContainsKey(role)) {

                if (!defaultmasterguids[role].Equals(Guid.Empty)) {
                    defaultslide = DefaultTheme.MasterSlides.GetMasterSlide(defaultmasterguids[role]);
                }

            }
            if (defaultslide != null) {
                return defaultslide;
            }
            defaultslide = DefaultTheme.GetMasterForRole(role);
            if (defaultslide == null) {
                defaultslide = DefaultTheme.MasterSlides.First();
            } else {
                defaultmasterguids[role] = defaultslide.InternalGuid;
            }
            return defaultslide;
        }

        /// <summary>
        /// Called only for its side effect of filling defaultmasterguids for the three roles.
        /// </summary>
        private void EnsureDefaultMasterGuids() {
            GetDefaultMasterSlide("Content");
            GetDefaultMasterSlide("Feedback");
            GetDefaultMasterSlide("Blank");
        }

        /// <summary>
        /// Ensures every asset has a <see cref="IContentItem.Metadata"/> entry with
        /// a value for the key <see cref="AssetExtensions.CreatedVersionKey"/>
        /// </summary>
        private void EnsureAssetMetadata() {
            // Assets lacking a created-version entry get the running assembly version. The map is
            // written back to Properties as JSON only when its count grew, that is, only when at
            // least one entry was added.
            var map = AssetMetadata;
            int sizeBefore = map.Count;

            var defaultValue = Zaldaren.Configuration.Instances.ProductInformationBase.AssemblyVersion.ToString();
            foreach (var asset in assets) {
                var key = AssetExtensions.GetCreatedVersionKey(asset);
                if (!map.ContainsKey(key)) {
                    map[key] = defaultValue;
                }
            }

            if (map.Count == sizeBefore) {
                return;
            }

            Properties.SetString(PropAssetMetadataMap, JsonConvert.SerializeObject(map), "");
        }

        /// <summary>
        /// Null stores Guid.Empty, which GetDefaultMasterSlide treats as unset and resolves from
        /// the theme.
        /// </summary>
        public virtual void SetDefaultMasterSlide(string role, IMasterSlide masterSlide) {
            if (masterSlide == null) {
                defaultmasterguids[role] = Guid.Empty;
                return;
            }
            defaultmasterguids[role] = masterSlide.InternalGuid;
        }

        /// <summary>
        /// The theme is resolved in this order: the workspace default guid, then the theme named
        /// "Clean", then the first provider theme. AddTheme clones the found theme into the theme
        /// field because that field is still null here. If nothing is found, or AddTheme bails out,
        /// the getter returns null and tries again on the next read.
        /// </summary>
        public ITheme DefaultTheme {
            get {
                if (theme != null) {
                    return theme;
                }
                ITheme newtheme = Workspace.DefaultThemeGuid != Guid.Empty ? ThemesProvider.Current.GetTheme(Workspace.DefaultThemeGuid) : null;
                if (newtheme == null && ThemesProvider.Current.Count > 0) {
                    newtheme = ThemesProvider.Current.GetThemeByName("Clean");
                }
                if (newtheme == null && ThemesProvider.Current.Count > 0) {
                    newtheme = ThemesProvider.Current.GetTheme(0);
                }
                if (newtheme != null) {
                    AddTheme(newtheme, false);
                }

                // The default font is applied only on this first creation path, not on later reads
                // of the cached theme.
                AssignDefaultThemeFont(theme);

                return theme;
            }
        }

        private void AssignDefaultThemeFont(ITheme currentTheme) {
            if (currentTheme != null) {
                // If no built-in font set carries the default font's name, the content master's
                // fonts stay as they are.
                var defaultFont = GetDefaultFontForLocal(ThemesProvider.Current.BuiltInFonts);
                if (defaultFont != null) {
                    currentTheme.DefaultContentMaster.Fonts = defaultFont;
                }
            }
        }

        /// <summary>
        /// Returns the first built-in font set whose Name equals Fonts.DefaultFont, or null when
        /// none matches.
        /// </summary>
        private IThemeFonts GetDefaultFontForLocal(ThemeFontsList builtInFonts) {
            foreach (IThemeFonts font in builtInFonts) {
                if (font.Name == Fonts.DefaultFont) {
                    return font;
                }
            }
            return null;
        }

        public IBaseLayout GetDefaultContentLayout() {
            // The Content master is resolved even when a current slide then overrides the result,
            // so this call also fills the role cache.
            IBaseLayout result = GetDefaultMasterSlide("Content").BlankLayout;
            if (ProjectProvider.CurrentSlide != null) {
                result = ProjectProvider.CurrentSlide.Layout;
            }

            return result;
        }

        /// <summary>
        /// Incoming shapes are flagged as layout shapes and the masters are renamed before cloning,
        /// so each clone carries those flags and names. Each clone gets new Guid and InternalGuid
        /// values, reset use counts, the source's version, and a CopyGuid that points back to its
        /// source.
        /// </summary>
        public List<IMasterSlide> InternalAddTheme(ITheme themeToAdd, bool allowdups) {

            SetThemeLayoutShapes(themeToAdd);
            RenameMasterSlidesInTheme(themeToAdd);
            IMasterSlides newmasters = themeToAdd.MasterSlides;
            IMasterSlides oldmasters = DefaultTheme.MasterSlides;

            // Captured before the loop, so masters added below do not affect the Feedback
            // duplicate check, which skips built-in Feedback masters whose name already exists.
            IList<IMasterSlide> feedbackMasters = DefaultTheme.GetMastersForRole("Feedback");
            Assets.CopyFromTheme(themeToAdd);
            var mastersToAdd = new List<IMasterSlide>();

            foreach (var newmaster in newmasters) {
                //dont' add the Feedback master if it is there
                if (themeToAdd.Type == ThemeType.BuiltIn && ((IHasRole)newmaster).Role == "Feedback" && feedbackMasters.FirstOrDefault(m => m.Name == newmaster.Name) != null) {
                    continue;
                }
                IMasterSlide clone = (IMasterSlide)newmaster.Clone();
                Guid guid = Guid.NewGuid();
                clone.Guid = guid;
                clone.InternalGuid = Guid.NewGuid();
                clone.ResetUseCounts();
                clone.SetVersion(newmaster.VersionGuid);
                clone.CopyGuid = newmaster.Guid;

                // Source and cloned layouts are paired by index, which relies on Clone keeping the
                // same layout count and order. Each cloned layout gets fresh guids and the source
                // layout's version and Guid.
                var newLayouts = newmaster.Layouts.AsReadOnly();
                var oldLayouts = clone.Layouts.AsReadOnly();
                for (int i = 0; i < newLayouts.Count; i++) {
                    var oldItem = newLayouts[i];
                    var newItem = oldLayouts[i];
                    guid = Guid.NewGuid();
                    newItem.Guid = guid;
                    newItem.InternalGuid = Guid.NewGuid();
                    newItem.SetVersion(oldItem.VersionGuid);
                    newItem.CopyGuid = oldItem.Guid;
                }

                mastersToAdd.Add(clone);

                // Converts the clone to the project's autofit mode without recording undo steps.
                // For example, a project on the new defaults upgrades masters from a theme still
                // on the old ones.
                using (UndoManager.DisableUndoRegistration()) {
                    if (UseNewAutofitDefaults && !themeToAdd.UseNewAutofitDefaults) {
                        clone.UpgradeAutofit();
                    } else if (!UseNewAutofitDefaults && themeToAdd.UseNewAutofitDefaults) {
                        clone.DowngradeAutofit();
                    }
                }
                oldmasters.Add(clone);
            }

            if (mastersToAdd.Count <= 0) {
                return mastersToAdd;
            }
            // When a current slide exists and a new master shares its master's Role, the first
            // such match takes over that master's user content through ReplaceMasterSlide.
            var slide = ProjectProvider.CurrentSlide;
            if (slide == null) {
                return mastersToAdd;
            }

            var oldmaster = slide.MasterSlide;

            var newMaster = mastersToAdd.Find(m => m.Role == oldmaster.Role);
            if (newMaster == null) {
                return mastersToAdd;
            }

            ReplaceMasterSlide(oldmaster, newMaster);
            return mastersToAdd;
        }

        /// <summary>
        /// Moves the Preserve flag to the new master. It copies user shapes, meaning those not
        /// flagged by SetThemeLayoutShapes, from the old master and from each old layout into the
        /// new layout with the same name, ignoring case. Old layouts without a same-named match
        /// have nothing copied. The new master then takes the old master's version guid.
        /// </summary>
        private void ReplaceMasterSlide(IMasterSlide oldMaster, IMasterSlide newMaster) {
            newMaster.Preserve = oldMaster.Preserve;
            oldMaster.Preserve = false;

            foreach (var oldShape in oldMaster.Shapes.Where(shape => shape.IsLayoutShape == false)) {
                oldShape.Clone(newMaster.Shapes);
            }

            foreach (var oldlayout in oldMaster.Layouts) {
                var foundNewLayout = newMaster.Layouts.Find(l => String.Compare(l.Name, oldlayout.Name, StringComparison.OrdinalIgnoreCase) == 0);
                if (foundNewLayout == null) {
                    continue;
                }

                foreach (var oldShape in oldlayout.Shapes.Where(shape => shape.IsLayoutShape == false)) {
                    oldShape.Clone(foundNewLayout.Shapes);
                }
            }

            newMaster.SetVersion(oldMaster.VersionGuid);
        }

        /// <summary>
        /// Flagging every theme shape lets ReplaceMasterSlide tell theme shapes from shapes a user
        /// added later, which stay unflagged.
        /// </summary>
        private static void SetThemeLayoutShapes(ITheme theme) {
            foreach (var master in theme.MasterSlides) {
                foreach (IShape shape in master.Shapes) {
                    shape.IsLayoutShape = true;
                }

                foreach (IShape shape in master.Layouts.SelectMany(layout => layout.Shapes)) {
                    shape.IsLayoutShape = true;
                }
            }
        }

        /// <summary>
        /// Add a master slide to the current project. 
        /// For scratch, this will just copy the theme into the project along with assets.
        /// For presentations, a new master slide will be created, and master slides and layouts will be copied into the project, if the masters on the theme don't already exist.
        /// </summary>
        /// <param name="themeToAdd">Theme to add</param>
        /// <param name="allowDups">True to allow MasterSlide name duplicates (this enables the duplicate operationg where the master slide is renamed to MasterSlide 666)</param>
        /// <returns></returns>
        public List<IMasterSlide> AddTheme(ITheme themeToAdd, bool allowDups = false) {
            // Undo registration is off for the whole operation. When UndoManager is null, disposal
            // of the null resource is skipped and the method returns null without adding anything.
            using (IDisposable undo = UndoManager?.DisableUndoRegistration()) {
                if (undo == null) {
                    return null;
                }

                List<IMasterSlide> result;

                // The first theme is cloned whole and attached to the project. Each master is
                // converted if the project's autofit mode differs from the theme's, and every
                // master is returned.
                if (this.theme == null) {
                    theme = (ITheme)themeToAdd.Clone();
                    var oldAutofitDefaults = theme.UseNewAutofitDefaults;
                    theme.Project = this;
                    if (UseNewAutofitDefaults != oldAutofitDefaults) {
                        foreach (var master in theme.MasterSlides) {
                            if (UseNewAutofitDefaults) {
                                master.UpgradeAutofit();
                            } else {
                                master.DowngradeAutofit();
                            }
                        }
                    }
                    SetThemeLayoutShapes(theme);
                    result = new List<IMasterSlide>(theme.MasterSlides);
                    Assets.CopyFromTheme(themeToAdd);

                    // This is important, any layouts or masters that are still required will be
                    // marked, anything else that is being added via the theme will not be
                    theme.ResetUseCounts();
                    // Renaming sorts the theme's master list, so the order of the result built
                    // above may differ from the list's final order.
                    RenameMasterSlidesInTheme(theme);
                } else {
                    result = InternalAddTheme(themeToAdd, allowDups);
                }
                // Every returned master is left unpreserved, including one that received Preserve
                // in ReplaceMasterSlide.
                foreach (IMasterSlide item in result) {
                    item.Preserve = false;
                }

                return result;
            }
        }

        /// <summary>
        /// Sorts the theme's own master list by Role using ordinal comparison and gives every
        /// master the theme's name. For built-in themes, the masters after the first get resource
        /// names: with 3 masters, index 1 becomes Modern and index 2 Classic. Any count other than
        /// 2 or 3 keeps the theme name on all of them.
        /// </summary>
        private static void RenameMasterSlidesInTheme(ITheme theme) {
            Zaldaren.Collections.Generic.IThreadSafeList<IMasterSlide> masters = theme.MasterSlides;
            masters.Sort((m1, m2) => string.CompareOrdinal(m1.Role, m2.Role));
            var masterReadOnly = masters.AsReadOnly();
            foreach (IMasterSlide master in masterReadOnly) {
                master.SetName(theme.Name);
            }
            if (theme.Type == ThemeType.Custom || masterReadOnly.Count <= 0) {
                return;
            };
            if (masterReadOnly.Count == 2) {
                masterReadOnly[1].SetName(Zaldaren.Resources.Properties.Resources.Classic);
            } else if (masterReadOnly.Count == 3) {
                masterReadOnly[1].SetName(Zaldaren.Resources.Properties.Resources.Modern);
                masterReadOnly[2].SetName(Zaldaren.Resources.Properties.Resources.Classic);
            }
        }


        /// <summary>
        /// These helpers pass the placeholder to a command found by name or by type; most use a
        /// null check, so a missing command does nothing.
        /// </summary>
        private static void AddCharacter(IPlaceholder placeholder) {
            ICommand cmd = Command.GetCommand("RibbonInsertCharacter");
            cmd?.Execute(placeholder);
        }
        private static void AddStockMedia(IPlaceholder placeHolder)
        {
            Command.GetCommand<InsertPlaceholderItemFromStockMediaCommand>()?.Execute(placeHolder);;
        }
        private static void AddPicture(IPlaceholder placeHolder) {
            Command.GetCommand<InsertPlaceholderPictureFromFileCommand>()?.Execute(placeHolder);
        }
        private static void AddStockPhoto(IPlaceholder placeholder) {
            Command.GetCommand<InsertPlaceholderPictureFromStockPhotosCommand>()?.Execute(placeholder);
        }
        private static void AddMovie(IPlaceholder placeHolder) {
            ICommand cmd = Command.GetCommand("RibbonMovieFromFile");
            cmd?.Execute(placeHolder);
        }
        private static void AddStockVideo(IPlaceholder placeHolder) {
            Command.GetCommand<InsertPlaceholderVideoFromStockVideosCommand>().Execute(placeHolder);
        }
        private static void AddFlash(IPlaceholder placeHolder) {
            ICommand cmd = Command.GetCommand("RibbonFlash");
            cmd?.Execute(placeHolder);

        }
        private static void AddWebObject(IPlaceholder placeHolder) {
            ICommand cmd = Command.GetCommand("RibbonWebObject");
            cmd?.Execute(placeHolder);
        }
        private static void AddAiPicture(IPlaceholder placeHolder) {
            Command.GetCommand("InsertAiImage")?.Execute(placeHolder);
        }
        private static void AddMediaLibrary(IPlaceholder placeHolder) {
            Command.GetCommand("PictureFromMediaLibrary")?.Execute(placeHolder);
        }
        private static void AddAiText(IPlaceholder placeHolder) {
            Command.GetCommand("RibbonInsertFromAiWriter")?.Execute(placeHolder);
        }
        private static void AddAiAvatar(IPlaceholder placeHolder) {
            Command.GetCommand("RibbonInsertAiAvatars")?.Execute(placeHolder);
        }


        /// <summary>
        /// Does nothing unless CanAddContent allows it. Text starts inline editing on the
        /// placeholder, while Header, Footer, SlideNumber, Body, Content, Decision and any unlisted
        /// type do nothing.
        /// </summary>
        public void AddContent(IPlaceholder placeHolder, Zaldaren.Enums.PlaceholderType placeHolderType) {
            if (!CanAddContent(placeHolder, placeHolderType)) {
                return;
            }

            switch (placeHolderType) {
                case PlaceholderType.Header:
                    break;
                case PlaceholderType.Footer:
                    break;
                case PlaceholderType.SlideNumber:
                    break;
                case PlaceholderType.Character:
                    AddCharacter(placeHolder);
                    break;
                case PlaceholderType.Text:
                    placeHolder.InlineEdit(null);
                    break;
                case PlaceholderType.Body:
                    break;
                case PlaceholderType.Content:
                    break;
                case PlaceholderType.Decision:
                    break;
                case PlaceholderType.Flash:
                    AddFlash(placeHolder);
                    break;
                case PlaceholderType.WebObject:
                    AddWebObject(placeHolder);
                    break;
                case PlaceholderType.Movie:
                    AddMovie(placeHolder);
                    break;
                case PlaceholderType.Picture:
                    AddPicture(placeHolder);
                    break;
                case PlaceholderType.AiAvatar:
                    AddAiAvatar(placeHolder);
                    break;

                case PlaceholderType.StockVideo:
                    AddStockVideo(placeHolder);
                    break;
                case PlaceholderType.StockPhoto:
                    AddStockPhoto(placeHolder);
                    break;
                case PlaceholderType.StockMedia:
                    AddStockMedia(placeHolder);
                    break;
                case PlaceholderType.AiPicture:
                    AddAiPicture(placeHolder);
                    break;

                case PlaceholderType.MediaLibrary:
                    AddMediaLibrary(placeHolder);
                    break;
                
                case PlaceholderType.AiText:
                    AddAiText(placeHolder);
                    break;
            }
        }


        /// <summary>
        /// Content can be added only on a normal slide: the result is false when there is no
        /// current slide or when it is a layout, as in master view. The base ignores both
        /// parameters.
        /// </summary>
        protected virtual bool CanAddContent(IPlaceholder placeHolder, Zaldaren.Enums.PlaceholderType placeHolderType) {
            //if we are not on a design view then we can't add content
            return ProjectProvider.CurrentSlide != null && !(ProjectProvider.CurrentSlide is IBaseLayout);
        }
        public virtual IScene GetScene(Guid sceneGuid) {
            return Scenes.GetScene(sceneGuid);
        }
        public virtual ISlide GetSlide(Guid slideGuid) {
            // Scenes are searched in order and the first non-null slide wins; the result is null
            // when no scene has it.
            return Scenes.Select(sceneInProject => sceneInProject.GetSlide(slideGuid)).FirstOrDefault(slide => slide != null);
        }
        public virtual ISlide GetSlide(string key) {
            return Scenes.Select(sceneInProject => sceneInProject.GetSlide(key)).FirstOrDefault(slide => slide != null);
        }

        /// <summary>
        /// The explicit interface members forward to the virtual overloads, so overrides also apply
        /// through IProject.
        /// </summary>
        ISlide IProject.GetSlide(Guid slideGuid) {
            return GetSlide(slideGuid);
        }

        ISlide IProject.GetSlide(string key) {
            return GetSlide(key);
        }
        /// <summary>
        /// The base version ignores reason and returns the layout's own UseCount.
        /// </summary>
        public virtual int GetLayoutUseCount(IBaseLayout layout, UseCountReason reason) {
            return layout.UseCount;
        }

        /// <summary>
        /// Each flag is stored in Properties with a default of false; the setter compares first, so
        /// assigning the current value writes nothing.
        /// </summary>
        public bool UseModernHyperlinkStyle {
            get => Properties.GetBool(PropUseModernHyperlinkStyle, false);
            private set {
                if (UseModernHyperlinkStyle == value) {
                    return;
                }
                Properties.SetBool(PropUseModernHyperlinkStyle, value, "");
            }
        }

        public bool UseXApiUrns {
            get => Properties.GetBool(PropUseXApiUrns, false);
            private set {
                if (UseXApiUrns == value) {
                    return;
                }
                Properties.SetBool(PropUseXApiUrns, value, "");
            }
        }

        public bool UseModernOutputFolderName {
            get => Properties.GetBool(PropUseModernOutputFolderName, false);
            set {
                if (UseModernOutputFolderName == value) {
                    return;
                }
                Properties.SetBool(PropUseModernOutputFolderName, value, "");
            }
        }

        public bool UseModernNotesStyle {
            get => Properties.GetBool(PropUseModernNotesStyle, false);
            set {
                if (UseModernNotesStyle == value) {
                    return;
                }
                Properties.SetBool(PropUseModernNotesStyle, value, "");
            }
        }

        public bool SnapObjectsToGrid {
            // With no stored project value, the workspace's SnapObjectsToGrid setting is reported.
            get => Properties.GetBool(PropSnapObjectsToGrid, Workspace.SnapObjectsToGrid);
            set {
                if (SnapObjectsToGrid == value) {
                    return;
                }

                Properties.SetBool(PropSnapObjectsToGrid, value, "");
            }
        }


        /// <summary>
        /// Returns an empty list for one language or none. Otherwise it gathers issues from all
        /// providers in parallel and groups them by language name and then by issue code. For
        /// example, French issues with codes A, A and B give {"A": 2, "B": 1}. Because of the
        /// parallel query, the order of the results is not fixed.
        /// </summary>
        public List<LayoutIssueData> GetLayoutIssuesCountByLangByType(CancellationToken cancellationToken = default) {
            try {
                if (Languages.Count <= 1) {
                    return new List<LayoutIssueData>();
                }
                
                // Gather all issues by language and issue code
                var result = GetIssueProviders(cancellationToken)
                    .AsParallel()
                    .WithCancellation(cancellationToken)
                    .SelectMany(provider =>
                        provider.GetIssues(cancellationToken)
                            .Select(issue => (
                                Language: issue.Language.Name,
                                IssueCode: issue.Code.ToString()
                            ))
                    )
                    .GroupBy(tuple => tuple.Language)
                    .Select(group => new LayoutIssueData {
                        Language = group.Key,
                        Issues = group
                            .GroupBy(item => item.IssueCode)
                            .ToDictionary(subGroup => subGroup.Key.ToString(), subGroup => subGroup.Count())
                    })
                    .ToList();

                // Ensure we haveAT LEAST one LayoutIssueData for each language
                if (result.Count != Languages.Count) {
                    // Runs only when the counts differ, and adds an empty entry for each language
                    // whose name has no result, so every language appears at least once.
                    result.AddRange(Languages
                        // Only languages that are not in the result
                        .Where(lang => result.All(data => data.Language != lang.Name))
                        .Select(lang => new LayoutIssueData {
                            Issues = new Dictionary<string, int>(), Language = lang.Name
                        }));
                }

                return result;
            }
            catch (OperationCanceledException) {
                // Ignore
            }
            catch (Exception e) {
                // Cancellation is swallowed silently, and other failures are reported without
                // awaiting; both paths fall through to an empty list.
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(e).Forget();
            }

            return new List<LayoutIssueData>();
        }
    }
}
