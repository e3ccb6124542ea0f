using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Player;

namespace Zaldaren.Design
{
    /// <summary>
    /// The project's player content (its player data, frame flags and title), its output settings,
    /// its upgrade steps, the readiness it announces and the notifications it sends through the
    /// application dispatcher.
    /// </summary>
    public abstract partial class Project
    {
        private bool isReadyForBackgroundProcessing;

        #region Player content

        public IPlayerData PlayerData
        {
            get => playerdata;
            set
            {
                playerdata = value;
                if (playerdata != null)
                {
                    playerdata.Project = this;
                }
            }
        }

        public string PlayerLayoutName => PlayerData?.PlayerLayoutName;

        public IPlayerFrameData PlayerFrameData => PlayerData;

        public IPlayerContent PlayerContent => this;

        public virtual IPlayerOutline Outline => this;

        /// <summary>
        /// The player's outline is the project's table of contents.
        /// </summary>
        public IList<IPlayerOutlineItem> GetItems(IPlayerService service, bool topLevel, List<Guid> constrainTo = null)
        {
            return (TableOfContents?.GetToc(null) as Publish.Player.Toc.Model.TocEntries)?.GetItems(service, topLevel, constrainTo) ?? new List<IPlayerOutlineItem>();
        }

        /// <summary>
        /// The slides that the player's search looks through.
        /// </summary>
        public IList<IPlayerSearch> SearchData => GetAllScenes().SelectMany(scene => scene.Slides).OfType<IPlayerSearch>().ToList();

        /// <summary>
        /// The player's timer option is on when the quiz has a time limit (the value is the
        /// option's text, "true" or "false").
        /// </summary>
        public virtual string HasPlayerTimer(IPlayerService service, string timerFormat)
        {
            return HasTimeLimit ? "true" : "false";
        }

        public Zaldaren.Bridgewater.Player.bwContent GetContentObject(IPlayerService service) => GetContentObject(service, this);

        /// <summary>
        /// Whether a table-of-contents tab of the player stands left or right, in the side bar.
        /// </summary>
        public bool HasPlayerSideBarLinks()
        {
            var data = PlayerData;
            return data != null && PlayerTocTabs.Any(tab => data.GetControlState(tab, null, false) && data.IsLeftOrRightAligned(TabAlignment(data, tab)));
        }

        /// <summary>
        /// Whether the title bar holds links: a tab that is not in the side bar, or a custom link.
        /// </summary>
        public bool HasPlayerTitleLinks()
        {
            var data = PlayerData;
            if (data == null)
            {
                return false;
            }
            return PlayerTocTabs.Any(tab => data.GetControlState(tab, null, false) && !data.IsLeftOrRightAligned(TabAlignment(data, tab)))
                   || data.Links?.Items.Any(link => link.Checked) == true;
        }

