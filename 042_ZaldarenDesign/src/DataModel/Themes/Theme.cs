/*
 * Wraps a ThemeModel as a theme item. It lazily builds its asset collection and master slides from
 * the model, forwards asset, layout and use-count queries to those masters, and writes itself into
 * a theme package. SaveToFile raises the saving flag for the length of the write, which changes
 * what GuidToSerialize, ShouldSerializeThumbnail and ShouldSerializeMasterSlides report, and
 * clears it in a finally block. Thumbnails come from the default content master and are re-cached
 * whenever that master's Version differs from the one recorded in masterversion. A nested
 * persistence participant embeds the thumbnails as JPEG parts and swaps in project assets for
 * non-user themes, while legacy SerializationInfo entries are mapped onto the model one key at a
 * time.
 */
namespace Zaldaren.Design.DataModel.Themes
{
    using Zaldaren.DataModel;
    using Zaldaren.DataModel.Collections;
    using Zaldaren.DataModel.Design;
    using Zaldaren.DataModel.Design.Media;
    using Zaldaren.DataModel.Design.Themes;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.Package;
    using Zaldaren.Design.Document;
    using Zaldaren.Drawing;
    using Zaldaren.Globalization;
    using Zaldaren.Model;
    using Zaldaren.Runtime.Serialization;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Threading.Tasks;
    using System.Xml.Linq;

    using IOPath = System.IO.Path;

    /// <summary>
    /// Marked serializable. The private serialization constructor and the GetModelObjectData,
    /// SetModelObjectData and LegacySetObjectData overrides carry the legacy format, while package
    /// saving goes through the model and the persistence participant.
    /// </summary>
    [Serializable]
    internal sealed class Theme : CollectionItem<ThemeModel>, IComparable, IAssetUser, IAssetConsumer, ITranslationItemsProvider, ITheme, IThemeThumbnail, IDisposable, IClipboardProjectDataProvider, IDisplayedTranslationNode, ITranslationNode
    {
        /// <summary>
        /// The application name attribute name.
        /// </summary>
        public const string ApplicationNameAttributeName = "appName";

        /// <summary>
        /// Filename of theme.
        /// </summary>
        private string filename = string.Empty;

        /// <summary>
        /// True only while SaveToFile runs; serialization hooks read it through Saving to tell a
        /// package save apart from other writes.
        /// </summary>
        private bool saving;
        /// <summary>
        /// Explicit project reference; when null, the Project getter falls back to
        /// ProjectProvider.Current.
        /// </summary>
        private IProject project;
        /// <summary>
        /// Created on the first read of Assets from the model's asset data, and disposed and
        /// cleared in DisposeManagedResources.
        /// </summary>
        private Design.DataModel.Assets.Assets assets;
        /// <summary>
        /// Read by AssetsForSerialization and GuidToSerialize; the Fixup setter also copies it into
        /// the asset collection.
        /// </summary>
        private bool fixup;
        /// <summary>
        /// Built on demand by LoadMasterSlides and refreshed in OnModelChanged; disposed and set
        /// back to null on disposal.
        /// </summary>
        private MasterSlides masterslides;

        // Version of the master the thumbnails were last taken from.
        private int masterversion;

        /// <summary>
        /// Thumbnail used above the scene filmstrip.
        /// </summary>
        private System.Drawing.Image thumbnail60X44;

        /// <summary>
        /// Smaller thumbnail used above the scene filmstrip.
        /// </summary>
        private System.Drawing.Image thumbnail28X28;

        /// <summary>
        /// This theme derives from theme with this guid.
        /// </summary>
        private Guid basethemeguid = Guid.Empty;

        /// <summary>
        /// Gets/Sets Filename
        /// </summary>
        /// <value>
        /// Path to the theme.
        /// </value>
        public string Filename
        {
            get
            {
                return this.filename;
            }

            set
            {
                // Setting the path does not touch the model; Name falls back to this path only
                // while the model name is empty.
                this.filename = value;
            }
        }

        /// <summary>
        /// Lets GuidToSerialize, ShouldSerializeThumbnail and ShouldSerializeMasterSlides react to
        /// a save in progress.
        /// </summary>
        public bool Saving => this.saving;

        public bool SaveToFile(string fileName)
        {
            // Uses AssetsForSerialization, which for non-user themes outside fixup is the
            // project's asset collection rather than the theme's own.
            return this.SaveToFile(fileName, this.AssetsForSerialization);
        }

