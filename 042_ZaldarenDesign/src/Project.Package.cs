/*
 * Handles how a project is saved to a package and loaded from it, and keeps the workspace view
 * settings and background preview state that go with that. View settings are read from a lazily
 * created PropertyStore and fall back to Workspace defaults when the store holds no value. Changes
 * to the store flow through its events into undo grouping, dirty marking and change notifications.
 * SaveToPackage writes the package parts under fixed relationship ids (thumbnail rId1, extended
 * properties rId2, view properties rId3, default styles rId4, player data rId5) and writes the
 * feature manifest (rId7) last. The manifest goes last because it lists the features referenced by
 * the earlier writes. ReadPackageParts reads back the project element, the rId6 theme, the rId4
 * styles and the rId5 player data. PreparePreview, worker_RunWorkerCompleted and CancelPreview
 * share backgroundPreviewTask, so at most one preview worker is tracked at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using Zaldaren.Resources;
using Document=Zaldaren.Document;
using System.IO;
using Zaldaren.Document.Parts;
using Zaldaren.Design.Document;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Autofac;
using Zaldaren.Translation;
using Zaldaren.Triggers;
using Zaldaren.Player;
using Zaldaren.Design.ErrorList.Issues;
using System.Runtime;
using Zaldaren.Undo;
using Zaldaren.Configuration;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.ComponentModel;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Design.Localization;
using Zaldaren.Caching;
using Zaldaren.Design.Localization.Internal;
using Zaldaren.Globalization;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Utility;
using Zaldaren.Progress;
using Zaldaren.Text.Forms;
using Zaldaren.Design.Document;
using Zaldaren.Design.Localization.Properties;
using JoinableTaskContext = Microsoft.VisualStudio.Threading.JoinableTaskContext;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using PropertyStore = Zaldaren.Design.PropertyStore;

namespace Zaldaren.Design
{
    public abstract partial class Project : DisposableBase, IProject
    {
        /// <summary>
        /// A new id is generated for each instance, and serialization tests skip this field.
        /// </summary>
        [SerializationTestIgnore]
        private readonly Guid projectThumbnailId = Guid.NewGuid();
        [SerializationTestIgnore]
        private Guid stateguid = Guid.Empty;

        public bool CanCollectLayoutIssueFinderFeedback { get; set; } = true;

        private LinkedList<ISlideBase> slideViewHistory = new LinkedList<ISlideBase>();
        /// <summary>
        /// Keyed by language object, not by name; ReadPackageParts only adds entries whose element
        /// name matches a language that is already loaded.
        /// </summary>
        private Dictionary<ILanguage, Guid> reachProjectIds = new Dictionary<ILanguage, Guid>();
        /// <summary>
        /// New projects start as upgraded; a load overwrites this from the
        /// "reviewItemLinkingUpgraded" attribute.
        /// </summary>
        private bool reviewItemLinkingUpgraded = true;

        /// <summary>
        /// Loaded from the project element's "reviewProjectId" attribute.
        /// </summary>
        public Guid LocalizationProjectId { get; set; } = Guid.Empty;
        /// <summary>
        /// Keys are element local names; values are parsed with the invariant culture and
        /// RoundtripKind, so the stored DateTimeKind survives a load.
        /// </summary>
        public Dictionary<string, DateTime> LastAppliedChangeRequests { get; set; } = new Dictionary<string, DateTime>();

        /// <summary>
        /// A load replaces the whole list with the values of the "linkedReviewItemLst" children.
        /// </summary>
        private List<string> linkedReviewItems = new List<string>();
        /// <summary>
        /// Set from the "pG" attribute on load, and left empty when that attribute is absent.
        /// </summary>
        private Guid primaryguid = Guid.Empty;

        private Guid guid = Guid.Empty;

        /// <summary>
        /// Serialization tests skip this field.
        /// </summary>
        [SerializationTestIgnore]
        private readonly Dictionary<Guid, int> masterSnapshot = new Dictionary<Guid, int>();
        /// <summary>
        /// Filled from "defmgs" items on load; when an item key repeats, the later item overwrites
        /// the earlier one.
        /// </summary>
        private Dictionary<string, Guid> defaultmasterguids = new Dictionary<string, Guid>();

        private readonly MaxAssetSizes maxPictureAssetSizes = new MaxAssetSizes();
        private bool defaultGenerateCaptions = true;
        /// <summary>
        /// Keys compare without regard to case, so report names that differ only in case share one
        /// entry; a non-empty map also counts toward the localization billing feature check in
        /// SaveToPackage.
        /// </summary>
        private Dictionary<string, List<string>> translationMemoryReportIds = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The getter returns the stored value or the Workspace default. The setter writes only
        /// when the effective value differs, which avoids the undo grouping and dirty mark raised
        /// by a write. So assigning the workspace default while nothing is stored writes nothing,
        /// and the setting keeps following the workspace.
        /// </summary>
        public bool SnapObjectsToObjects
        {
            get => Properties.GetBool(PropSnapObjectsToObjects, Workspace.SnapObjectsToObjects);
            set
            {
                if (SnapObjectsToObjects != value)
                {
                    Properties.SetBool(PropSnapObjectsToObjects, value);
                }
            }
        }

        /// <summary>
        /// Unlike SnapObjectsToObjects, the setter writes without comparing first;
        /// OnPropertyChanged turns the write into NotifyShowGridChanged.
        /// </summary>
        public bool ShowGrid
        {
            get => Properties.GetBool(PropShowGrid, Workspace.ShowGrid);
            set => Properties.SetBool(PropShowGrid, value);
        }

        public bool ShowGuides
        {
            get => Properties.GetBool(PropShowGuides, Workspace.ShowGuides);
            set => Properties.SetBool(PropShowGuides, value);
        }

        /// <summary>
        /// Only read here, when the view properties part is written.
        /// </summary>
        private bool ShowSmartGuides => Properties.GetBool(PropShowSmartGuides, Workspace.ShowSmartGuides);

        public bool LockGuides
        {
            get => Properties.GetBool(PropLockGuides, Workspace.LockGuides);
            set => Properties.SetBool(PropLockGuides, value);
        }

        /// <summary>
        /// The same value is saved as both the cx and the cy grid spacing.
        /// </summary>
        public int GridSpacing
        {
            get => Properties.GetInteger(PropGridSpacing, Workspace.GridSpacing);
            set => Properties.SetInteger(PropGridSpacing, value);
        }

        /// <summary>
        /// Reads false when the store holds no value; the constructor sets true for new projects.
        /// The setter writes only on a real change, as SnapObjectsToObjects does.
        /// </summary>
        bool ReviewPlaceholdersUpgraded
        {
            get => Properties.GetBool(PropReviewPlaceholdersUpgraded, false);
            set
            {
                if (ReviewPlaceholdersUpgraded != value)
                {
                    Properties.SetBool(PropReviewPlaceholdersUpgraded, value);
                }
            }
        }

        /// <summary>
        /// Reads 0 when unset; the constructor sets new projects to the upgrader's latest version.
        /// </summary>
        public int PlayerStringsUpgradeVersion
        {
            get => Properties.GetInteger(PropPlayerStringsUpgradeVersion, 0);
            set => Properties.SetInteger(PropPlayerStringsUpgradeVersion, value);
        }

        /// <summary>
        /// Built on first access from the project size unless ReadPackageParts has already loaded a
        /// "guideLst".
        /// </summary>
        public Guides Guides => guides ?? (guides = CreateGuides());

        /// <summary>
        /// Places two vertical and two horizontal guides one fifth of the way in from each edge,
        /// measured from the slide center. For a 720x540 size, the center is 360/270 and the steps
        /// are 144/108, so the guides sit at -216 and 216 horizontally and at -162 and 162
        /// vertically.
        /// </summary>
        private Guides CreateGuides()
        {
            int horizontalCenter = Size.Width / 2;
            int verticalCenter = Size.Height / 2;
            int columnWidth = (int)Math.Round(Size.Width / 5.0f);
            int rowHeight = (int)Math.Round(Size.Height / 5.0f);

            var guides = new Guides();
            guides.Add(new VerticalGuide(columnWidth - horizontalCenter));
            guides.Add(new VerticalGuide(Size.Width - columnWidth - horizontalCenter));
            guides.Add(new HorizontalGuide(rowHeight - verticalCenter));
            guides.Add(new HorizontalGuide(Size.Height - rowHeight - verticalCenter));
            return guides;
        }

        

        /// <summary>
        /// Virtual so derived projects can supply their own master slide type.
        /// </summary>
        public virtual IMasterSlide CreateMasterSlideInstance()
        {
            return new MasterSlide();
        }

        /// <summary>
        /// The dialog that adds or edits a trigger of this project.
        /// </summary>
        public virtual Triggers.UI.TriggerWizard CreateTriggerWizardInstance(bool canChangeProvider)
        {
            return new Triggers.UI.TriggerWizard(canChangeProvider);
        }

        /// <summary>
        /// The returned collection is bound to this project.
        /// </summary>
        protected virtual IVariables CreateVariablesInstance()
        {
            return new Triggers.Variables(this);
        }


        /// <summary>
        /// The OnLoaded override hook runs before external Loaded subscribers, and both receive the
        /// same FileEventArgs.
        /// </summary>
        public void NotifyLoaded(string filename, bool isNew)
        {
            var e = new FileEventArgs(filename, isNew);
            OnLoaded(e);
            Loaded?.Invoke(this, e);
        }

        protected virtual void OnLoaded(FileEventArgs e)
        {
        }

        /// <summary>
        /// Blocks until the running worker has stopped, then clears the field so PreparePreview can
        /// start a new one; it does nothing when no preview is running.
        /// </summary>
        public void CancelPreview()
        {
            if (backgroundPreviewTask == null)
            {
                return;
            }
            backgroundPreviewTask.CancelAndWait();
            backgroundPreviewTask = null;
        }

        /// <summary>
        /// Returns at once, without calling completedCallback, while a preview worker is tracked.
        /// Otherwise it sets up a publish worker for the preview folder and starts it
        /// asynchronously.
        /// </summary>
        public void PreparePreview(IPlayerContentProvider provider, bool showProgress, RunWorkerCompletedEventHandler completedCallback)
        {
            if (backgroundPreviewTask != null)
            {
                return;
            }

            var progressManager = PublishProgressManagerFactory.Create();
            // Stored so that PreviewProgressOnPercentChanged can drop events from the managers of
            // earlier previews.
            currentProgressManager = progressManager;

            if (showProgress)
            {
                progressManager.ProgressReporter.PercentChanged += PreviewProgressOnPercentChanged;    
            }

            var errors = new List<string>();
            var worker = new PublishBackgroundWorker(this, progressManager.ProgressProvider, new PlayerWriterFactory(), PreviewFolder, errors, CreatePublishUserData(), completedCallback);

            PlayerData.PublishContentProvider = provider;
            worker.ContentProvider = provider;
            worker.Parts = PlayerParts.PlayerResources;
            // Keeps the provider's publish type and adds the Preview flag.
            worker.PublishType = provider.PublishType | PlayerWriterType.Preview;
            worker.WorkerReportsProgress = showProgress;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            PublishSetting.InvariantLanguageTargetName = "Preview";
            
            // With localization available, the preview publishes only the current display
            // language, with the primary language passed along.
            if (Features.Localization.IsAvailable(false))
            {
                PublishSetting.LanguageOutputType = LanguageOutputTypeResolver.ForPreview(this);
                PublishSetting.Language = Languages.DisplayLanguage;
                PublishSetting.Languages = new List<ILanguage>() { Languages.DisplayLanguage };
                PublishSetting.PrimaryLanguage = Languages.PrimaryLanguage;
            }
            
            
            var mainForm = MainFormBase.Current;

            // The shared PlayerData provider is set only while the worker and publish settings are
            // being set up; the worker keeps its own ContentProvider reference.
            PlayerData.PublishContentProvider = null;
            // Assigned before RunWorkerAsync so that any later PreparePreview call sees the
            // running worker and returns.
            backgroundPreviewTask = worker;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// May be raised on any thread. It ignores the event when the main form is gone, has no
        /// handle or has no preview view, or when the sender is not the current progress manager.
        /// Off the main thread it posts itself back through BeginInvoke so the checks run again on
        /// the UI thread.
        /// </summary>
        void PreviewProgressOnPercentChanged(object sender, TypedEventArgs<float> e)
        {
            // Guard if PreviewView captured this event once but reassigned a new PreviewView thereafter.
            var mainView = MainFormBase.Current as MainForm;
            
            if (mainView == null || 
                mainView.IsDisposed || 
                mainView.Disposing || 
                !mainView.IsHandleCreated || 
                mainView.PreviewView == null)
            {
                return;
            }

            if (sender != currentProgressManager)
            {
                return;
            }

            if (!ThreadHelper.IsMainThread)
            {
                try
                {
                    // An InvalidOperationException is swallowed only when the form was disposed or
                    // lost its handle in the meantime; any other cause still throws.
                    mainView.BeginInvoke(() => PreviewProgressOnPercentChanged(sender, e));
                }
                catch (InvalidOperationException) when (mainView.IsDisposed || mainView.Disposing || !mainView.IsHandleCreated) {}
                return;
            }

            // The percentage is rounded to an int and shown as the current position.
            mainView.PreviewView.ShowProgress(this, new ProgressEventArgs(this, ProgressOperation.Show, ProgressSpecified.UpperBound | ProgressSpecified.Current, message: null, upperBound: LastPropertyId, current: e.Value.RoundToInt()));
        }

        /// <summary>
        /// Detaches itself, hides progress if the worker reported any, and disposes the worker. It
        /// clears backgroundPreviewTask only when the field still holds this worker, so a worker
        /// finishing after CancelPreview and a newer PreparePreview leaves the newer preview
        /// tracked.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var worker = (STABackgroundWorker)sender;

            worker.RunWorkerCompleted -= worker_RunWorkerCompleted;

            if (worker.WorkerReportsProgress)
            {
                ProjectFile.OnProgress(new ProgressEventArgs(this, ProgressOperation.Hide, ProgressSpecified.UpperBound | ProgressSpecified.Current, message: null, upperBound: LastPropertyId, current: LastPropertyId));
            }
            worker.Dispose();

            if (backgroundPreviewTask == worker)
            {
                backgroundPreviewTask = null;
            }
        }

        /// <summary>
        /// Occurs when the preview data for a project has dirtied.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnDirtyPreview(EventArgs e)
        {
            // The handler is looked up in the Events list under the EventDirtyPreview key; with no
            // subscribers nothing is raised.
            var eh = (EventHandler)Events[EventDirtyPreview];
            eh?.Invoke(this, e);
        }

        /// <summary>
        /// Notifies that the presentation changes has occurred which also involves changing any representations.
        /// Meaning that any preview data will also need to change so the dirty preview notification will also be raised.
        /// </summary>
        public void NotifyDirtyPreview()
        {
            OnDirtyPreview(EventArgs.Empty);
        }

        /// <summary>
        /// Created on first access, and its four events are wired to this project once. Every
        /// property getter above goes through here, so the first read also sets up undo and dirty
        /// tracking.
        /// </summary>
        protected PropertyStore Properties
        {
            get
            {
                if (props != null) return props;
                props = new PropertyStore();
                props.PropertyChanging += props_PropertyChanging;
                props.PropertyChanged += props_PropertyChanged;
                props.Reverting += props_Reverting;
                props.Reverted += props_Reverted;
                return props;
            }
        }
        private void props_PropertyChanging(object sender, Zaldaren.ThreeSixty.Model.EventArgs<PropertyStore.Descriptor, object, string> e)
        {
            OnPropertyChanging(sender, e);
        }

        /// <summary>
        /// Changes to the asset metadata map are not recorded for undo, and nothing is recorded
        /// when there is no UndoManager. Otherwise the sending store is added to an undo group
        /// named by e.Item3; the group may be null, and a sender that is not IHistoryData adds
        /// null.
        /// </summary>
        protected void OnPropertyChanging(object sender, Zaldaren.ThreeSixty.Model.EventArgs<PropertyStore.Descriptor, object, string> e)
        {
            if (e.Item1 == PropAssetMetadataMap || UndoManager == null)
            {
                return;
            }

            using (var group = UndoManager.BeginUndoGrouping(e.Item3))
            {
                group?.Add(sender as IHistoryData);
            }
        }

        private void props_PropertyChanged(object sender, Zaldaren.ThreeSixty.Model.EventArgs<PropertyStore.Descriptor, object> e)
        {
            OnPropertyChanged(sender, e);
        }

        /// <summary>
        /// Marks the project dirty except for asset metadata map changes and changes made during a
        /// revert, which OnPropertiesReverted covers once at the end. It then raises the
        /// notification that matches the changed descriptor.
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, Zaldaren.ThreeSixty.Model.EventArgs<PropertyStore.Descriptor, object> e)
        {
            if (e.Item1 != PropAssetMetadataMap && !(sender as PropertyStore).IsReverting)
            {
                MakeDirty(false);
            }

            var descriptor = e.Item1;
            var value = e.Item2;

            if (descriptor == PropShowGrid)
            {
                NotifyShowGridChanged();
            }
            else if (descriptor == PropShowGuides)
            {
                NotifyShowGuidesChanged();
            }
            else if (descriptor == PropLockGuides)
            {
                NotifyLockGuidesChanged();
            }
            else if (descriptor == PropSize)
            {
                // A size may arrive as a SizeWrapper or as a Size; any other value stays
                // Size.Empty, which suppresses the notification, as does a revert in progress.
                Size value2 = Size.Empty;

                if (value is PropertyStore.SizeWrapper wrapper)
                {
                    value2 = wrapper.Value;
                }
                else if (value is Size size1)
                {
                    value2 = size1;
                }

                if (!value2.IsEmpty && !this.Properties.IsReverting)
                {
                    NotifyProjectSizeChanged();
                }
            }
        }
        private void props_Reverting(object sender, RevertEventArgs e)
        {
            OnPropertiesReverting(sender, e);
        }

        protected virtual void OnPropertiesReverting(object sender, RevertEventArgs e)
        {
        }

        private void props_Reverted(object sender, RevertEventArgs e)
        {
            OnPropertiesReverted(sender, e);
        }

        /// <summary>
        /// A revert marks the project dirty once here, instead of once for each property changed
        /// during it.
        /// </summary>
        protected virtual void OnPropertiesReverted(object sender, RevertEventArgs e)
        {
            MakeDirty(false);
        }

        /// <summary>
        /// Nesting counter: each BeginScenePaste needs a matching EndScenePaste, and pasting reads
        /// true while the count is above zero.
        /// </summary>
        public bool ScenePasting => scenePasting > 0;

        public void BeginScenePaste()
        {
            scenePasting++;
        }

        public void EndScenePaste()
        {
            scenePasting--;
        }
        /// <summary>
        /// Resolved from the container in Initialize.
        /// </summary>
        public IProjectResourceCache Cache { get; private set; }

        /// <summary>
        /// List of known languages.
        /// </summary>
        public ILanguages Languages
        {
            // Created on first access with Project set to this instance.
            get
            {
                if (languages == null)
                {
                    languages = new Zaldaren.Design.Localization.Internal.Languages { Project = this };
                }
                return languages;
            }
            // Only the internal Languages type is kept; any other implementation leaves the field
            // null, and the next get creates an empty list.
            private set
            {
                languages = value as Zaldaren.Design.Localization.Internal.Languages;
            }
        }

        /// <summary>
        /// Collection of available player languages.
        /// </summary>
        public Dictionary<string, LocalizedString> PlayerLanguages
        {
            get
            {
                // Starts empty; ReadPackageParts replaces it when the file has a "playerLanguages"
                // element.
                return playerLanguages ?? (playerLanguages = new Dictionary<string, LocalizedString>());
            }
            private set
            {
                playerLanguages = value;
            }
        }

        ILanguage IPlayerProject.PrimaryLanguage => Languages.PrimaryLanguage;

        public IPlayerCache PlayerCache
        {
            // Without a cache yet, this blocks until CacheReady is signalled, closes that wait
            // handle and returns the field that was assigned meanwhile.
            get
            {
                if (playerCache != null)
                {
                    return playerCache;
                }
                CacheReady.WaitOne();
                CacheReady.Close();
                return playerCache;
            }
        }

        /// <summary>
        /// Resolves the resource cache and points any scenes, assets or variables collections that
        /// already exist back at this project.
        /// </summary>
        protected virtual void Initialize()
        {
            Cache = Configuration.ContainerFactoryBase.Container.Resolve<IProjectResourceCache>();

            if (scenes != null)
            {
                scenes.Project = this;
            }
            if (assets != null)
            {
                assets.Project = this;
            }
            if (variables != null)
            {
                variables.Project = this;
            }
        }

        /// <summary>
        /// Sets the defaults for a project that is not yet loaded and ends with Initialize and
        /// EnsureAccessibility, so both see those defaults.
        /// </summary>
        protected Project(ProjectFile projectFile, Guid? projectGuid)
        {
            ProjectFile = projectFile;

            // A supplied guid keeps the project's identity; null produces a new one.
            guid = projectGuid ?? Guid.NewGuid();
            defaultshapeappearances = new Hashtable();
            Size = Workspace.DefaultProjectSize;

            Keywords = string.Empty;
            AuthorName = CommonUtils.GetOfficeUserName();
            AuthorEmail = string.Empty;
            AuthorWebsite = string.Empty;
            DatePublished = DateTime.MinValue;
            CourseVersion = "1.0.0.0";
            CourseIds.Id = string.Empty;

            DefaultRadioStyle = RadioButtonStyle.Default;
            DefaultCheckStyle = CheckBoxStyle.Default;
            LoadedRenderingEngineType = RenderingEngineType.Uniscribe;
                
            UseNewAutofitDefaults = false;
            UseNewFontScaling = true;

            // New projects follow the feature flag, while ReadPackageParts reads the
            // "autofitUpgradable" attribute with false as its fallback.
            AutofitUpgradable = Features.ContentLibraryPackaging.IsAvailable();

            UseModernHyperlinkStyle = true;

            UseXApiUrns = true;

            UseModernOutputFolderName = true;
            ReviewPlaceholdersUpgraded=true;
            // New projects are marked as already at the latest player string version.
            PlayerStringsUpgradeVersion = Publish.Player.StringUpgrader.PlayerStringUpgrader.LatestVersion;

            UseModernNotesStyle = true;

            // These flags are set only when the matching feature is available.
            if (Features.Localization.IsAvailable(false))
            {
                AreTranslationSourceCheckSumsCalculated = true;
            }

            if (Features.LocalizationVideoTranslation.IsAvailable(false))
            {
                LocalizationTranslateVideoAudio = true;
                LocalizationTranslateTtsAudio = true;
            }


            Initialize();
            EnsureAccessibility();
        }


        /// <summary>
        /// Saves the project file to an input Package object.
        /// </summary>
        /// <param name="package">The IPackage object the project data will be stored in.</param>
        /// <param name="state">The XContextState to use to store the output.</param>
        /// <param name="language">Language for localized save, or null for original save.</param>
        public void SaveToPackage(IPackage package, XContextState state, ILanguage? language = null)
        {
            // For demo files, the cached feature names are cleared before the features of this
            // save are gathered.
            if (IsLocalizationDemoFile)
            {
                ManifestFeatures.ClearAvailableFeatureNamesCache();
            }

            // An existing main part is reused; otherwise one is added.
            IMainPart mainPart = package.MainPart ?? package.AddMainPart();
            var context = new XStreamingContext(package, state, ProjectFile.FileVersionEnforcer);
            // All parts are written inside this using block, before the writer is disposed; a null
            // language gives the original save and not a localized one.
            using (var writer = new XWriter(package, mainPart, context, this.Assets, language))
            {
                CreateThumbnailPart(writer);

                writer.Add(CreateXElement(writer, XName));

                // Captured before the theme is written, so it shows whether text styles were
                // referenced before the theme. The check after CreateThemePart also counts
                // features written by the theme.
                var containsTextStyles = writer.Context.ContainsWrittenFeature(ManifestFeatures.TextStyles);
                CreateThemePart(writer);

                // The analytics event is sent only when some part wrote text styles, and it also
                // reports whether any master slide's text styles are modified.
                if (writer.Context.ContainsWrittenFeature(ManifestFeatures.TextStyles))
                {
                    Zaldaren.Instances.Analytics.Track("text-styles-saved", new Dictionary<string, object>
                    {
                        {"text-styles-applied", containsTextStyles },
                        {"text-styles-modified", DefaultTheme.MasterSlides.Any(masterSlide => masterSlide.TextStyles.IsModified())}
                    });
                }

                CreateExtendedFilePropertiesPart(writer);

                CreateViewPropertiesPart(writer);

                CreateDefaultStylesPart(writer);

                CreatePlayerDataPart(writer);

                if (IsLocalizationDemoFile)
                {
                    context.AddFeatureReference("LocalizationDemo");
                }

                // The publish billing feature is referenced only when the project has translated
                // languages or translation memory reports and the billing model is Publish.
                if (Languages.TranslatedLanguages.Any() || TranslationMemoryReportIds.Count > 0)
                {
                    if (SubscriptionFeatures.Localization.BillingModel == SubscriptionFeatureBillingModel.Publish)
                    {
                        context.AddFeatureReference("LocalizationBillingModelPublish");
                    }
                }

                // Must be called last in order to write out all of the referenced features
                CreateFeatureManifestPart(writer, context.ReferencedFeatures);
                // The feature list is copied onto the concrete ProjectFile so it is kept after the
                // save.
                if (ProjectFile is Zaldaren.Design.ProjectFile projectFile)
                {
                    projectFile.SavedReferencedFeatures = context.ReferencedFeatures.ToList();
                }
            }
        }

        /// <summary>
        /// Written as a JPEG under rId1; the bitmap, part and stream are disposed once the save
        /// finishes.
        /// </summary>
        void CreateThumbnailPart(XWriter writer)
        {
            using (Bitmap thumbnail = GetThumbnailForPackage())
            using (var part = writer.AddNewDocPropsPart<ThumbnailPart>("rId1", "image/jpeg"))
            using (var stream = part.Write())
            {
                thumbnail.Save(stream, ImageFormat.Jpeg);
            }
        }

        /// <summary>
        /// Each path returns a bitmap the caller disposes: the rendered one, a copy of the cached
        /// thumbnail, or a blank one. The copy lets disposal leave ProjectFile's own image alone.
        /// </summary>
        Bitmap GetThumbnailForPackage()
        {
            var rendered = ProjectFile.GetPrimaryLanguageThumbnail(ProjectFile.ThumbnailSizePixels);
            if (rendered is Bitmap bitmap) return bitmap;

            // Render failed. Dispose whatever the render returned and
            // fall back to the cached thumbnail.

            rendered?.Dispose();

            // Sent silently without being awaited, with the requested pixel size attached, so the
            // save goes on with a fallback.
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new InvalidOperationException(
                "Thumbnail render returned null; writing fallback thumbnail part.")
                { Data = { ["ThumbnailSizePixels"] = ProjectFile.ThumbnailSizePixels } }).Forget();

            Image cached = ProjectFile.Properties.Thumbnail;
            if (cached != null) return new Bitmap(cached);

            // Last resort: a white square ThumbnailSizePixels wide and high.
            var blank = new Bitmap(ProjectFile.ThumbnailSizePixels,
                                   ProjectFile.ThumbnailSizePixels,
                                   PixelFormat.Format32bppArgb);

            using (var g = Graphics.FromImage(blank))
            {
                g.Clear(Color.White);
            }

            return blank;
        }


        /// <summary>
        /// Skipped when rId2 already exists. The application comes from the project file, or from
        /// the container when there is no project file or application.
        /// </summary>
        void CreateExtendedFilePropertiesPart(XWriter writer)
        {
            if (writer.PartExists("rId2"))
            {
                return;
            }
            IApplication app = ProjectFile?.Application ?? Configuration.ContainerFactoryBase.Container.Resolve<IApplication>();
            using (var part = writer.AddNewDocPropsPart<ExtendedFilePropertiesPart>("rId2", "application/extended-properties+xml"))
            {
                part.XContainer.Add(new XElement("Properties",
                                                 new XElement("Company", app.CompanyName),
                                                 new XElement("Application", app.ProductName),
                                                 new XElement("AppVersion", Zaldaren.Instances.ProductInformation.AssemblyVersion)));
            }
        }

        /// <summary>
        /// Written from the effective values, so unset settings are saved with their Workspace
        /// defaults; the guides are embedded as "guideLst".
        /// </summary>
        void CreateViewPropertiesPart(XWriter writer)
        {
            using (var part = writer.AddNewPart<ViewPropertiesPart>("rId3"))
            {
                part.XContainer.Add(new XElement("viewPr",
                                                 new XElement("cSldViewPr",
                                                              new XAttribute("showGrid", ShowGrid),
                                                              new XAttribute("snapToGrid", SnapObjectsToGrid),
                                                              new XAttribute("snapToObjects", SnapObjectsToObjects),
                                                              new XAttribute("showGuides", ShowGuides),
                                                              new XAttribute("showSmartGuides", ShowSmartGuides),
                                                              new XAttribute("lockGuides", LockGuides),
                                                              Guides.CreateXElement(writer, "guideLst")),
                                                 new XElement("gridSpacing",
                                                              new XAttribute("cx", GridSpacing),
                                                              new XAttribute("cy", GridSpacing))));
            }
        }

        /// <summary>
        /// Each table entry becomes a "defStyle" element whose "name" attribute is the key; the
        /// element order follows Hashtable enumeration, which is unspecified.
        /// </summary>
        void CreateDefaultStylesPart(XWriter writer)
        {
            using (var part = writer.AddNewPart<DefaultStylesPart>("rId4"))
            {
                XElement root = new XElement("defStyles");

                IDictionaryEnumerator enumerator = defaultshapeappearances.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    XElement xelement = (enumerator.Value as IAppearance).CreateXElement(part, "defStyle", xelement1 => xelement1.SetAttributeValue("name", enumerator.Key));
                    root.Add(xelement);
                }
                part.XContainer.Add(root);
            }
        }

        /// <summary>
        /// Returns null when there is no rId4 part, so the caller keeps its current table; a
        /// repeated name makes Hashtable.Add throw ArgumentException.
        /// </summary>
        static Hashtable CreateDefaultStyles(IXContext context)
        {
            IPart part = context.GetPartById("rId4");
            if (part == null)
            {
                return null;
            }

            var defaultshapeappearances = new Hashtable();
            using (Stream stream = part.Read())
            {
                XElement root = XElement.Load(stream);
                foreach (var xelement in root.Elements("defStyle"))
                {
                    IAppearance defappearance = new Appearance(xelement, context);
                    defaultshapeappearances.Add(xelement.Attribute("name").Value, defappearance);
                }
            }
            return defaultshapeappearances;
        }

        /// <summary>
        /// Player data is saved to rId5 first, and its media and feature references are added after
        /// the part is closed.
        /// </summary>
        void CreatePlayerDataPart(XWriter writer)
        {
            using (var part = writer.AddNewPart<PlayerDataPart>("rId5"))
            using (var stream = part.Write())
            {
                playerdata.SaveToStream(writer, stream);
            }
            playerdata.AddMediaReference(writer);
            playerdata.AddFeatureReference(writer);
        }

        /// <summary>
        /// Returns null when there is no rId5 part, and ReadPackageParts then assigns that null to
        /// PlayerData.
        /// </summary>
        IPlayerData CreatePlayerData(IXContext context)
        {
            IPart part = context.GetPartById("rId5");
            if (part == null)
            {
                return null;
            }

            using (Stream stream = part.Read())
            {
                return PlayersFactory.LoadPlayer(stream, context);
            }
        }

        /// <summary>
        /// Reads back, on load, what SaveToPackage writes beside the scenes and media: the
        /// project element's variables ("varLst"), properties ("propLst": title, size, publish
        /// and view settings ...), primary scene, menu, guides, default masters, languages,
        /// background audio, the project's own values (default radio and check styles, words to
        /// ignore, rendering engine, autofit and font scaling, default voice and captions, review,
        /// localization and issue data), the theme (rId6), the default styles (rId4) and the player data (rId5).
        /// </summary>
        private protected void ReadPackageParts(XElement xelement, IXContext context)
        {
            // The property list is read first, before the elements that follow.
            if (xelement.Element("propLst") is { } propertyList)
            {
                Properties.ReadXElement(propertyList, context);
            }
            primaryguid = (Guid?)xelement.Attribute("pG") ?? Guid.Empty;
            if (xelement.Element(Publish.Player.Toc.Model.TableOfContents.LocalName) is { } tocElement)
            {
                toc = new Publish.Player.Toc.Model.TableOfContents(tocElement, context);
            }
            if (xelement.Element("guideLst") is { } guideList)
            {
                guides = new Guides(guideList, context);
            }
            foreach (var item in xelement.Element("defmgs")?.Elements("item") ?? Enumerable.Empty<XElement>())
            {
                defaultmasterguids[(string)item.Attribute("key")] = (Guid)item.Attribute("value");
            }
            // Languages are read before "reachProjectIds" because those entries are matched
            // against the loaded languages by name.
            if (xelement.Element("languages") is { } languageList)
            {
                languages = new Languages(languageList, context) { Project = this };
            }
            if (xelement.Element(Zaldaren.Design.BackgroundAudio.BackgroundAudio.LocalName) is { } audio)
            {
                backgroundAudio = new Zaldaren.Design.BackgroundAudio.BackgroundAudio(audio, context);
            }
            if (xelement.Element("varLst") is { } variableList)
            {
                // The created variables are bound to this project, as Initialize does for
                // collections that already exist.
                variables = Zaldaren.Design.Instances.ClassFactory.CreateVariables(variableList, context);
                variables.Project = this;
            }
            DefaultRadioStyle = xelement.Attribute("defRadStyle", DefaultRadioStyle);
            DefaultCheckStyle = xelement.Attribute("defChkStyle", DefaultCheckStyle);
            if (xelement.Element(Ai.AiReferenceCollection.LocalName) is { } aiReferenceList)
            {
                aiReferences = new Ai.AiReferenceCollection(this, aiReferenceList, context);
            }
            if (xelement.Element("ignoreLst") is { } ignoreList)
            {
                wordsToIgnoreList = ignoreList.ToList(item => item.Value);
            }
            LoadedRenderingEngineType = xelement.Attribute("renderingEngineType", LoadedRenderingEngineType);
            UseNewAutofitDefaults = xelement.Attribute("UseNewAutofitDefaults", UseNewAutofitDefaults);
            UseNewFontScaling = xelement.Attribute("UseNewFontScaling", UseNewFontScaling);
            AutofitSettingsUpgraded = xelement.Attribute("autofitUpgraded", AutofitSettingsUpgraded);
            if (xelement.Element("defaultVoice") is { } voice)
            {
                defaultVoice = new TextToSpeech.Voice(voice, context);
            }
            defaultGenerateCaptions = xelement.Attribute("defaultGenerateCC", defaultGenerateCaptions);
            reviewItemLinkingUpgraded = xelement.Attribute("reviewItemLinkingUpgraded", reviewItemLinkingUpgraded);
            linkedReviewItems = xelement.Element("linkedReviewItemLst").ToList(item => item.Value);
            if (xelement.Element("playerLanguages") is { } playerLanguageList)
            {
                playerLanguages = playerLanguageList.ToDictionary(item => item.Name.LocalName, item => new LocalizedString(item, context));
            }
            LocalizationProjectId = xelement.Attribute("reviewProjectId", LocalizationProjectId);
            foreach (var item in xelement.Element("reachProjectIds")?.Elements() ?? Enumerable.Empty<XElement>())
            {
                // Uses the field and not the Languages property, so when no "languages" element
                // was read and the list was never created, no reach ids are loaded.
                if (languages?.FirstOrDefault(language => language.Name == item.Name.LocalName) is { } language)
                {
                    reachProjectIds[language] = (Guid)item;
                }
            }
            foreach (var item in xelement.Element("lastAppliedChangeRequests")?.Elements() ?? Enumerable.Empty<XElement>())
            {
                // A malformed date makes DateTime.Parse throw FormatException and stops the load.
                LastAppliedChangeRequests[item.Name.LocalName] = DateTime.Parse(item.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
            }
            foreach (var item in xelement.Element("translationMemoryReportIds")?.Elements() ?? Enumerable.Empty<XElement>())
            {
                // Each report entry is keyed by its element name, and its ids come from the
                // children of its "ids" element.
                translationMemoryReportIds[item.Name.LocalName] = item.Element("ids").ToList(id => id.Value);
            }
            if (xelement.Element("glossaryMeta") is { } glossary)
            {
                GlossaryMeta = GlossaryMeta.FromXElement(glossary);
            }
            if (xelement.Element("issueData") is { } issues)
            {
                issueData = new IssueData(issues, context);
            }
            AutofitUpgradable = xelement.Attribute("autofitUpgradable", false);
            UseLegacyLmsTrackingDetection = xelement.Attribute("useLegacyLmsTrackingDetection", false);
            if (xelement.Element("characterNameMap") is { } characterNames)
            {
                characterNameMap = new CharacterNameMap(characterNames, context);
            }
            // The theme comes from rId6 and is bound to this project when the part exists;
            // otherwise the field becomes null.
            theme = CreateTheme(context);
            if (theme != null)
            {
                theme.Project = this;
            }
            // Keeps the constructor's default styles when the package has no rId4 part.
            defaultshapeappearances = CreateDefaultStyles(context) ?? defaultshapeappearances;
            PlayerData = CreatePlayerData(context);
        }

        void CreateThemePart(IXWriter writer)
        {
           DefaultTheme.WriteXDocument(writer);
        }

        /// <summary>
        /// Makes the theme part the current context while the Theme is built; the finally block
        /// pops it again even if construction throws.
        /// </summary>
        static ITheme? CreateTheme(IXContext context)
        {
            IPart? part = context.GetPartById("rId6");
            if (part == null)
            {
                return null;
            }
            context.Push(part);
            try
            {
                return new Theme(part.Document.Root, context);
            }
            finally
            {
                context.Pop();
            }
        }

        /// <summary>
        /// Writes one child element of "features" for each feature name; SaveToPackage calls it
        /// last so the list is complete.
        /// </summary>
        void CreateFeatureManifestPart(XWriter writer, IEnumerable<string> features)
        {
            using (var part = writer.AddNewDocPropsPart<FeatureManifestPart>("rId7", "applicaton/featureManifest+xml"))
            {
                var container = new XElement("features", Zaldaren.Document.XDocumentExtensions.GetXElements(features));
                part.XContainer.Add(container);
            }
        }
    }
}
