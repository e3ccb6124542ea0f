/*
 * Wraps one accessibility check result as a row of the checker's issue list, and builds its
 * display text from the issue code and from the scene, slide, layer and shape the issue points at.
 * The owning AccessibilityIssueListViewModel supplies selection, hidden-row state, per-code
 * counts, group keys, margins and focus requests. A row for passed issues keeps a growing set of
 * matching passed issues, which UpdatePassedIssue maintains and MatchesPotentialIssue and
 * ValidatePassedIssue check. The editable Title and AltText are read from the model by
 * SetProperties when the row is built or updated. The fix commands write them back or change
 * player and project settings, record analytics, and then ask the parent to refocus this row's
 * group.
 */
namespace Zaldaren.Design.ErrorList.ViewModel
{
    using Zaldaren.Configuration;
    using Zaldaren.Design.Accessibility;
    using Zaldaren.Design.Ai.AltText.Services;
    using Zaldaren.Design.ErrorList.Issues;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
    using Zaldaren.Configuration.Subscriptions;
    using Zaldaren.Model;
    using Zaldaren.Model.Player;
    using Zaldaren.Translation;
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.Utility;
    using Zaldaren.Wpf;
    using Autofac;
    using Microsoft.VisualStudio.Threading;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using AsyncCommand = Wpf.AsyncCommand;
    using IThreeSixtyDegreeMediaMarker = Design.ThreeSixtyDegreeMedia.Model.IThreeSixtyDegreeMediaMarker;
    using IThumbnail = Model.IThumbnail;