        /// <summary>
        /// Save the theme package to file.
        /// </summary>
        /// <param name="fileName">
        /// The destination path.
        /// </param>
        internal bool SaveToFile(string fileName, IAssets assetCollection)
        {
            // The path is recorded before anything is written, so Filename points at the new path
            // even if the save then throws.
            this.filename = fileName;
            // Raised before any writing so GuidToSerialize hands out fresh guids and
            // ShouldSerializeThumbnail returns true while the package is built.
            this.saving = true;
            // When an undo manager exists, undo registration is disabled so model changes made
            // during serialization, such as the embed references set by the persistence
            // participant, are not recorded as edits.
            using (this.UndoManager?.DisableUndoRegistration())
            {
                try
                {
                    using (IPackage package = ProjectFile.Current.CreateThemePackage(fileName))
                    {
                        // Fills the package properties from the current environment before any
                        // part is written.
                        new Zaldaren.Document.PackagePropertiesPopulator(package.PackageProperties, ProjectFile.Current.EnvironmentOperations).Populate();
                        // Reuses a main part if the created package already has one; otherwise
                        // adds one.
                        var mainPart = package.MainPart ?? package.AddMainPart();
                        // The streaming context is in Save state and carries the project's file
                        // version enforcer; this cast needs Project to be non-null and to
                        // implement IProjectBase.
                        using (var packageWriter = new Zaldaren.Design.Document.XWriter(package, mainPart, new Zaldaren.Design.Document.XStreamingContext(package, XContextState.Save, ((IProjectBase)this.Project).ProjectFile.FileVersionEnforcer, null, null), null))
                        {
                            // The main part holds a single root element named by the provider's
                            // XName that contains only the asset list under "mediaLst"; the theme
                            // itself goes into its own part.
                            var container = new XElement(ProjectProvider.Current.XName, assetCollection.CreateXElement(packageWriter, "mediaLst"));
                            packageWriter.Add(container);
                            // Adds the theme part and the master slides' content through the same
                            // package writer.
                            this.WriteXDocument(packageWriter);
                            package.Save();
                        }

                        // Progress is reported as complete only after package.Save has run and
                        // before the package is disposed.
                        ProjectFile.NotifyProgress(100);
                    }
                }
                finally
                {
                    this.saving = false;
                    // Runs whether or not writing threw, so progress always ends and the saving
                    // flag is always cleared.
                    ProjectFile.NotifyProgress(true, null);
                }
            }

            // The result is whether a file exists at the path after the save; exceptions from
            // writing reach the caller once the finally block has run.
            return System.IO.File.Exists(fileName);
        }

        public IPackage OpenThemePackage()
        {
            // Opens the package at the stored Filename, so the path must already be set by the
            // setter or an earlier SaveToFile.
            return ProjectFile.Current.OpenThemePackage(this.Filename);
        }  /// <summary>
           /// Gets/Sets Project reference.
           /// </summary>
           /// <value>
           /// Reference to the current project.
           /// </value>
        public IProject Project
        {
            get
            {
                if (this.project != null)
                {
                    return this.project;
                }

                // With no current project file the getter returns null, whatever
                // ProjectProvider.Current holds.
                if (ProjectFile.Current == null)
                {
                    return null;
                }

                return ProjectProvider.Current;
            }

            set
            {
                this.project = value;
            }
        }