        /// <summary>
        /// Whether a control of the player's bottom bar (other than the bar's own switch) is on.
        /// </summary>
        public bool HasPlayerBottomButtons()
        {
            var group = PlayerData?.GetBottomBarGroup();
            return group?.Options != null && group.Options.OfType<PlayerControlOption>()
                .Any(option => option.Name != "bottombar_enabled" && string.Equals(option.Value, "true", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The bottom bar also carries the closed-captions button when a caption is there to show.
        /// </summary>
        public bool HasPlayerBottomOrCCButtons()
        {
            return HasPlayerBottomButtons() || (PlayerData?.ShowClosedCaptionsControl == true && ContainsCaptions());
        }

        public string GetPlayerTitle() => PlayerData?.GetTitle(true) ?? string.Empty;

        public void SetPlayerTitle(string newTitle, bool userDefined = false)
        {
            if (PlayerData == null)
            {
                return;
            }
            PlayerData.SetTitle(newTitle);
            if (userDefined)
            {
                PlayerData.IsUserDefinedTitle = true;
            }
            MakeDirty(false);
        }

        public IPlayerPublishSettings PlayerPublishSettings => new PlayerPublishSettings(PublishSetting, AudioSettings, PublishContentName);

        /// <summary>
        /// The slide size with the player's frame around it, as the frame is set now.
        /// </summary>
        public Size SizeWithFrame => GetSizeWithFrame(
            PlayerData?.GetShowBottomBar() == true || HasPlayerBottomOrCCButtons(),
            PlayerData?.GetShowSideBar() == true || HasPlayerSideBarLinks(),
            HasPlayerTitleLinks());

        /// <summary>
        /// The slide size plus the margins that the player's frame adds for the given bars.
        /// </summary>
        public Size GetSizeWithFrame(bool hasplayerbottombuttons, bool hasplayersidebar, bool hasplayertitlebarlinks)
        {
            var frame = PlayerData?.FrameDefaultData;
            if (frame == null)
            {
                return Size;
            }
            var margins = frame.Margins(hasplayersidebar, hasplayertitlebarlinks, false, PlayerData.GetShowTitle(), hasplayerbottombuttons);
            return new Size(Size.Width + margins.Left + margins.Right, Size.Height + margins.Top + margins.Bottom);
        }

        /// <summary>
        /// The project itself is published whole.
        /// </summary>
        public virtual PlayerWriterType PublishType => PlayerWriterType.Publish;

        public IPlayerContentProgressCountProvider CreateContentProgressCountProvider(IPlayerService playerService)
        {
            return new DefaultPlayerContentProgressCountProvider(playerService, this);
        }

        private static readonly string[] PlayerTocTabs = { "glossary", "outline", "resources", "transcript" };

        private static string TabAlignment(IPlayerData data, string tab) => (data as Publish.Player.PlayerData)?.GetTabAlignment(tab);

        #endregion

        #region Output

        /// <summary>
        /// Slides are published at the project's size: setting it scales the slides to the new size.
        /// </summary>
        public Size OutputSize
        {
            get => Size;
            set => ResizeSlides(value, value, true, Array.Empty<IResizeCalculator>(), new Rectangle(Point.Empty, value), ResizeMode.Scale, ResizeFillAnchor.MiddleCenter);
        }

        /// <summary>
        /// The folder a publish writes into: the project file's name, made safe for the file system
        /// (with the modern name, spaces are kept).
        /// </summary>
        public string OutputFolderName
        {
            get
            {
                var name = Path.GetFileNameWithoutExtension(ProjectFile?.FileName ?? string.Empty);
                name = string.IsNullOrWhiteSpace(name) ? PublishContentName : name;
                var invalid = Path.GetInvalidFileNameChars();
                var safe = new string(name.Select(c => invalid.Contains(c) || (!UseModernOutputFolderName && c == ' ') ? '_' : c).ToArray()).Trim();
                return safe.Length == 0 ? PublishContentName : safe;
            }
        }

        /// <summary>
        /// The output folder beside the project's file.
        /// </summary>
        public string FullOutputPath => Path.Combine(Directory ?? string.Empty, OutputFolderName);

        #endregion

        /// <summary>
        /// The publish settings saved with this project (empty when it has none, and the
        /// workspace's defaults apply).
        /// </summary>
        public string ProjectPublishSettings => PublishSettings;

        /// <summary>
        /// The project's own scratch folder under the program's temporary folder, made on first
        /// use.
        /// </summary>
        public string TempDirectory
        {
            get
            {
                var path = Path.Combine(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.TempDirectory, guid.ToString("N"));
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Makes the project a new one (from a template or an import): it gets a fresh id and, when
        /// asked, lets go of the review items it was linked to.
        /// </summary>
        public void SetAsNewInstance(bool unlinkReviewItems = false)
        {
            guid = Guid.NewGuid();
            if (unlinkReviewItems)
            {
                linkedReviewItems.Clear();
            }
            MakeDirty(false);
        }

        /// <summary>
        /// A shape's hot link id is kept as the shape made it; a project kind that names its links
        /// otherwise replaces it here.
        /// </summary>
        public virtual void GetShapeHotLinkId(IShape shape, ref string hotLinkID)
        {
        }

        /// <summary>
        /// The open issues that the project's issue providers find.
        /// </summary>
        public int GetLayoutIssueCount()
        {
            return GetIssueProviders(System.Threading.CancellationToken.None)
                .SelectMany(provider => provider.GetIssues(System.Threading.CancellationToken.None))
                .Count(issue => !issue.Suppress && !issue.IsResolved && !issue.Passed);
        }

        #region Rendering engine

        /// <summary>
        /// Text is laid out anew by another engine, so boxes sized to their text are fitted again.
        /// </summary>
        public void ChangeRenderingEngineType(RenderingEngineType value)
        {
            RenderingEngineType = value;
            ResizeTextboxesForRenderingEngine();
        }

        /// <summary>
        /// As ChangeRenderingEngineType, yielding between text boxes when the slicer says so.
        /// </summary>
        public async Task ChangeRenderingEngineTypeInSlicesAsync(RenderingEngineType value, Zaldaren.Threading.IWorkSlicer workSlicer)
        {
            RenderingEngineType = value;
            foreach (var textBox in TextBoxesSizedToText().ToList())
            {
                textBox.ResizeToFitText();
                await workSlicer.YieldIfDueAsync(System.Threading.CancellationToken.None).ConfigureAwait(true);
            }
        }

        public void ResizeTextboxesForRenderingEngine()
        {
            foreach (var textBox in TextBoxesSizedToText().ToList())
            {
                textBox.ResizeToFitText();
            }
        }

        private IEnumerable<TextBoxBase> TextBoxesSizedToText() =>
            GetAllShapes().OfType<TextBoxBase>().Where(textBox => textBox.DrawAutofit == Autofit.Resize);

        public bool ContainsThreeSixtyDegreeImage() => GetAllShapes().OfType<ThreeSixtyDegreeImage>().Any();

        #endregion

        #region Upgrades

        /// <summary>
        /// An upgradable project takes the new autofit defaults once.
        /// </summary>
        public void UpgradeAutofit()
        {
            if (AutofitSettingsUpgraded || !AutofitUpgradable)
            {
                return;
            }
            UseNewAutofitDefaults = true;
            AutofitSettingsUpgraded = true;
            MakeDirty(false);
        }

        /// <summary>
        /// The project can take the new autofit defaults only when every text box of its slides
        /// can.
        /// </summary>
        public void CheckAutofitUpgradable()
        {
            AutofitUpgradable = !GetAllScenes().SelectMany(scene => scene.Slides).OfType<ISlide>()
                .SelectMany(slide => slide.CheckAutofitUpgradable()).Any();
        }

        public void UpgradeFontScaling()
        {
            if (UseNewFontScaling)
            {
                return;
            }
            UseNewFontScaling = true;
            MakeDirty(false);
        }

        public void TryUpgradeReviewItemLinking()
        {
            if (reviewItemLinkingUpgraded)
            {
                return;
            }
            reviewItemLinkingUpgraded = true;
            MakeDirty(false);
        }

        #endregion

        #region Readiness

        /// <summary>
        /// Set once the project has been opened (or created) and shown; background work waits for
        /// it.
        /// </summary>
        public bool IsReadyForBackgroundProcessing => isReadyForBackgroundProcessing && !IsDisposing && !IsDisposed;

        public Task DispatchReadyForInteraction(bool isNewStory)
        {
            Zaldaren.Instances.EventSources.ProjectOps.ProjectReadyForInteraction(isNewStory);
            isReadyForBackgroundProcessing = true;
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.ProjectReadyForBackgroundProcessing(this));
            return Task.CompletedTask;
        }

        public void DispatchImportedAdditionalSlides()
        {
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.ProjectImportedAdditionalSlides(this));
        }

        #endregion

        #region Counts

        /// <summary>
        /// The sound shapes whose audio is spoken from text.
        /// </summary>
        public int TextToSpeechShapesCount => GetAllShapes().OfType<ISound>().Count(shape => shape.SoundSourceType == SoundSourceType.TextToSpeech);

        /// <summary>
        /// The sound shapes whose audio was generated by AI.
        /// </summary>
        public int AiSoundsCount => GetAllShapes().OfType<ISound>().Count(shape => shape.SoundSourceType == SoundSourceType.Ai);

        #endregion

        /// <summary>
        /// The notifications about the project sent through the application dispatcher.
        /// </summary>
        public static class Messages
        {
            public abstract class ProjectMessage
            {
                protected ProjectMessage(IProject project) => Project = project;

                public IProject Project { get; }
            }

            /// <summary>
            /// Asks the issue lists to check the project again.
            /// </summary>
            public sealed class ReportIssues
            {
            }

            /// <summary>
            /// A slide has left the project (the quiz manager checks its tracking mode again).
            /// </summary>
            public sealed class SlideDeleted
            {
            }

            public sealed class ProjectReadyForBackgroundProcessing : ProjectMessage
            {
                public ProjectReadyForBackgroundProcessing(IProject project) : base(project) { }
            }

            public sealed class ProjectImportedAdditionalSlides : ProjectMessage
            {
                public ProjectImportedAdditionalSlides(IProject project) : base(project) { }
            }

            public sealed class Loaded : ProjectMessage
            {
                public Loaded(IProject project) : base(project) { }
            }

            public sealed class Closed : ProjectMessage
            {
                public Closed(IProject project) : base(project) { }
            }

            /// <summary>
            /// A review item was linked to or unlinked from the project.
            /// </summary>
            public sealed class LinkedReviewItemsChanged : ProjectMessage
            {
                public LinkedReviewItemsChanged(IProject project) : base(project) { }
            }

            /// <summary>
            /// The scene being edited changed.
            /// </summary>
            public sealed class SceneChanged
            {
                public SceneChanged(IScene scene) => Scene = scene;

                public IScene Scene { get; }
            }

            /// <summary>
            /// The slide being edited changed.
            /// </summary>
            public sealed class SlideChanged
            {
                public SlideChanged(ISlide slide) => Slide = slide;

                public ISlide Slide { get; }
            }
        }
    }
}