    public sealed class AccessibilityIssueViewModel
        : NotifyPropertyChangedSource, IIssueViewModel, IAccessibilityIssue, IPotentialIssue
    {
        /// <summary>
        /// Size argument passed to BeginGetThumbnail when the shape preview is requested.
        /// </summary>
        private const int SHAPE_THUMBNAIL_HEIGHT = 300;

        private bool prquavoLinplanationExpanded;
        private bool problemSolutionExpanded;
        private string altText;
        private string title;
        private bool aiCaptionLoading;
        private IEngagementWindowLauncher engagementWindowLauncher;
        private IAiAltTextGenerationService aiAltTextGenerationService;
        private BitmapImage thumbnail;
        /// <summary>
        /// Set while a thumbnail request is in flight and cleared in its callback, so repeated
        /// reads of Thumbnail do not start overlapping requests.
        /// </summary>
        private bool gettingThumbnail;
        /// <summary>
        /// The wrapped issue that most properties delegate to; UpdateIssue replaces it, but only on
        /// rows that have not passed.
        /// </summary>
        private IPotentialIssue issue;
        private BitmapImage aiSparkles;
        private readonly AccessibilityIssueListViewModel parentViewModel;

        /// <summary>
        /// On a passed row this collects every passed issue grouped under the row; the constructor
        /// seeds it with the wrapped issue when that issue passed.
        /// </summary>
        private readonly List<IPotentialIssue> passedIssues = new List<IPotentialIssue>();

        /// <summary>
        /// Loaded from stock resources on first read and cached in the field afterwards.
        /// </summary>
        public ImageSource AiSparkles => aiSparkles
                                         ??= Zaldaren.Resources
                                             .StockResources
                                             .GetImage(Zaldaren.Resources.StockImages.ZaldarenAiLogo)
                                             .ToBitmapImage();

        public IssueSeverity Severity => issue.Severity;

        public string ConformanceLevelName =>
            Code.ConformanceLevel().GetLocalizedDescription();

        /// <summary>
        /// Codes with no conformance level show the generic recommended text; all others insert the
        /// localized criteria name into the format string.
        /// </summary>
        public string WcagCriteriaDescription =>
            Code.ConformanceLevel() == IssueConformanceLevel.None
                ? Resources.WcagRecommended
                : string.Format(
                    Resources.WcagSuccessCriteriaFormatString,
                    Code.WcagCriteria().GetLocalizedDescription());

        public IssueCode Code => issue.Code;

        public AccessibilityIssueGroupKey GroupKey { get; }

        public string Description => issue.Description;

        public string ShortName => Code.ShortName();

        public Issues.AccessibilityIssueCategory Category => Code.Category();

        public string Solution
        {
            get
            {
                // The solution text may hold format placeholders that are filled from these IDs;
                // for example, IDs 12 and 34 replace {0} and {1} with "12" and "34".
                var solution = Code.Solution();
                var ipcIds = Code.SolutionIpcIds();

                // With no IDs the text is returned as is, so literal braces in it are never fed to
                // string.Format.
                if (!ipcIds.Any())
                {
                    return solution;
                }

                return string.Format(
                    solution,
                    ipcIds.Select(id => id.ToString()).ToArray());
            }
        }

        /// <summary>
        /// A passed issue never offers an automatic fix, whatever its code supports.
        /// </summary>
        public Issues.AccessibilityAutoFixType AutoFixType =>
            issue.Passed ? Issues.AccessibilityAutoFixType.None : Code.AutoFixType();

        public IScene Scene => issue.Scene;

        public ISlideBase Slide => issue.Slide;

        public IShape Shape => issue.Shape;

        public ILanguage Language => issue.Language;

        public IList<ILanguage> Languages { get; set; } = new List<ILanguage>();

        /// <summary>
        /// With two or more languages the count is shown, so three languages fill the format with
        /// 3; otherwise the issue's own culture name is used, which is null when it has no
        /// language.
        /// </summary>
        public string LanguageName
            => Languages.Count > 1
                ? string.Format(Resources.ErrorListLanguagesCount, Languages.Count)
                : Language?.CultureInfo?.DisplayName;

        public bool Suppress
        {
            get => issue.Suppress;
            set
            {
                // Hiding the row that is selected, while hidden rows are not shown, clears the
                // parent's selection before the issue changes.
                if (value && !parentViewModel.ShowHidden && parentViewModel.SelectedIssue == this)
                {
                    parentViewModel.SelectedIssue = null;
                }

                issue.Suppress = value;
                NotifyPropertyChanged(nameof(Suppress));

                // The parent recounts hidden rows after every change, including a change that sets
                // the same value again.
                parentViewModel.NotifySuppressedCountChanged();
            }
        }

        public string Details => issue.Details;

        public bool Passed => issue.Passed;

        /// <summary>
        /// Ascending sort key that puts errors (0) before other failing issues (1), with passed
        /// issues (2) last.
        /// </summary>
        public int StatusSort =>
            issue.Passed
                ? 2
                : issue.Severity == IssueSeverity.Error ? 0 : 1;

        /// <summary>
        /// The parent counts the failing issues that share this code; a passed row always reports
        /// 0.
        /// </summary>
        public int Count => !Passed
            ? parentViewModel
                .GetIssuesForCode(Code)
                .Count(i => !i.Passed)
            : 0;

        public string SceneName => GetSceneName(Scene, Slide);

        public string SlideName => GetSlideName(Slide);

        public string ShapeName => GetShapeName(Shape);

        public string LayerName => GetLayerName(Slide);

        public bool HasLayer => !string.IsNullOrWhiteSpace(LayerName);

        public bool IsShape => Shape != null;

        public bool IsSlide => Shape is null && Slide != null;

        /// <summary>
        /// Being a scene issue only needs no slide and a scene, so these flags are tested
        /// separately and not treated as one choice.
        /// </summary>
        public bool IsScene => Slide is null && Scene != null;

        public bool IsPlayer => Code.IsPlayer();

        /// <summary>
        /// A project issue has neither slide nor scene and a code that is not a player code.
        /// </summary>
        public bool IsProject => Slide is null && Scene is null && IsPlayer == false;

        /// <summary>
        /// Joins the location names and lowercases them, so rows sort by location without regard to
        /// case.
        /// </summary>
        public string SortDescription => $"{SceneName}{SlideName}{LayerName}{ShapeName}".ToLowerInvariant();

        public string ProjectIssueText
        {
            get
            {
                // Both background audio codes share one text; any other code falls back to the
                // generic project text.
                return this.Code switch
                {
                    IssueCode.A11yIssueMissingModernText => Resources.AccessibilityCheckerProjectTextSettings,
                    IssueCode.A11yIssueRestrictedOrientation => Resources.AccessibilityCheckerProjectTextOrientation,
                    IssueCode.A11yIssueBackgroundAudioVolume => Resources.AccessibilityCheckerProjectBackgroundAudio,
                    IssueCode.A11yIssueBackgroundAudioNotPaused => Resources.AccessibilityCheckerProjectBackgroundAudio,
                    _ => Resources.AccessibilityCheckerProject,
                };
            }
        }

        public int PassedIssueCount => passedIssues.Count;

        public string PassedIssuesDebugText
        {
            get
            {
                // Outside debug and developer builds this text is always null, so it is never
                // shown to users.
                if (!BuildConfiguration.IsDebug
                    && !BuildConfiguration.IsDeveloper)
                {
                    return null;
                }

                if (!passedIssues.Any())
                {
                    return null;
                }

                var result = new System.Text.StringBuilder();

                foreach (var issue in passedIssues)
                {
                    // Builds one line per passed issue, such as "Scene > Slide > Layer > Shape",
                    // leaving out empty parts; an issue with no parts at all adds no line.
                    var issueText = new[]
                        {
                            GetSceneName(issue.Scene, issue.Slide),
                            GetSlideName(issue.Slide),
                            GetLayerName(issue.Slide),
                            GetShapeName(issue.Shape),
                        }
                        .Where(s => !string.IsNullOrEmpty(s))
                        .ToArray();

                    if (!issueText.Any())
                    {
                        continue;
                    }

                    result.AppendLine(
                        string.Join(" > ", issueText));
                }

                // Trim drops the line break left by the last AppendLine; an empty builder yields
                // null rather than an empty string.
                return result.Length > 0
                    ? result.ToString().Trim()
                    : null;
            }
        }

        public BitmapImage Thumbnail
        {
            get
            {
                // Once cached, the image is returned until UpdateIssue clears it.
                if (thumbnail != null)
                {
                    return thumbnail;
                }

                if (!ShapeHasThumbnail)
                {
                    return null;
                }

                var _shape = Shape;
                // The first read starts an asynchronous request and returns null; the callback
                // stores the image and raises the change, so the binding reads again and gets the
                // cached value.
                if (_shape is IThumbnailFactory thumbnailFactory && !gettingThumbnail)
                {
                    gettingThumbnail = true;
                    thumbnailFactory.BeginGetThumbnail(
                        (asyncResult) =>
                        {
                            using IThumbnail thumbnial = thumbnailFactory.EndGetThumbnail(asyncResult);
                            // The thumbnail object is disposed when the callback ends, after its
                            // image has been converted.
                            thumbnail = thumbnial.Image.ToBitmapImage();
                            gettingThumbnail = false;
                            NotifyPropertyChanged(nameof(Thumbnail));
                        },
                        SHAPE_THUMBNAIL_HEIGHT,
                        Guid.NewGuid());
                }

                return null;
            }
        }

        public bool PrquavoLinplanationExpanded
        {
            get => this.prquavoLinplanationExpanded;
            set
            {
                this.prquavoLinplanationExpanded = value;
                NotifyPropertyChanged(nameof(PrquavoLinplanationExpanded));
            }
        }

        public bool ProblemSolutionExpanded
        {
            get => this.problemSolutionExpanded;
            set
            {
                this.problemSolutionExpanded = value;
                NotifyPropertyChanged(nameof(ProblemSolutionExpanded));
            }
        }

        public ICommand SetAltTextCommand { get; }

        public ICommand SetTitleCommand { get; }

        public ICommand AiAltTextCommand { get; }

        public ICommand AutoFixButtonCommand { get; }

        public ICommand ToggleSuppressedCommand { get; }

        public bool ShowAiAltTextButton =>
            SubscriptionFeatures.AiAssistant.Status != SubscriptionFeatureStatus.Prohibited;

        public bool VisibleToAccessibilityTools
        {
            get
            {
                // Reads false when the issue has no shape, and the setter then does nothing.
                return this.Shape?.IsAccessible ?? false;
            }

            set
            {
                if (this.Shape is null)
                {
                    return;
                }

                this.Shape.IsAccessible = value;
                NotifyPropertyChanged(nameof(VisibleToAccessibilityTools));
            }
        }

        /// <summary>
        /// 360-degree media markers do not support the visible-to-accessibility-tools toggle.
        /// </summary>
        public bool SupportsVisibleToAccessibilityTools =>
            this.Shape is not IThreeSixtyDegreeMediaMarker;

        public string AltText
        {
            get => altText;
            set
            {
                // Length and the too-long flag are derived from this text, so all three
                // notifications are raised together.
                altText = value;
                NotifyPropertyChanged(nameof(AltText));
                NotifyPropertyChanged(nameof(AltTextLength));
                NotifyPropertyChanged(nameof(AltTextTooLong));
            }
        }

        public int AltTextLength => AltText?.Length ?? 0;

        /// <summary>
        /// Flags text over 150 characters: 151 gives true and 150 gives false; null text counts as
        /// length 0.
        /// </summary>
        public bool AltTextTooLong => AltTextLength > 150;

        public string Title
        {
            get => title;
            set
            {
                title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }

        public bool AiCaptionLoading
        {
            get => aiCaptionLoading;
            set
            {
                aiCaptionLoading = value;
                NotifyPropertyChanged(nameof(AiCaptionLoading));
            }
        }

        /// <summary>
        /// Only the left margin comes from the parent, so all rows line up with the list's layout;
        /// the other sides are fixed.
        /// </summary>
        public Thickness IssueTextMargins
            => new Thickness(
                parentViewModel.IssueTextLeftMargin,
                5,
                10,
                5);

        public GridLength PassedIssueTextLeftMargin
            => new GridLength(parentViewModel.PassedIssueTextLeftMargin);

        public GridLength StatusTextWidth
            => parentViewModel.StatusTextWidth;

        /// <summary>
        /// A preview is only offered for a visual shape that is not an interaction, is a group or
        /// has no children, is not a 360 marker with neither video nor image, and can create
        /// thumbnails.
        /// </summary>
        private bool ShapeHasThumbnail =>
            Shape is
            {
                IsNonVisual: false,
            } _shape &&
            _shape is not IInteraction &&
            (_shape is IGroup || !_shape.Children.Any()) &&
            _shape is not IThreeSixtyDegreeMediaMarker { HasVideo: false, HasImage: false }
                && _shape is IThumbnailFactory;

        /// <summary>
        /// Resolved from the application container on first use and cached; the same pattern
        /// applies to the alt text service below.
        /// </summary>
        private IEngagementWindowLauncher EngagementWindowLauncher
            => engagementWindowLauncher
               ??= ContainerFactoryBase.Container.Resolve<IEngagementWindowLauncher>();

        private IAiAltTextGenerationService AiAltTextGenerationService
            => aiAltTextGenerationService
               ??= ContainerFactoryBase.Container.Resolve<IAiAltTextGenerationService>();

        /// <summary>
        /// The order matters: the issue must be stored before SetProperties reads it, and the
        /// passed set is seeded before any caller uses UpdatePassedIssue.
        /// </summary>
        public AccessibilityIssueViewModel(IPotentialIssue issue, AccessibilityIssueListViewModel parentViewModel)
        {
            this.issue = issue;
            this.parentViewModel = parentViewModel;

            if (issue.Passed)
            {
                passedIssues.Add(issue);
            }

            SetProperties();

            this.GroupKey = parentViewModel.GetGroupKey(issue);

            AutoFixButtonCommand = new Command(AutoFixIssue);
            // Flips the hidden state through the Suppress setter, so the selection and count
            // updates run, then records the new value.
            ToggleSuppressedCommand = new Command(() =>
            {
                Suppress = !Suppress;
                TrackAnalytics("acc-checker-toggle-hidden", (
                    "acc-checker-toggle-hidden-value",
                    Suppress));
            });
            SetAltTextCommand = new Command(
                () =>
                {
                    // A 360 marker with an image asset stores the text on that asset; otherwise a
                    // marker with video stores it on the video asset; any other shape gets it in
                    // AltText.
                    var _shape = issue.Shape;
                    if (_shape != null)
                    {
                        TrackAnalytics("acc-checker-autofix-issue");
                        if (_shape is IThreeSixtyDegreeMediaMarker marker && marker.ImageAsset?.HasAsset is true)
                        {
                            marker.SetAltText(AltText, marker.ImageAsset.Guid);
                            // The marker branches return here, so only plain shapes, or a missing
                            // shape, reach the focus request below.
                            return;
                        }
                        else if (_shape is IThreeSixtyDegreeMediaMarker videoMarker && videoMarker.HasVideo)
                        {
                            videoMarker.SetAltText(AltText, videoMarker.VideoAsset.Guid);
                            return;
                        }
                        else
                        {
                            _shape.AltText = AltText;
                        }
                    }

                    FocusIssuesList();
                }
            );
            SetTitleCommand = new Command(
                () =>
                {
                    TrackAnalytics("acc-checker-autofix-issue");

                    // Scene title codes rename the scene and slide title codes rename the slide;
                    // any other code renames nothing but still records analytics and refocuses.
                    switch (issue.Code)
                    {
                        case IssueCode.A11yIssueDuplicateSceneTitle:
                        case IssueCode.A11yIssueDefaultSceneTitle:
                            {
                                var _scene = issue.Scene;
                                if (_scene is not null)
                                {
                                    _scene.Name = Title;
                                }

                                break;
                            }

                        case IssueCode.A11yIssueDuplicateSlideTitle:
                        case IssueCode.A11yIssueDefaultSlideTitle:
                            {
                                var _slide = issue.Slide;
                                if (_slide is not null)
                                {
                                    _slide.Name = Title;
                                }

                                break;
                            }
                    }

                    FocusIssuesList();
                }
            );

            AiAltTextCommand = new AsyncCommand(GenerateAiAltTextAsync);
        }

        public async Task GenerateAiAltTextAsync()
        {
            // Stops when the launcher returns false for the assistant feature, before any
            // analytics or service call.
            if (EngagementWindowLauncher.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant) == false)
            {
                return;
            }

            TrackAnalytics("acc-checker-ai-alt-text");
            // Only shapes that can make thumbnails are sent to the service; for other shapes the
            // command does nothing after recording analytics.
            if (issue.Shape is IThumbnailFactory thumbnailFactory)
            {
                AiCaptionLoading = true;
                // The field is cleared before the request, so if the service throws, AltText stays
                // empty.
                AltText = string.Empty;

                try
                {
                    var result = await this.AiAltTextGenerationService.GenerateAiAltTextAsync(thumbnailFactory);
                    AltText = result;
                }
                catch (Exception ex)
                {
                    // Errors are reported without waiting and without showing anything; the
                    // finally block still clears the loading flag.
                    Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
                }
                finally
                {
                    AiCaptionLoading = false;
                }
            }
        }

        /// <summary>
        /// Keeps the passed set in step with a new check result and returns true only when a new
        /// passed issue was added. A different code is ignored. A matching entry is removed when
        /// the new result failed or removing is set, and false is returned either way. For example,
        /// a failing result for a stored shape removes that entry and raises PassedIssueCount.
        /// </summary>
        public bool UpdatePassedIssue(IPotentialIssue potentialIssue, bool removing = false)
        {
            // Location parts are compared by reference, so a result for the same shape object
            // matches even if its name changed.
            bool MatchesExisting(IPotentialIssue existingIssue)
                => existingIssue.Code == potentialIssue.Code                 &&
                   existingIssue.Shape == potentialIssue.Shape               &&
                   existingIssue.Slide == potentialIssue.Slide               &&
                   existingIssue.Scene == potentialIssue.Scene;

            if (potentialIssue.Code != this.Code)
            {
                return false;
            }

            // Iterates over a copy so the entry can be removed from the list during the loop.
            foreach (var existingIssue in passedIssues.ToArray())
            {
                if (MatchesExisting(existingIssue))
                {
                    if (potentialIssue.Passed == false || removing == true)
                    {
                        passedIssues.Remove(existingIssue);
                        NotifyPropertyChanged(nameof(PassedIssueCount));
                    }

                    return false;
                }
            }

            // No entry matched, so only a passed result is added; a failing one is left for other
            // rows.
            if (potentialIssue.Passed)
            {
                passedIssues.Add(potentialIssue);
                NotifyPropertyChanged(nameof(PassedIssueCount));
                return true;
            }

            return false;
        }

        public void Show(IErrorListViewModel viewModel) => issue.Show(viewModel);

        /// <summary>The layout action that Resolve applies; accessibility issues are fixed by their own commands.</summary>
        public Actions.ILayoutAction LayoutAction { get; set; }

        public bool IsResolved => issue.IsResolved;

        /// <summary>Only an issue with a layout action chosen can be resolved from the list.</summary>
        public bool IsResolvable => LayoutAction != null && !Passed;

        public ISlide Group => Slide?.RootSlide;

        public void Resolve()
        {
            // Without a chosen layout action this does nothing.
            if (LayoutAction != null)
            {
                Resolve(LayoutAction.Type);
            }
        }

        public void Resolve(Actions.LayoutActionType layoutActionType)
        {
            // IsResolved is raised after delegating, so the row shows the new state the wrapped
            // issue reports.
            issue.Resolve(layoutActionType);
            NotifyPropertyChanged(nameof(IsResolved));
        }

        public void Unresolve()
        {
            issue.Unresolve();
            NotifyPropertyChanged(nameof(IsResolved));
        }

        /// <summary>Refreshes every bound property of the row.</summary>
        public void Refresh() => NotifyPropertyChanged(string.Empty);

        public void ShareFeedback(UIElement button) => ShareFeedbackViewModel.ShowFor(this, button);

        public IDictionary<string, object> CreateAnalyticsProperties()
        {
            // Language may be null, so the language entry may hold a null value.
            return new Dictionary<string, object>
            {
                ["code"] = Code.ToHumanReadableString(),
                ["short_name"] = ShortName,
                ["severity"] = Severity.ToHumanReadableString(),
                ["passed"] = Passed,
                ["language"] = Language?.Name
            };
        }

        public bool Matches(AccessibilityIssueViewModel other, bool passedCodeMatchOnly = false)
        {
            // With passedCodeMatchOnly, a passed row matches any row with the same code, whatever
            // its location.
            if (Passed && passedCodeMatchOnly)
            {
                return other != null &&
                    other.Code == Code;
            }

            // Otherwise the code and the scene, slide and shape references must all match; a null
            // other never matches.
            return other != null &&
                other.Code == Code &&
                other.Shape == Shape &&
                other.Slide == Slide &&
                other.Scene == Scene;
        }

        public bool MatchesPotentialIssue(IPotentialIssue potentialIssue, out bool issueIsValid)
        {
            // A passed row checks every collected passed issue, while a failing row checks only
            // its wrapped issue; the pass state must also be equal.
            var matches = (Passed
                    ? passedIssues.ToArray()
                    : new[] { issue }).Any(i =>
                i.Code == potentialIssue.Code &&
                i.Passed == potentialIssue.Passed &&
                i.Shape == potentialIssue.Shape &&
                i.Slide == potentialIssue.Slide &&
                i.Scene == potentialIssue.Scene);

            // Validity is computed whether or not a match was found, so the caller always gets
            // both answers.
            issueIsValid = ValidatePassedIssue();

            return matches;
        }

        public void UpdateIssue(IPotentialIssue potentialIssue)
        {
            // Passed rows keep their wrapped issue, because they stand for the whole passed set.
            if (this.Passed)
            {
                return;
            }

            this.issue = potentialIssue;
            NotifyPropertyChanged(nameof(SceneName));
            NotifyPropertyChanged(nameof(SlideName));
            NotifyPropertyChanged(nameof(LayerName));
            NotifyPropertyChanged(nameof(ShapeName));
            // Dropping the cached image and raising Thumbnail makes the next read start a fresh
            // request.
            this.thumbnail = null;
            NotifyPropertyChanged(nameof(Thumbnail));

            // Reseeding overwrites any unapplied Title or AltText edits for the codes
            // SetProperties handles.
            SetProperties();
        }

        internal void TrackAnalytics(string analyticsEvent, params (string, object)[] additionalProperties)
        {
            // Every event carries the project ID and issue code; extra pairs are written by
            // indexer, so a later pair with the same key replaces an earlier one.
            Dictionary<string, object> properties = new Dictionary<string, object>(2 + additionalProperties.Length)
            {
                { "project-id", ProjectFile.Current.Guid.ToString() },
                { "accessibility-issue-code", Code.ToString() }
            };

            foreach ((string key, object value) in additionalProperties)
            {
                properties[key] = value;
            }

            Zaldaren.Instances.Analytics.Track(analyticsEvent, properties);
        }

        private void SetProperties()
        {
            // Only the title codes and the too-long alt text code seed an editable field; other
            // codes leave Title and AltText as they are.
            switch (issue.Code)
            {
                case IssueCode.A11yIssueDuplicateSceneTitle:
                case IssueCode.A11yIssueDefaultSceneTitle:
                    {
                        var _scene = issue.Scene;
                        if (_scene is not null)
                        {
                            Title = _scene.Name;
                        }

                        break;
                    }

                case IssueCode.A11yIssueDuplicateSlideTitle:
                case IssueCode.A11yIssueDefaultSlideTitle:
                    {
                        var _slide = issue.Slide;
                        if (_slide is not null)
                        {
                            Title = _slide.Name;
                        }

                        break;
                    }

                case IssueCode.A11yIssueAltTextTooLong:
                    AltText = GetIssueAltText();
                    break;
            }
        }

        private bool ValidatePassedIssue()
        {
            // Failing rows are always valid; the checks below apply only to passed rows.
            if (!Passed)
            {
                return true;
            }

            // With no open project, a passed row is reported as invalid.
            if (ProjectProvider.Current is null)
            {
                return false;
            }

            foreach (var p in passedIssues.ToArray())
            {
                // Every part that is set must still have an Owner; a single collected issue whose
                // shape, slide or scene has a null Owner makes the whole row invalid.
                if ((p.Shape is null || p.Shape.Owner is not null) &&
                    (p.Slide is null || p.Slide.Owner is not null) &&
                    (p.Scene is null || p.Scene.Owner is not null))
                {
                    continue;
                }

                return false;
            }

            return true;
        }

        private void AutoFixIssue()
        {
            // Analytics are recorded before the switch, so codes without a case are still recorded
            // before the refocus.
            TrackAnalytics("acc-checker-autofix-issue");

            switch (this.Code)
            {
                case IssueCode.A11yIssueDisabledAccessibilityControls:
                    ProjectProvider.Current.PlayerData.ShowSettingsControl = true;
                    break;

                case IssueCode.A11yIssueDisabledPlaybackSpeed:
                    ProjectProvider.Current.PlayerData.ShowPlaybackSpeedControl = true;
                    break;

                case IssueCode.A11yIssueDisabledSkipNav:
                    ProjectProvider.Current.PlayerData.AccessibilitySettings.SkipNavigation = true;
                    break;

                case IssueCode.A11yIssueMissingPlayPause:
                    ProjectProvider.Current.PlayerData.PlayPause = true;
                    break;

                case IssueCode.A11yIssueBackgroundAudioVolume:
                    foreach (var playlist in ProjectProvider.Current.BackgroundAudio.Playlists)
                    {
                        playlist.DipForSlideAudio = true;
                        break;
                    }

                    break;

                case IssueCode.A11yIssueBackgroundAudioNotPaused:
                    foreach (var playlist in ProjectProvider.Current.BackgroundAudio.Playlists)
                    {
                        // Every playlist of the project's background audio is set to pause for
                        // slide video.
                        playlist.PauseForSlideVideo = true;
                    }

                    break;

                case IssueCode.A11yIssueMarkerAnimations:
                    if (Shape is IMarkerShape marker)
                    {
                        // The history entry is added before the animation is cleared; the ribbon
                        // command is updated only if it is found.
                        marker.AddHistory(Properties.Resources.Animation);
                        marker.MarkerAnimation = Zaldaren.Enums.MarkerAnimation.None;

                        Design.Commands.Command.GetCommand("RibbonMarkerAnimation")?.Update();
                    }

                    break;

                case IssueCode.A11yIssueRestrictedOrientation:
                    {
                        var project = ProjectProvider.Current;
                        // Both orientation changes and MakeDirty run inside one undo grouping,
                        // with the browser settings added to the group before they change.
                        using (var ug = project.UndoManager.BeginUndoGrouping(
                                Resources.ChangeResponsivePlaybackTransactionName,
                                null))
                        {
                            ug.Add(project.PlayerData.Browsersettings);

                            project.PlayerData.Browsersettings.ResponsivePhoneOrientation = ResponsivePlayerOrientation.All;
                            project.PlayerData.Browsersettings.ResponsiveTabletOrientation = ResponsivePlayerOrientation.All;
                            project.MakeDirty();
                        }
                    }

                    break;

                case IssueCode.A11yIssueMissingModernText:
                    Design.Commands.Command.GetCommand<Design.Commands.Ribbon.RibbonUpgradeAutofitCommand>().Execute();
                    break;
            }

            // Player-level fixes change player settings, so the shared player notification is
            // raised for any player code, even when no case above matched.
            if (Code.IsPlayer())
            {
                Design.Commands.Command.NotifyPlayerPropertiesChanged();
            }

            FocusIssuesList();
        }

        private void FocusIssuesList()
        {
            // The parent gets this row's group key, so focus goes back to the group that holds the
            // fixed issue.
            parentViewModel.RequestFocus(GroupKey);
        }

        private static string GetSceneName(IScene scene, ISlideBase slide)
        {
            if (scene != null)
            {
                // A scene always takes priority; slide masters and layouts are only used when
                // there is no scene.
                return scene.DisplayName.RemoveWhitespace();
            }
            else if(slide is IBaseLayout layout && slide.MasterSlide != null)
            {
                // A master with the role "Feedback" gets the feedback label; a master shows just
                // the label, while a layout adds "  >  " and its master's name.
                string name = slide.MasterSlide.Role == "Feedback" ? Resources.FeedbackMaster : Resources.SlideMaster;
                return layout is IMasterSlide ? name : name + "  >  " + slide.MasterSlide.Name.RemoveWhitespace();
            }

            return string.Empty;
        }

        private static string GetSlideName(ISlideBase slide)
        {
            if (slide is IShapeState state)
            {
                // A shape state is replaced by the slide its owning shape sits on, so states
                // report that slide.
                slide = state.Shape.Slide!;
            }

            if (slide != null)
            {
                // Layouts use the root slide's Name, while other slides use the root slide's
                // DisplayName.
                return (slide is IBaseLayout ? slide.RootSlide.Name : slide.RootSlide.DisplayName).RemoveWhitespace();
            }

            return string.Empty;
        }

        private static string GetShapeName(IShape shape)
        {
            string GetGroupString(IShape state)
            {
                // Walks from the nearest group outwards and prepends each name, so the outermost
                // group comes first. For a shape in group B inside group A, the result goes from
                // "B > " to "A > B > ".
                var result = string.Empty;

                if (state.IsGrouped)
                {
                    for (IGroup group = state.Parent as IGroup;
                         group is not null;
                         group = group.Parent as IGroup)
                    {
                        result = group.DisplayName + " > " + (!string.IsNullOrEmpty(result) ? result : string.Empty);
                    }
                }

                return result;
            }

            if (shape is null)
            {
                return string.Empty;
            }

            if (shape.Slide is IShapeState state2)
            {
                var parentString = GetGroupString(state2.Shape);

                // The state's own shape shows as "type [state]"; any other shape on a state adds
                // its own type, as in "type [state] [shape type]".
                return (shape.IsStateShape
                            ? parentString + state2.Shape.TypeName + " [" + state2.Name + "]"
                            : parentString + state2.Shape.TypeName + " [" + state2.Name + "] [" + shape.TypeName + "]")
                    .RemoveWhitespace();
            }

            return (GetGroupString(shape) + shape.TypeName).RemoveWhitespace();
        }

        private static string GetLayerName(ISlideBase slide)
        {
            if (slide is IShapeState state)
            {
                slide = state.Shape.Slide!;
            }

            // A name is returned only when the slide is not its own root, so base slides give an
            // empty layer name.
            if (slide != null && !ReferenceEquals(slide.RootSlide, slide))
            {
                return slide.DisplayName.RemoveWhitespace();
            }

            return string.Empty;
        }

        private string GetIssueAltText()
        {
            // Uses the same order as SetAltTextCommand, image asset first and then video, so the
            // text read here is the one the command later writes back.
            if (issue.Shape is { } shape)
            {
                if (shape is IThreeSixtyDegreeMediaMarker marker && marker.ImageAsset?.HasAsset is true)
                {
                    return marker.GetAltText(marker.ImageAsset.Guid);
                }

                if (shape is IThreeSixtyDegreeMediaMarker videoMarker && videoMarker.HasVideo)
                {
                    return videoMarker.GetAltText(videoMarker.VideoAsset.Guid);
                }

                return shape.AltText;
            }

            // An issue without a shape gives an empty string rather than null.
            return string.Empty;
        }
    }
}
