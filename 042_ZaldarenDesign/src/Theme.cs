using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design.Document;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Autofac;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Zaldaren.Design
{
    /// <summary>
    /// A theme: its slide masters (and through them the layouts), its own assets and its thumbnails.
    /// A project holds its theme in the theme part of its package; a theme file (.thmx) is a package
    /// of its own, opened through the <see cref="IThemePackageFactory"/>.
    /// </summary>
    [Serializable]
    public sealed class Theme : CollectionItem, IComparable, ITheme, ITranslationItemsProvider, ITranslationNode
    {
        internal const string LocalName = "theme";

        private const string MasterIdListName = "mstrIdLst";
        private const string AssetListName = "assetLst";
        private const string EmbedRefLargeName = "embedRefLg";
        private const string EmbedRefSmallName = "embedRefSm";

        /// <summary>
        /// Thumbnails are stored as media parts of these fixed names.
        /// </summary>
        private const string ThumbnailLargeTargetName = "auxiliaryThemeThumbnail.jpg";
        private const string ThumbnailSmallTargetName = "auxiliaryThemeThumbnailSmall.jpg";

        private string filename = string.Empty;
        private string name = string.Empty;
        private string appFullName = string.Empty;
        private int displayIndex = -1;
        private ThemeType type = ThemeType.BuiltIn;
        private bool useNewAutofitDefaults;
        private bool saving;
        private bool fixup;
        private IProject project;
        private IAssets assets;
        private MasterSlides masterslides;

        /// <summary>
        /// Version of the master the thumbnails were last taken from.
        /// </summary>
        private int masterversion;

        private Image thumbnail60X44;
        private Image thumbnail28X28;

        /// <summary>
        /// This theme derives from the theme with this guid.
        /// </summary>
        private Guid basethemeguid = Guid.Empty;

        #region Constructors

        public Theme()
        {
        }

        /// <summary>
        /// Copy Constructor. A copy is always a custom theme that records its source as base theme.
        /// </summary>
        public Theme(Theme other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            filename = other.filename;
            name = other.name;
            appFullName = other.appFullName;
            displayIndex = other.displayIndex;
            type = ThemeType.Custom;
            useNewAutofitDefaults = other.useNewAutofitDefaults;
            project = other.project;
            basethemeguid = other.Guid;
            if (other.assets != null)
            {
                assets = (IAssets)ObjectCloner.Clone(other.assets, copyOptions);
            }
            if (other.masterslides != null)
            {
                masterslides = new MasterSlides(other.masterslides, copyOptions) { Theme = this };
            }
            if (other.thumbnail60X44 != null)
            {
                thumbnail60X44 = new Bitmap(other.thumbnail60X44);
            }
            if (other.thumbnail28X28 != null)
            {
                thumbnail28X28 = new Bitmap(other.thumbnail28X28);
            }
        }

        public Theme(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// A built-in theme made from its masters, which are its own (it has no file and reads
        /// nothing from a project's package); they join the list before it is the theme's, so no
        /// project hears of them.
        /// </summary>
        internal Theme(string name, IEnumerable<IMasterSlide> masters)
        {
            this.name = name;
            var list = new MasterSlides();
            foreach (var master in masters)
            {
                list.Add(master);
            }
            list.Theme = this;
            masterslides = list;
        }

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        private Theme(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Properties

        protected override XName XName => LocalName;

        public string Filename
        {
            get => filename;
            set => filename = value;
        }

        public bool Saving => saving;

        /// <summary>
        /// Without a project set, the current project while a project file is open.
        /// </summary>
        public IProject Project
        {
            get => project ?? (ProjectFile.Current == null ? null : ProjectProvider.Current);
            set => project = value;
        }

        /// <summary>
        /// The product version the theme was created in.
        /// </summary>
        public string AppFullName
        {
            get => appFullName;
            set => appFullName = value;
        }

        /// <summary>
        /// A missing name is filled in from the file name without extension.
        /// </summary>
        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(name))
                {
                    name = System.IO.Path.GetFileNameWithoutExtension(filename);
                }
                return name;
            }
            set => name = value;
        }

        public ThemeType Type
        {
            get => type;
            set => type = value;
        }

        public int DisplayIndex
        {
            get => displayIndex;
            set => displayIndex = value;
        }

        public IAssets Assets => assets ??= new Assets(null);

        /// <summary>
        /// In fixup mode, and for custom themes, the theme's own assets; otherwise the project's.
        /// </summary>
        private IAssets AssetsForSerialization =>
            Fixup || Type == ThemeType.Custom || Project == null ? Assets : ((IProjectBase)Project).Assets;

        public bool Fixup
        {
            get => fixup;
            set
            {
                fixup = value;
                Assets.Fixup = value;
            }
        }

        public int LayoutCount => MasterSlides.Sum(master => master.LayoutCount);

        /// <summary>
        /// A project's setting takes precedence over the theme's own.
        /// </summary>
        public bool UseNewAutofitDefaults => project?.UseNewAutofitDefaults ?? useNewAutofitDefaults;

        public Guid BaseThemeGuid => basethemeguid;

        /// <summary>
        /// The masters read with the theme; for a theme read without them, those of its theme
        /// package, and an empty list when there are none.
        /// </summary>
        public IMasterSlides MasterSlides
        {
            get
            {
                if (masterslides == null)
                {
                    masterslides = ThemeFactory.CreateMasterSlides(Project?.ProjectFile as ProjectFile ?? ProjectFile.Current, this) as MasterSlides
                        ?? new MasterSlides(this);
                    masterslides.Theme = this;
                }
                return masterslides;
            }
        }

        /// <summary>
        /// The master for slide content; the first master when none has the "Content" role.
        /// </summary>
        public IMasterSlide DefaultContentMaster => GetMasterForRole("Content") ?? MasterSlides.FirstOrDefault();

        /// <summary>
        /// The master holding the feedback layers; the first master when none has the "Feedback" role.
        /// </summary>
        public IMasterSlide DefaultSlideLayerMaster => GetMasterForRole("Feedback") ?? MasterSlides.FirstOrDefault();

        public string Tooltip => Name;

        public Guid TranslationNodeGuid => Guid;

        public string TranslationSectionHeader => Name;

        #endregion

        #region Methods

        public override void MakeDirty()
        {
            base.MakeDirty();
            // The insert theme dialogs refresh their lists on this.
            ThemesProvider.Current.NotifyCustomThemesChanged();
        }

        public bool IsMasterInUse(IMasterSlide master)
        {
            UpdateUseCounts();
            return master.UseCount > 0;
        }

        public void RemoveMaster(IMasterSlide master) => MasterSlides.Remove(master);

        /// <summary>
        /// Looks for the guid among the masters' and layouts' internal guids first, then among their guids.
        /// </summary>
        public IBaseLayout GetLayout(Guid guid)
        {
            foreach (var master in MasterSlides)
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
            foreach (var master in MasterSlides)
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
            return null;
        }

        public IMasterSlide GetMasterForRole(string role) => MasterSlides.FirstOrDefault(master => master.Role == role);

        public IList<IMasterSlide> GetMastersForRole(string role) => MasterSlides.Where(master => master.Role == role).ToList();

        /// <summary>
        /// Zeroes the use counts of the masters and their layouts; follow it with UpdateUseCounts.
        /// </summary>
        public void ResetUseCounts()
        {
            foreach (var master in MasterSlides.AsReadOnly())
            {
                master.ResetUseCounts();
            }
        }

        /// <summary>
        /// Recounts, over every slide of the current project, the use of each layout; a slide and its
        /// sub-slides count one use of a layout they share.
        /// </summary>
        public void UpdateUseCounts()
        {
            var currentProject = ProjectProvider.Current;
            if (currentProject == null)
            {
                return;
            }
            ResetUseCounts();
            foreach (var scene in currentProject.GetAllScenes())
            {
                foreach (var slide in scene.Slides)
                {
                    var layout = slide.Layout;
                    if (layout == null)
                    {
                        continue;
                    }
                    layout.AddRef(null);
                    if (slide.HasSubSlides)
                    {
                        var counted = new HashSet<IBaseLayout> { layout };
                        foreach (var subSlide in slide.SubSlides)
                        {
                            var subSlideLayout = subSlide.Layout;
                            if (subSlideLayout != null && counted.Add(subSlideLayout))
                            {
                                subSlideLayout.AddRef(null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A clone is a custom theme with this theme as its base theme.
        /// </summary>
        public override object Clone()
        {
            foreach (var master in MasterSlides)
            {
                master.BeforeClone();
            }
            var clone = (Theme)base.Clone();
            clone.type = ThemeType.Custom;
            clone.basethemeguid = Guid;
            return clone;
        }

        /// <summary>
        /// Built-in themes sort before the others; within a group by name, ignoring case.
        /// </summary>
        public int CompareTo(object obj)
        {
            var theme = obj as ITheme;
            if (Type == ThemeType.BuiltIn && theme.Type != ThemeType.BuiltIn)
            {
                return -1;
            }
            if (Type != ThemeType.BuiltIn && theme.Type == ThemeType.BuiltIn)
            {
                return 1;
            }
            return string.Compare(Name, theme.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString() => Name;

        private static IThemePackageFactory ThemePackageFactory => ContainerFactoryBase.Container.Resolve<IThemePackageFactory>();

        public IPackage OpenThemePackage() => ThemePackageFactory.OpenThemePackage(Filename);

        /// <summary>
        /// Writes the theme into a theme package of its own: the asset list into the main part, then
        /// the theme part. True when the file exists afterwards.
        /// </summary>
        public bool SaveToFile(string fileName)
        {
            filename = fileName;
            saving = true;
            try
            {
                using var package = ThemePackageFactory.CreateThemePackage(fileName);
                var mainPart = package.MainPart ?? package.AddMainPart();
                using (var context = new XStreamingContext(package, XContextState.Theme, ProjectFile.Current?.FileVersionEnforcer))
                using (var writer = new XWriter(package, mainPart, context, null))
                {
                    writer.Add(new XElement(ProjectProvider.Current?.XName ?? "project",
                        AssetsForSerialization.CreateXElement(writer, "mediaLst")));
                    WriteXDocument(writer);
                }
                package.Save();
            }
            finally
            {
                saving = false;
            }
            return System.IO.File.Exists(fileName);
        }

        /// <summary>
        /// The theme element and its masters go into the theme part "rId6".
        /// </summary>
        public void WriteXDocument(IXWriter writer)
        {
            using var themePartWriter = writer.AddNewPart<Zaldaren.Document.Parts.ThemePart>("rId6");
            themePartWriter.XContainer.Add(CreateXElement(themePartWriter, LocalName));
            MasterSlides.WriteXDocument(themePartWriter);
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);
            element.Add(new XAttribute("name", Name),
                new XAttribute("displayIdx", displayIndex),
                new XAttribute("appName", AssemblyEx.GetEntryAssembly()?.FullName ?? appFullName),
                EnumValue.ToXAttribute("type", type),
                new XAttribute("UseNewAutofitDefaults", UseNewAutofitDefaults),
                ((IXElementCreator)MasterSlides).CreateXElement(writer, MasterIdListName),
                AssetsForSerialization.CreateXElement(writer, AssetListName));

            GetThumbnails();
            if (ShouldSerializeThumbnail())
            {
                element.Add(new XElement(EmbedRefLargeName, WriteThumbnail(writer, ThumbnailLargeTargetName, Thumbnail60x44)),
                    new XElement(EmbedRefSmallName, WriteThumbnail(writer, ThumbnailSmallTargetName, Thumbnail28x28)));
            }
            return element;
        }

        /// <summary>
        /// A media part of the name is written once per writing context; every theme adds its reference.
        /// </summary>
        private static string WriteThumbnail(IXWriter writer, string targetName, Image image)
        {
            if (!writer.Context.MediaDataPartExists(targetName))
            {
                using var stream = writer.AddMediaDataPart(MediaDataPartType.Jpeg, targetName).Write();
                image.Save(stream, ImageFormat.Jpeg);
            }
            return writer.AddMediaReference(targetName);
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            name = xelement.Attribute("name", string.Empty);
            displayIndex = (int?)xelement.Attribute("displayIdx") ?? -1;
            appFullName = xelement.Attribute("appName", string.Empty);
            type = xelement.Attribute("type", ThemeType.BuiltIn);
            useNewAutofitDefaults = xelement.Attribute("UseNewAutofitDefaults", false);

            var assetList = xelement.Element(AssetListName);
            if (assetList != null)
            {
                assets = new Assets(null, assetList, context);
            }

            var masterIdList = xelement.Element(MasterIdListName);
            if (masterIdList != null)
            {
                masterslides = new MasterSlides(masterIdList, context) { Theme = this };
            }

            // The thumbnails come from media parts of fixed names, when the theme refers to them.
            if (!string.IsNullOrEmpty((string)xelement.Element(EmbedRefLargeName)))
            {
                thumbnail60X44 = context.GetMediaDataPart(ThumbnailLargeTargetName)?.GetImage();
            }
            if (!string.IsNullOrEmpty((string)xelement.Element(EmbedRefSmallName)))
            {
                thumbnail28X28 = context.GetMediaDataPart(ThumbnailSmallTargetName)?.GetImage();
            }
        }

        public override void OnDeserialization(object sender)
        {
            if (masterslides != null)
            {
                masterslides.Theme = this;
            }
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            masterslides?.Dispose();
            masterslides = null;
            thumbnail60X44?.Dispose();
            thumbnail60X44 = null;
            thumbnail28X28?.Dispose();
            thumbnail28X28 = null;
            assets?.Dispose();
            assets = null;
        }

        #endregion

        #region Thumbnails

        /// <summary>
        /// Thumbnail of the apply theme list, taken from the default content master.
        /// </summary>
        public Image Thumbnail60x44
        {
            get
            {
                GetThumbnails();
                return thumbnail60X44;
            }
        }

        public Image Thumbnail28x28
        {
            get
            {
                GetThumbnails();
                return thumbnail28X28;
            }
        }

        /// <summary>
        /// Takes the thumbnails from the default content master when it has changed since they were
        /// last taken, or when there are none yet.
        /// </summary>
        private void GetThumbnails()
        {
            var master = DefaultContentMaster;
            if (master == null)
            {
                return;
            }
            if (thumbnail60X44 == null || thumbnail28X28 == null)
            {
                masterversion = master.Version + 1;
            }
            if (masterversion != master.Version && master.Thumbnail60x44 != null)
            {
                SetThumbnails(new Bitmap(master.Thumbnail60x44), master.Thumbnail28x28 == null ? null : new Bitmap(master.Thumbnail28x28));
                masterversion = master.Version;
            }
        }

        private void SetThumbnails(Image large, Image small)
        {
            thumbnail60X44?.Dispose();
            thumbnail60X44 = large;
            thumbnail28X28?.Dispose();
            thumbnail28X28 = small;
        }

        /// <summary>
        /// Written while saving a theme file, or when both thumbnails are current with the master.
        /// </summary>
        private bool ShouldSerializeThumbnail()
        {
            if (MasterSlides.Count == 0 || thumbnail60X44 == null || thumbnail28X28 == null)
            {
                return false;
            }
            return saving || masterversion == DefaultContentMaster.Version;
        }

        #endregion

        #region Assets, clipboard and translation

        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            foreach (var master in MasterSlides)
            {
                master.ReplaceAsset(replacementAssetInfo);
            }
        }

        /// <summary>
        /// Masters add their references in parallel, so the calculator is called from several threads.
        /// </summary>
        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            Parallel.ForEach(MasterSlides, master => master.AddAssetReference(calculator));
        }

        public string ConsumerName => null;

        public IndexPath IndexPath => IndexPath.Empty;

        public IAssetConsumerSlide ConsumerSlide => null;

        public bool IsContainedWithinScene(object scene) => false;

        public bool IsContainedWithinSlide(object slide) => false;

        void IAssetConsumer.Navigate()
        {
        }

        public List<Guid> GetAssetGuids() => MasterSlides.SelectMany(master => master.GetAssetGuids()).ToList();

        public void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
        {
            foreach (var master in MasterSlides)
            {
                master.UpdateAsset(oldAssetGuid, newAsset);
            }
        }

        public List<Guid> GetLayoutGuids(IProject project) => new List<Guid>();

        public void UpdateGuids(GuidChangedEventArgs e)
        {
        }

        public List<Guid> GetVariableGuids() => new List<Guid>();

        public void UpdateVariable(IVariable oldVariable, IVariable newVariable)
        {
        }

        public void RenameVariable(IVariable variable, string oldName, string newName)
        {
        }

        public IEnumerable<Guid> GetExtraDataGuids(IProject project) => Enumerable.Empty<Guid>();

        public object GetExtraDataObject(Guid guid) => null;

        public void UpdateExtraData(object extraDataObject, Guid guid)
        {
        }

        public bool UpgradeAutofit() => false;

        public void DowngradeAutofit()
        {
        }

        public void ScaleText(float scale)
        {
        }

        public IEnumerable<IProjectNode> GetNodes() => MasterSlides.GetNodes();

        /// <summary>
        /// The text of the masters (and through them their layouts) that provide it.
        /// </summary>
        public IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language = null) =>
            MasterSlides.OfType<ITranslationItemsProvider>().SelectMany(provider => provider.GetTranslationTextItemsForTarget(target, language));

        #endregion
    }
}