        /// <summary>
        /// When assets are added, removed etc this method can be used to propagate the asset change to elements
        /// allowing them to update their internal reference.
        /// </summary>
        /// <param name="replacementAssetInfo">
        /// The replacement asset info.
        /// </param>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            // Each master updates its own references in turn.
            this.MasterSlides.ForEach(master => master.ReplaceAsset(replacementAssetInfo));
        }

        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            // Masters are visited in parallel, so the calculator receives calls from several
            // threads at once.
            Parallel.ForEach(this.MasterSlides, master => master.AddAssetReference(calculator));
        }

        /// <summary>
        /// As an asset consumer the theme has no name, index path or slide of its own and reports
        /// being in no scene or slide; the asset references themselves live in the masters.
        /// </summary>
        public string ConsumerName => null;

        public IndexPath IndexPath => IndexPath.Empty;

        public IAssetConsumerSlide ConsumerSlide => null;

        public bool IsContainedWithinScene(object scene)
        {
            return false;
        }

        public bool IsContainedWithinSlide(object slide)
        {
            return false;
        }

        /// <summary>
        /// Navigation does nothing for a theme.
        /// </summary>
        void IAssetConsumer.Navigate()
        {
        }

        public List<Guid> GetAssetGuids()
        {
            // Concatenates each master's guids in master order; a guid used by several masters
            // appears once per master.
            var guids = new List<Guid>();
            foreach (var master in this.MasterSlides)
            {
                guids.AddRange(master.GetAssetGuids());
            }

            return guids;
        }

        public void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
        {
            // Every master is asked to swap the old asset guid for the new asset.
            foreach (var master in this.MasterSlides)
            {
                master.UpdateAsset(oldAssetGuid, newAsset);
            }
        }

        /// <summary>
        /// These consumer hooks do nothing at theme level: guid, variable and extra-data changes
        /// and text scaling are ignored, no extra-data guids are reported, and an autofit upgrade
        /// reports no change.
        /// </summary>
        public void UpdateGuids(Zaldaren.Collections.GuidChangedEventArgs e)
        {
        }

        public void UpdateVariable(Triggers.IVariable oldVariable, Triggers.IVariable newVariable)
        {
        }

        public void RenameVariable(Triggers.IVariable variable, string oldName, string newName)
        {
        }

        public IEnumerable<Guid> GetExtraDataGuids(IProject project)
        {
            return Enumerable.Empty<Guid>();
        }

        public void UpdateExtraData(object extraDataObject, Guid guid)
        {
        }

        public bool UpgradeAutofit()
        {
            return false;
        }

        public void DowngradeAutofit()
        {
        }

        public void ScaleText(float scale)
        {
        }

        /// <summary>
        /// This is the product version information that the theme was created in.
        /// </summary>
        public string AppFullName
        {
            get
            {
                // Stored on the model as ApplicationName.
                return this.Model.ApplicationName;
            }

            set
            {
                this.Model.ApplicationName = value;
            }
        }

        #region Properties

        /// <summary>
        /// Gets/Sets Name value.
        /// </summary>
        /// <value>Name property value.</value>
        public string Name
        {
            get
            {
                // An empty model name is replaced by the file name without extension, e.g.
                // "Themes/Blue.xyz" gives "Blue", and written back, so reading Name can change the
                // model; with an empty filename the name stays empty and is retried on the next
                // read.
                if (String.IsNullOrEmpty(this.Model.Name))
                {
                    this.Model.Name = IOPath.GetFileNameWithoutExtension(this.filename);
                }

                return this.Model.Name;
            }

            set
            {
                this.Model.Name = value;
            }
        }

        /// <summary>
        /// Gets Assets for this theme.
        /// </summary>
        public IAssets Assets => (IAssets)(this.assets ?? (this.assets = new Design.DataModel.Assets.Assets(null, this.Model.Assets)));

        /// <summary>
        /// Gets the assets, depending upon whether design or published.
        /// </summary>
        private IAssets AssetsForSerialization
        {
            get
            {
                // During fixup the theme's own assets are used regardless of type.
                if (this.Fixup)
                {
                    return this.Assets;
                }

                // Outside fixup, non-user themes serialize against the project's asset collection;
                // this requires a non-null Project implementing IProjectBase.
                if (this.Type != ThemeType.User)
                {
                    return ((IProjectBase)this.Project).Assets;
                }

                return this.Assets;
            }
        }

        public IMasterSlide CreateMasterSlideInstance()
        {
            // Delegates to the current project provider, not to this theme's Project.
            return ProjectProvider.Current.CreateMasterSlideInstance();
        }

        /// <summary>
        /// Gets/Sets Type value.
        /// </summary>
        /// <value>Type property value.</value>
        public ThemeType Type
        {
            get
            {
                return this.Model.Type;
            }

            set
            {
                this.Model.Type = value;
            }
        }

        /// <summary>
        /// Gets/Sets DisplayIndex value.
        /// </summary>
        /// <value>DisplayIndex property value.</value>
        public int DisplayIndex
        {
            get
            {
                return this.Model.DisplayIndex;
            }

            set
            {
                this.Model.DisplayIndex = value;
            }
        }

        #endregion

        public int LayoutCount
        {
            get
            {
                // Sums the layout counts of all masters; the result is zero when there are none.
                var count = 0;
                foreach (var master in this.MasterSlides)
                {
                    count += master.LayoutCount;
                }

                return count;
            }
        }

        /// <summary>
        /// Uses the explicitly assigned project's setting when the field is set (not the provider
        /// fallback), otherwise the value stored in the model.
        /// </summary>
        public bool UseNewAutofitDefaults => this.project?.UseNewAutofitDefaults ?? this.Model.UseNewAutofitDefaults;

        public override void MakeDirty()
        {
            // Besides the base dirty marking, every call notifies listeners that custom themes
            // changed.
            base.MakeDirty();

            // Used in insert theme dialog boxes to refresh lists based on modifications.
            ThemesProvider.Current.NotifyCustomThemesChanged();
        }

        public bool Fixup
        {
            get { return this.fixup; }
            // Setting the flag also sets Assets.Fixup, which creates the asset collection if it
            // does not exist yet.
            set { this.fixup = value; this.Assets.Fixup = value; }
        }

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="Theme"/> class.
        /// </summary>
        public Theme()
            : base(new ThemeModel())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Theme"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public Theme(ThemeModel model)
            : base(model)
        {
        }

        public override void OnModelChanged()
        {
            // Asset and master wrappers that already exist refresh from the changed model;
            // wrappers not yet created read the model when first built.
            base.OnModelChanged();
            this.assets?.OnModelChanged();
            this.masterslides?.OnModelChanged();
        }

        /// <summary>
        /// Gets a string representation for the current theme.
        /// </summary>
        /// <returns>
        /// A string that represents the current theme.
        /// </returns>
        public override string ToString()
        {
            // Goes through Name, so it may fill the model name from the filename.
            return this.Name;
        }

        #endregion

        /// <summary>
        /// Guid.Empty unless this theme was produced by Clone, which sets it to the source theme's
        /// Guid.
        /// </summary>
        public Guid BaseThemeGuid => this.basethemeguid;
        #region masterslides
        /// <summary>
        /// Returns true only for Custom themes outside a SaveToFile call; Design and User themes,
        /// and any theme while a save is running, return false.
        /// </summary>
        private bool ShouldSerializeMasterSlides()
        {
            // masterslides are only serialized to file actually saving, not embedding in a Project.
            // However, Design themes cannot be serialized at all.
            return this.Type == ThemeType.Custom && !this.Saving;
        }

        /// <summary>
        /// Resets the use counts on all the underlying master slides. This should always be followed
        /// by UpdateUseCounts.
        /// </summary>
        public void ResetUseCounts()
        {
            // Walks a read-only view of the masters and zeroes each one's counts.
            foreach (var master in this.MasterSlides.AsReadOnly())
            {
                master.ResetUseCounts();
            }
        }

        /// <summary>
        /// Update the use counts on the underlying master slides.
        /// </summary>
        public void UpdateUseCounts()
        {
            // Counts are rebuilt from the provider's current project, not this.Project; with no
            // project nothing is reset or counted.
            var project = ProjectProvider.Current;
            if (project != null)
            {
                // Reset first so the counts reflect only the references added by the scan below.
                ResetUseCounts();
                var scenes = project.GetAllScenes();
                foreach (var scene in scenes)
                {
                    foreach (var slide in scene.Slides)
                    {
                        var layout = slide.Layout;
                        if (layout != null)
                        {
                            // Each slide adds one reference to its own layout.
                            layout.AddRef(null);
                            if (slide.HasSubSlides)
                            {
                                // The set starts with the slide's layout so each distinct layout
                                // gains at most one reference per slide: a slide on layout A with
                                // sub-slides on A, B and B adds one to A and one to B.
                                var cache = new HashSet<IBaseLayout> { layout };
                                foreach (var subSlide in slide.SubSlides)
                                {
                                    var subSlideLayout = subSlide.Layout;
                                    if (cache.Add(subSlideLayout))
                                    {
                                        subSlideLayout.AddRef(null);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public bool IsMasterInUse(IMasterSlide master)
        {
            // Recounts the whole project on every call, so the answer matches the current slides
            // at the cost of a full scan.
            this.UpdateUseCounts();
            var layouts = master;
            // The master counts as in use when its UseCount is positive after the recount.
            return layouts.UseCount > 0;
        }

        public void RemoveMaster(IMasterSlide master)
        {
            // Removes the master from the collection without checking use; callers can ask
            // IsMasterInUse first.
            this.MasterSlides.Remove(master);
        }

        /// <summary>
        /// Deserialize the underlying masterslides.
        /// </summary>
        private void LoadMasterSlides()
        {
            // Builds the collection at most once; later calls keep the existing instance.
            if (this.masterslides == null)
            {
                // Stored master data in the model is wrapped as is; otherwise default masters come
                // from ThemeFactory for the project's file, or the current project file when there
                // is no project.
                if (this.Model.MasterSlides.HasChildren)
                {
                    this.masterslides = new MasterSlides(this.Model.MasterSlides, this);
                }
                else
                {
                    // Create defaults.
                    this.masterslides = (MasterSlides)ThemeFactory.CreateMasterSlides(this.Project?.ProjectFile ?? ProjectFile.Current, this);
                }
            }
        }

        /// <summary>
        /// Gets MasterSlides.
        /// </summary>
        /// <value>MasterSlides property value.</value>
        public IMasterSlides MasterSlides
        {
            get
            {
                if (this.masterslides == null)
                {
                    this.LoadMasterSlides();
                }

                // If loading still left the field null, the model's master data is wrapped
                // directly.
                return this.masterslides ?? (this.masterslides = new MasterSlides(this.Model.MasterSlides, this));
            }
        }

        public IBaseLayout GetLayout(Guid guid)
        {
            // First, search the internal guids.
            foreach (var master in this.MasterSlides)
            {
                if (master.InternalGuid.Equals(guid))
                {
                    return master;
                }

                var child = master.GetLayout(guid, true);
                if (child != null)
                {
                    return child;
                }
            }

            // Then search the guids.
            foreach (var master in this.MasterSlides)
            {
                if (master.Guid.Equals(guid))
                {
                    return master;
                }

                var child = master.GetLayout(guid, false);
                if (child != null)
                {
                    return child;
                }
            }

            // Null when neither pass finds the guid.
            return null;
        }

        /// <summary>
        /// Searches for a masterslide for the role name.
        /// </summary>
        /// <param name="role">
        /// </param>
        /// <returns>
        /// </returns>
        public IMasterSlide GetMasterForRole(string role)
        {
            // Returns the first master whose Role equals the argument exactly (case-sensitive), or
            // null.
            return this.MasterSlides.Find(master => master.Role == role);
        }

        /// <summary>
        /// Gets all master slides for the specified role.
        /// </summary>
        /// <param name="role">
        /// The role.
        /// </param>
        /// <returns>
        /// </returns>
        public IList<IMasterSlide> GetMastersForRole(string role)
        {
            // Returns every matching master in collection order.
            return this.MasterSlides.FindAll(master => master.Role == role);
        }

        /// <summary>
        /// Gets the default master responsible for rendering slide content except feedback icons.
        /// </summary>
        public IMasterSlide DefaultContentMaster
        {
            get
            {
                // Falls back to the first master when no master has the "Content" role; null only
                // when there are no masters.
                return this.GetMasterForRole("Content") ?? this.MasterSlides.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the master containing feedback icons.
        /// </summary>
        public IMasterSlide DefaultSlideLayerMaster
        {
            get
            {
                // Same fallback as DefaultContentMaster, using the "Feedback" role.
                return this.GetMasterForRole("Feedback") ?? this.MasterSlides.FirstOrDefault();
            }
        }

        protected override void DisposeManagedResources()
        {
            // Masters and assets are disposed and cleared, so the lazy getters would rebuild them
            // from the model if read again.
            base.DisposeManagedResources();
            if (this.masterslides != null)
            {
                this.masterslides.Dispose();
                this.masterslides = null;
            }

            this.thumbnail60X44?.Dispose();
            this.thumbnail28X28?.Dispose();
            if (this.assets != null)
            {
                this.assets.Dispose();
                this.assets = null;
            }
        }

        protected override Guid GuidToSerialize
        {
            get
            {
                // During fixup the existing guid is kept.
                if (this.Fixup)
                {
                    return base.GuidToSerialize;
                }

                if (this.Saving)
                {
                    // During SaveToFile each read yields a new guid, so the saved package carries
                    // a fresh identity while the in-memory Guid is unchanged.
                    return Guid.NewGuid();
                }

                return base.GuidToSerialize;
            }
        }

        public int CompareTo(object obj)
        {
            // Orders Design themes before all others, then by name with case-insensitive ordinal
            // comparison: a Design "Zeta" sorts before a Custom "Alpha", and "Alpha" before
            // "beta". The argument must be an ITheme.
            var theme = obj as ITheme;

            if (this.Type == ThemeType.Design)
            {
                if (theme.Type != ThemeType.Design)
                {
                    return -1;
                }
            }
            else if (theme.Type == ThemeType.Design)
            {
                return 1;
            }

            return string.Compare(Name, theme.Name, StringComparison.OrdinalIgnoreCase);
        }

        public void WriteXDocument(IXWriter writer)
        {
            // The theme part is added under relationship id "rId6"; the theme element and the
            // masters are both written through that part's writer.
            using (var themePartWriter = writer.AddNewPart<Zaldaren.Document.Parts.ThemePart>("rId6"))
            {
                themePartWriter.XContainer.Add(this.CreateXElement(themePartWriter, "theme"));
                this.MasterSlides.WriteXDocument(themePartWriter);
            }
        }

        /// <summary>
        /// Media part names for the large and small thumbnails come from the model.
        /// </summary>
        private string ThumbnailLargeTargetName => this.Model.ThumbnailLargeTargetName;

        private string ThumbnailSmallTargetName => this.Model.ThumbnailSmallTargetName;

        #endregion

        #region IModelObjectData LegacySerialization

        #region SerializationConstants

        /// <summary>
        /// Contains all constants used for serialization
        /// </summary>
        private static class SerializationConstants
        {
            /// <summary>
            /// Keys used for the thumbnail images in SerializationInfo.
            /// </summary>
            public const string Thumbnail60X44 = "thumbnail60x44";
            public const string Thumbnail28X28 = "thumbnail28x28";
        }

        #endregion
        
        /// <summary>
        /// Delegates entirely to the base constructor; values are applied through
        /// SetModelObjectData and LegacySetObjectData.
        /// </summary>
        private Theme(SerializationInfo info, StreamingContext context): base (info, context)
        {
        }

        /// <summary>
        /// Sets the data on the serialization info
        /// </summary>
        /// <param name="info">
        /// The storage.
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        protected override void GetModelObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetModelObjectData(info, context);
            // Thumbnails are stored only under the same rule the persistence participant uses.
            if (this.ShouldSerializeThumbnail())
            {
                info.AddValue(SerializationConstants.Thumbnail60X44, this.thumbnail60X44);
                info.AddValue(SerializationConstants.Thumbnail28X28, this.thumbnail28X28);
            }
        }

        protected override void SetModelObjectData(ModelSerializer<ThemeModel> modelSerializer, SerializationInfo info, StreamingContext context, bool isNew = false)
        {
            base.SetModelObjectData(modelSerializer, info, context, isNew);
            // The cached image is passed as the fallback value; a non-null result goes through
            // SetThumbnail60X44, which updates both the cache and the model.
            var image60x44 = Serialization.TryGetValue(info, SerializationConstants.Thumbnail60X44, this.thumbnail60X44);
            if (image60x44 != null)
            {
                this.SetThumbnail60X44(image60x44);
            }

            var image28x28 = Serialization.TryGetValue(info, SerializationConstants.Thumbnail28X28, this.thumbnail28X28);
            if (image28x28 != null)
            {
                this.SetThumbnail28X28(image28x28);
            }
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Entries are tried against the base class first and then against each known key in
            // order; the first match consumes the entry.
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetSimpleValue(entry, c, "name", this.Model.Name))
            {
                return true;
            }

            if (Serialization.GetSimpleValue(entry, c, "displayindex", this.Model.DisplayIndex))
            {
                return true;
            }

            if (Serialization.GetValue(entry, "assets") is IAssets assets)
            {
                // A legacy asset object is turned into XML through EmptyWriter and stored as the
                // model's asset element, from which the Assets property later builds its
                // collection.
                this.Model.Assets = new ThemeAssetsModel
                {
                    InnerElement = assets.CreateXElement(EmptyWriter.Empty, "Assets")
                };

                return true;
            }

            if (Serialization.GetSimpleValue(entry, c, "appfullname", this.Model.ApplicationName))
            {
                return true;
            }

            if (Serialization.GetValue(entry, "thumbnail60x44") is System.Drawing.Image thumbnail60x44)
            {
                // Legacy thumbnails go through the setters so the model thumbnails are filled too.
                this.SetThumbnail60X44(thumbnail60x44);
                return true;
            }

            if (Serialization.GetValue(entry, "thumbnail28x28") is System.Drawing.Image thumbnail28x28)
            {
                this.SetThumbnail28X28(thumbnail28x28);
                return true;
            }

            if (Serialization.GetValue(entry, "type") is ThemeType type)
            {
                this.Model.Type = type;
                return true;
            }

            if (Serialization.GetValue(entry, "masterslides") is IMasterSlides masterslides)
            {
                // Legacy masters are stored as model XML, so LoadMasterSlides later builds the
                // collection from it.
                this.Model.MasterSlides = new MasterSlidesModel
                {
                    InnerElement = masterslides.CreateXElement(EmptyWriter.Empty, "MasterSlides")
                };

                return true;
            }

            if (Serialization.GetSimpleValue(entry, c, "useNewAutofitDefaults", this.Model.UseNewAutofitDefaults))
            {
                return true;
            }
            
            // False tells the caller the entry was not recognized here.
            return false;
        }

        public override void OnDeserialization(object sender)
        {
            // Reattaches the masters' back reference to this theme if the collection already
            // exists.
            if (this.masterslides != null)
            {
                this.masterslides.Theme = this;
            }
        }

        private bool ShouldSerializeThumbnail()
        {
            // Without masters there is nothing to take thumbnails from.
            if (this.MasterSlides.Count == 0)
            {
                return false;
            }

            // A file save always writes the thumbnails.
            if (this.Saving)
            {
                return true;
            }

            var master = this.DefaultContentMaster;
            // Otherwise both model images must exist and have come from the current master
            // version: masterversion 5 against Version 6 gives false until GetThumbnails refreshes
            // them.
            if (this.Model.Thumbnail60X44?.Image != null && this.Model.Thumbnail28X28?.Image != null)
            {
                return this.masterversion == master.Version;
            }

            return false;
        }

        /// <summary>
        /// Clones the current theme; the clone records this theme as its base theme.
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            // Forces the masters to load so they are present when cloned, and lets each prepare
            // itself first.
            this.LoadMasterSlides();
            foreach (var master in this.MasterSlides)
            {
                master.BeforeClone();
            }

            var clone = (Theme)base.Clone();
            // The clone is always a Custom theme, whatever this theme's type.
            clone.Model.Type = ThemeType.Custom;

            // Necessary or theme selection on clone wil always apply this master theme because its guid
            // with match since the guid is cloned.
            clone.basethemeguid = this.Guid;
            return clone;
        }

        #endregion

        #region Thumbnails

        /// <summary>
        /// Thumbnail used in apply theme drop down and optionally used when formatting the output theme.
        /// </summary>
        public System.Drawing.Image Thumbnail60x44
        {
            get
            {
                this.GetThumbnails();
                // The possibly refreshed cached image wins; otherwise the model's image is taken
                // and cached.
                return this.thumbnail60X44 = this.thumbnail60X44 ?? this.Model.Thumbnail60X44?.Image;
            }
        }

        /// <summary>
        /// Thumbnail used in apply theme drop down and optionally used when formatting the output theme.
        /// </summary>
        public System.Drawing.Image Thumbnail28x28
        {
            get
            {
                this.GetThumbnails();
                return this.thumbnail28X28 = this.thumbnail28X28 ?? this.Model.Thumbnail28X28?.Image;
            }
        }

        private void GetThumbnails()
        {
            // Picks the default content master, whose getter already falls back to the first
            // master; a theme with no masters keeps its current thumbnails.
            IMasterSlide master = null;

            if (this.MasterSlides != null)
            {
                master = this.DefaultContentMaster;
                if (master == null)
                {
                    master = this.MasterSlides.FirstOrDefault();
                }
            }

            if (master != null)
            {
                // Ensure model thumbnails get updated the first time through.
                if (this.Model.Thumbnail28X28 == null || !this.Model.Thumbnail28X28.HasImage ||
                    this.Model.Thumbnail60X44 == null || !this.Model.Thumbnail60X44.HasImage)
                {
                    // A missing model image pushes masterversion one past the master's Version to
                    // force a refresh: Version 3 gives 4, the check below sees 4 differ from 3,
                    // refreshes and stores 3.
                    this.masterversion = master.Version + 1;
                }

                if (this.masterversion != master.Version)
                {
                    // The master's images are stored as the theme's own; later setter calls
                    // dispose them when they are replaced.
                    this.SetThumbnail60X44(master.Thumbnail60x44);
                    this.SetThumbnail28X28(master.Thumbnail28x28);
                    this.masterversion = master.Version;
                }
            }
        }

        /// <summary>
        /// Sets this.Model.Thumbnail60X44.
        /// </summary>
        /// <param name="image">
        /// The image to set.
        /// </param>
        private void SetThumbnail60X44(System.Drawing.Image image)
        {
            // The previous cached image is disposed before the new one is stored; a null image
            // removes the model thumbnail element.
            this.thumbnail60X44?.Dispose();
            this.thumbnail60X44 = image;
            if (image != null)
            {
                if (this.Model.Thumbnail60X44 == null)
                {
                    this.Model.Thumbnail60X44 = new ThemeThumbnail60X44Model();
                }

                this.Model.Thumbnail60X44.Image = image;
            }
            else
            {
                this.Model.Thumbnail60X44?.Remove();
            }
        }

        /// <summary>
        /// Sets this.Model.Thumbnail28X28.
        /// </summary>
        /// <param name="image">
        /// The image to set.
        /// </param>
        private void SetThumbnail28X28(System.Drawing.Image image)
        {
            // Mirrors SetThumbnail60X44 for the small thumbnail.
            this.thumbnail28X28?.Dispose();
            this.thumbnail28X28 = image;
            if (image != null)
            {
                if (this.Model.Thumbnail28X28 == null)
                {
                    this.Model.Thumbnail28X28 = new ThemeThumbnail28X28Model();
                }

                this.Model.Thumbnail28X28.Image = image;
            }
            else
            {
                this.Model.Thumbnail28X28?.Remove();
            }
        }
        #endregion

        /// <summary>
        /// Tooltip, section header and ToString all show Name, while the translation node guid is
        /// the item's Guid.
        /// </summary>
        public string Tooltip => this.Name;

        public IEnumerable<ITranslationNode> GetNodes()
        {
            // Translation nodes come entirely from the master slides.
            return this.MasterSlides.GetNodes();
        }

        public Guid TranslationNodeGuid => this.Guid;

        public string TranslationSectionHeader => this.Name;

        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant()
        {
            // Each theme gets its own participant that holds a back reference to it.
            return new ThemeModelPersistenceParticipant(this);
        }

        private sealed class ThemeModelPersistenceParticipant : IModelElementPersistenceParticipant
        {
            private Theme Theme { get; }

            /// <summary>
            /// The participant lets every element, attribute and child model be persisted; it only
            /// adjusts content in Prepare and AddContent.
            /// </summary>
            public bool CanPersist(ModelElement model)
            {
                return true;
            }

            public bool CanPersistAttribute(ModelElement model, ModelAttribute attribute)
            {
                return true;
            }

            public bool CanPersistChildModel(ModelElement model, ModelElement childModel, IModelWriterParticipant writerParticipant)
            {
                return true;
            }

            public void Prepare(ModelElement model, IModelWriter writer)
            {
                // Nothing is prepared without a writer.
                if (writer == null)
                {
                    return;
                }

                if (model is ThemeModel themeModel)
                {
                    // Copies the assigned project's autofit setting into the model when a project
                    // field is set.
                    themeModel.UseNewAutofitDefaults = this.Theme.project?.UseNewAutofitDefaults ?? themeModel.UseNewAutofitDefaults;
                    // Embed references are cleared first so they stay null unless thumbnails are
                    // written on this pass.
                    themeModel.EmbedRefLarge = null;
                    themeModel.EmbedRefSmall = null;
                    // Refreshes the thumbnails from the master before deciding whether to write
                    // them.
                    this.Theme.GetThumbnails();
                    if (this.Theme.ShouldSerializeThumbnail())
                    {
                        // Each image part is written once per writer context, as JPEG at quality
                        // 75; if a part with that name already exists it is reused.
                        if (!writer.Context.MediaDataPartExists(this.Theme.ThumbnailLargeTargetName))
                        {
                            using (var stream = writer.AddMediaDataPart(MediaDataPartType.Jpeg, this.Theme.ThumbnailLargeTargetName).Write())
                            {
                                this.Theme.Thumbnail60x44.SaveAsJpg(stream, 75);
                            }
                        }

                        // The model points at the large image part through a media reference from
                        // the writer.
                        themeModel.EmbedRefLarge = new ThemeEmbedRefLargeModel
                        {
                            Text = writer.AddMediaReference(this.Theme.ThumbnailLargeTargetName)
                        };

                        if (!writer.Context.MediaDataPartExists(this.Theme.ThumbnailSmallTargetName))
                        {
                            using (var stream = writer.AddMediaDataPart(MediaDataPartType.Jpeg, this.Theme.ThumbnailSmallTargetName).Write())
                            {
                                this.Theme.Thumbnail28x28.SaveAsJpg(stream, 75);
                            }
                        }

                        // Same reference step for the small image part.
                        themeModel.EmbedRefSmall = new ThemeEmbedRefSmallModel
                        {
                            Text = writer.AddMediaReference(this.Theme.ThumbnailSmallTargetName)
                        };
                    }
                }
            }

            public void AddContent(ModelElement model, XElement element, IModelWriter writer)
            {
                // When project assets stand in for the theme's own, the model's "assetLst" element
                // is replaced by one built from the project assets.
                if (this.Theme.AssetsForSerialization != this.Theme.Assets)
                {
                    element.Element("assetLst")?.Remove();
                    element.Add(new ThemeAssetsModel { InnerElement = this.Theme.AssetsForSerialization.CreateXElement(EmptyWriter.Empty, "Assets") }.CreateXElement(writer));
                }
            }

            public void AddManifestFeatureNames(IModelWriterParticipant writerParticipant)
            {
            }

            public ThemeModelPersistenceParticipant(Theme theme)
            {
                this.Theme = theme;
            }
        }
    }
}
