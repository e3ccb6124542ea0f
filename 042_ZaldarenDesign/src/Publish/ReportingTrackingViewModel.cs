/*
 * Backs a view with LMS, LRS and Tracking tabs. The constructor copies an ILmsData into bindable
 * properties, the user edits them through bindings, and GetState writes them back to an ILmsData.
 * Drop-down choices are held as localized display strings and mapped to the LmsType, ScormEdition
 * and LmsReporting enums by comparing them with resource strings, with a fallback for unmatched
 * text. The xAPI activity id and the two cmi5 IRIs are stored empty while they equal the default
 * derived from the course identifier, so they keep following it when that identifier changes. The
 * LRS connection is tested on a background thread, and a window-closing flag makes a late result
 * be dropped.
 */
namespace Zaldaren.Design.Publish
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.TinCan;
    using Zaldaren.Design.Triggers;
    using Zaldaren.Doubles.Net.Http;
    using static Zaldaren.Instances;
    using Zaldaren.Model;
    using Zaldaren.Resources;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Wpf;
    using Zaldaren.Wpf.View;
using ICommand = System.Windows.Input.ICommand;

    using ZaldarenWpfLoadingAnimation = Zaldaren.Wpf.LoadingAnimation;
    using Resources = Zaldaren.Design.Properties.Resources;

    internal sealed class ReportingTrackingViewModel : NotifyPropertyChangedSource, IDisposable
    {
        /// <summary>
        /// Decides which of the three tabs are shown and which one is selected first.
        /// </summary>
        private readonly ReportingOptions options;

        /// <summary>
        /// Callback used to report a failed endpoint test; the view model does not display that
        /// message itself.
        /// </summary>
        private readonly Action<string> showWarning;

        private string scormEditionSelection;

        private string lmsReportingSelection;

        private string lmsTypeSelection;

        private string tinCanLanguage;

        private bool reportToLrs;

        private LrsConfigurationMode configurationMode;

        private LrsActorMode actorMode;

        private string actorJavaScript;

        private bool reportToLms;

        private TimeSpan courseDuration;

        private bool testingEndpoint;

        private bool connectedToEndpoint;

        /// <summary>
        /// Set by OnWindowClosing and read after an endpoint test finishes, so a result arriving
        /// after the window closed changes nothing.
        /// </summary>
        private bool windowClosed;

        /// <summary>
        /// Each visibility below is derived from LmsType, so it can change only when
        /// LmsTypeSelection changes, and that setter raises the notifications for them.
        /// </summary>
        public System.Windows.Visibility Scorm2004 => this.LmsType == LmsType.Scorm2004 ? Visibility.Visible : Visibility.Collapsed;

        public System.Windows.Visibility Scorm => this.LmsType is LmsType.Scorm2004 or LmsType.Scorm1_2 ? Visibility.Visible : Visibility.Collapsed;

        public System.Windows.Visibility Aicc => this.LmsType == LmsType.AICC ? Visibility.Visible : Visibility.Collapsed;

        public System.Windows.Visibility TinCan => this.LmsType == LmsType.TinCan ? Visibility.Visible : Visibility.Collapsed;

        public System.Windows.Visibility Cmi5 => this.LmsType == LmsType.Cmi5 ? Visibility.Visible : Visibility.Collapsed;

        public System.Windows.Visibility IdentifierVisibility => this.LmsType is LmsType.Cmi5 or LmsType.TinCan ? Visibility.Collapsed : Visibility.Visible;

        public System.Windows.Visibility LmsReportingVisibility => this.LmsType is LmsType.TinCan or LmsType.Cmi5 ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Depends on the current project rather than on this view model, and no setter here raises
        /// a change notification for it.
        /// </summary>
        public System.Windows.Visibility MultipleLanguageVisibility => ProjectProvider.Current.IsMultiLanguageProject ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Visible only for cmi5 in a multi-language project; every other combination collapses it.
        /// </summary>
        public System.Windows.Visibility Cmi5MultipleLanguageVisibility => this.LmsType != LmsType.Cmi5 || this.MultipleLanguageVisibility != Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Spans shrink by one column when the multi-language controls are visible: for example,
        /// the identifier spans 4 columns in a single-language project and 3 otherwise.
        /// </summary>
        public int IdentifierColumnSpan => MultipleLanguageVisibility != Visibility.Visible ? 4 : 3;

        public int LrsActivityIdColumnSpan => MultipleLanguageVisibility != Visibility.Visible ? 2 : 1;

        public ImageSource LanguageImage { get; }

        public string LmsTypeSelection
        {
            get => lmsTypeSelection;
            // Every visibility property that reads LmsType is re-announced here, because each is
            // computed from this text and has no change event of its own; a new one added above
            // also needs a line here.
            set
            {
                lmsTypeSelection = value;
                NotifyPropertyChanged(nameof(LmsTypeSelection));
                this.OnPropertyChanged(nameof(Aicc));
                this.OnPropertyChanged(nameof(Scorm));
                this.OnPropertyChanged(nameof(Scorm2004));
                this.OnPropertyChanged(nameof(TinCan));
                this.OnPropertyChanged(nameof(Cmi5));
                this.OnPropertyChanged(nameof(LmsReportingVisibility));
                this.OnPropertyChanged(nameof(IdentifierVisibility));
                this.OnPropertyChanged(nameof(Cmi5MultipleLanguageVisibility));
            }
        }

        public bool ReportToLms
        {
            get => reportToLms;
            set
            {
                reportToLms = value;
                NotifyPropertyChanged(nameof(ReportToLms));
            }
        }

        /// <summary>
        /// Must run while CourseIdentifier still holds the old value. Each derived id that
        /// currently equals the default built from oldIdentifier is cleared, so its getter starts
        /// returning the default built from the new identifier, while an id typed differently is
        /// kept. The comparison here is case-sensitive, whereas the setters compare ignoring case.
        /// </summary>
        internal void NotifyCourseIdentifierChanged(string oldIdentifier)
        {
            if (XApiActivityId == XApiHelper.GetDefaultXApiActivityId(oldIdentifier,
                    ProjectFile.Current.Project.UseXApiUrns))
            {
                // The setter still sees the old CourseIdentifier, so assigning empty stores an
                // empty id whatever the default is.
                XApiActivityId = string.Empty;
            }

            if (Cmi5CourseIri == XApiHelper.GetDefaultCmi5CourseIri(oldIdentifier))
            {
                Cmi5CourseIri = string.Empty;
            }

            if (Cmi5AssignableUnitIri == XApiHelper.GetDefaultCmi5AssignableUnitIri(oldIdentifier))
            {
                Cmi5AssignableUnitIri = string.Empty;
            }
        }

        public string CourseIdentifier
        {
            get => CourseIdentifiers.Id;
            set
            {
                // An equal value returns early and raises no notifications.
                if (this.CourseIdentifier != value)
                {
                    // Called before the new Id is stored; NotifyCourseIdentifierChanged relies on
                    // that order.
                    NotifyCourseIdentifierChanged(this.CourseIdentifier);
                    CourseIdentifiers.Id = value;
                    NotifyPropertyChanged(nameof(CourseIdentifier));
                    // The derived ids are re-announced because their getters may now return
                    // defaults built from the new identifier.
                    NotifyPropertyChanged(nameof(XApiActivityId));
                    NotifyPropertyChanged(nameof(Cmi5CourseIri));
                    NotifyPropertyChanged(nameof(Cmi5AssignableUnitIri));
                }
            }
        }

        public ICourseIds CourseIdentifiers { get; }

        public string XApiActivityId
        {
            get
            {
                // A blank stored id means the default, which is recomputed from CourseIdentifier
                // and the project's UseXApiUrns flag on every read.
                return !string.IsNullOrWhiteSpace(XApiActivityIds.Id)
                    ? XApiActivityIds.Id
                    : XApiHelper.GetDefaultXApiActivityId(CourseIdentifier, ProjectFile.Current.Project.UseXApiUrns);
            }

            set
            {
                // Typing the default back, in any letter case, stores empty so the id keeps
                // tracking the course identifier; any other text is stored as given.
                XApiActivityIds.Id = XApiHelper.GetDefaultXApiActivityId(CourseIdentifier, ProjectFile.Current.Project.UseXApiUrns).Equals(value, StringComparison.OrdinalIgnoreCase) ? string.Empty : value;
                NotifyPropertyChanged(nameof(XApiActivityId));
            }
        }

        public ICourseIds XApiActivityIds { get; }

        public string CourseVersion { get; set; }

        public string CourseDuration
        {
            // A zero duration is shown as an empty box. Whole days are shown only when present,
            // as in 1.02:03:04.
            get => this.courseDuration == default ? string.Empty : courseDuration.ToString(courseDuration.Days != 0 ? @"d\.hh\:mm\:ss" : @"hh\:mm\:ss");
            set
            {
                // TryParse runs first, so parseable text wins: for example, "0:45" becomes 45
                // minutes and reads back as 00:45:00. Empty or blank text fails the parse and
                // falls to the next branch, which sets the duration to zero.
                if (TimeSpan.TryParse(value, out var newCourseDuration))
                {
                    this.courseDuration = newCourseDuration;
                }
                else if (string.IsNullOrWhiteSpace(value))
                {
                    this.courseDuration = new TimeSpan();
                }
                else
                {
                    // Unparseable text only shows a warning; courseDuration keeps its previous
                    // value.
                    MessageBoxEx.Show(Resources.DurationFormat, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        public string CourseKeywords { get; set; }

        public string TinCanLaunchUrl { get; set; }

        public string TinCanLanguage
        {
            get => this.tinCanLanguage;
            set
            {
                // Surrounding spaces are removed before the check. Text of two or three letters
                // with an optional hyphen and a two-letter suffix, such as "en" or "en-US", is
                // stored; anything else, such as "english", is ignored and the earlier value
                // stays.
                var trim = value.Trim();
                if (string.IsNullOrEmpty(trim))
                {
                    this.tinCanLanguage = string.Empty;
                }
                else if (System.Text.RegularExpressions.Regex.Match(trim, @"^[a-zA-Z]{2,3}(?:-[a-zA-Z]{2})?$").Success)
                {
                    this.tinCanLanguage = trim;
                }
            }
        }

        public string Cmi5LaunchUrl { get; set; }

        public string Cmi5CourseIri
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Cmi5CourseIris.Id)
                    ? Cmi5CourseIris.Id
                    : XApiHelper.GetDefaultCmi5CourseIri(CourseIdentifier);
            }
            set
            {
                // Same rule as XApiActivityId: text equal to the default IRI, ignoring case, is
                // stored as empty, so the IRI follows later course identifier changes.
                Cmi5CourseIris.Id = XApiHelper.GetDefaultCmi5CourseIri(CourseIdentifier).Equals(value, StringComparison.OrdinalIgnoreCase) ? string.Empty : value;
                NotifyPropertyChanged(nameof(Cmi5CourseIri));
            }
        }

        public ICourseIds Cmi5CourseIris { get; }

        public string Cmi5AssignableUnitIri
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Cmi5AssignableUnitIris.Id)
                    ? Cmi5AssignableUnitIris.Id
                    : XApiHelper.GetDefaultCmi5AssignableUnitIri(CourseIdentifier);
            }
            set
            {
                // Same default-tracking rule, using the assignable unit default built from
                // CourseIdentifier.
                Cmi5AssignableUnitIris.Id = XApiHelper.GetDefaultCmi5AssignableUnitIri(CourseIdentifier).Equals(value, StringComparison.OrdinalIgnoreCase) ? string.Empty : value;
                NotifyPropertyChanged(nameof(Cmi5AssignableUnitIri));
            }
        }

        public ICourseIds Cmi5AssignableUnitIris { get; }

        public string CourseCreator { get; set; }

        public string CourseUrl { get; set; }

        public string LessonTitle { get; set; }

        public string LessonIdentifier { get; set; }

        public string LmsReportingSelection
        {
            get => lmsReportingSelection;
            set
            {
                lmsReportingSelection = value;
                NotifyPropertyChanged(nameof(LmsReportingSelection));
            }
        }

        public string ScormEditionSelection
        {
            get => scormEditionSelection;
            set
            {
                scormEditionSelection = value;
                NotifyPropertyChanged(nameof(ScormEditionSelection));
            }
        }

        public List<string> LmsTypeNames { get; }

        public bool LmsTabVisible => options.HasTab(ReportingOptions.Tab.Lms);

        public bool LrsTabVisible => options.HasTab(ReportingOptions.Tab.Lrs);

        public bool TrackingTabVisible => options.HasTab(ReportingOptions.Tab.Tracking);

        /// <summary>
        /// Maps the active tab to an index: 0 for LMS, 1 for LRS, 2 for Tracking, and 0 for any
        /// other value.
        /// </summary>
        public int SelectedTab => this.options.ActiveTab switch
        {
            ReportingOptions.Tab.Lms => 0,
            ReportingOptions.Tab.Lrs => 1,
            ReportingOptions.Tab.Tracking => 2,
            _ => 0
        };

        /// <summary>
        /// Translates between the displayed text and LmsType by comparing against the same resource
        /// strings used in LmsTypeNames. Text matching none of them, including null, reads as
        /// Scorm1_2, and the xAPI text maps to LmsType.TinCan.
        /// </summary>
        private LmsType LmsType
        {
            get
            {
                if (LmsTypeSelection == Resources.Scorm1_2)
                {
                    return LmsType.Scorm1_2;
                }

                if (LmsTypeSelection == Resources.Scorm2004)
                {
                    return LmsType.Scorm2004;
                }

                if (LmsTypeSelection == Resources.AICC)
                {
                    return LmsType.AICC;
                }

                if (LmsTypeSelection == Resources.xAPI)
                {
                    return LmsType.TinCan;
                }

                if (LmsTypeSelection == Resources.Cmi5)
                {
                    return LmsType.Cmi5;
                }

                return LmsType.Scorm1_2;
            }
            // Writes go through LmsTypeSelection, so they raise the same visibility notifications
            // as a choice made in the UI.
            set
            {
                switch (value)
                {
                    case LmsType.Scorm1_2:
                        LmsTypeSelection = Resources.Scorm1_2;
                        break;
                    case LmsType.Scorm2004:
                        LmsTypeSelection = Resources.Scorm2004;
                        break;
                    case LmsType.AICC:
                        LmsTypeSelection = Resources.AICC;
                        break;
                    case LmsType.TinCan:
                        LmsTypeSelection = Resources.xAPI;
                        break;
                    case LmsType.Cmi5:
                        LmsTypeSelection = Resources.Cmi5;
                        break;
                    default:
                        LmsTypeSelection = Resources.Scorm1_2;
                        break;
                }
            }
        }

        /// <summary>
        /// Round-trips through display text: a read parses LmsReportingSelection, and a write
        /// stores the enum value's description.
        /// </summary>
        private LmsReporting LmsReporting
        {
            get => LmsReportingInfo.Parse(LmsReportingSelection);
            set => LmsReportingSelection = value.GetDescription();
        }

        /// <summary>
        /// Same text-to-enum scheme as LmsType; unmatched text reads as Edition2.
        /// </summary>
        private ScormEdition ScormEdition
        {
            get
            {
                if (ScormEditionSelection == Resources.Edition2)
                {
                    return ScormEdition.Edition2;
                }

                if (ScormEditionSelection == Resources.Edition3)
                {
                    return ScormEdition.Edition3;
                }

                if (ScormEditionSelection == Resources.Edition4)
                {
                    return ScormEdition.Edition4;
                }

                return ScormEdition.Edition2;
            }
            set
            {
                switch (value)
                {
                    case ScormEdition.Edition2:
                        ScormEditionSelection = Resources.Edition2;
                        break;
                    case ScormEdition.Edition3:
                        ScormEditionSelection = Resources.Edition3;
                        break;
                    case ScormEdition.Edition4:
                        ScormEditionSelection = Resources.Edition4;
                        break;
                    default:
                        ScormEditionSelection = Resources.Edition2;
                        break;
                }
            }
        }

        public WpfTrackingBlockViewModel TrackingBlock { get; set; }

        public bool ReportToLrs
        {
            get => reportToLrs;
            set
            {
                reportToLrs = value;
                NotifyPropertyChanged(nameof(ReportToLrs));
            }
        }

        public LrsConfigurationMode ConfigurationMode
        {
            get => configurationMode;
            set
            {
                configurationMode = value;
                NotifyPropertyChanged(nameof(ConfigurationMode));
            }
        }

        public LrsActorMode ActorMode
        {
            get => actorMode;
            set
            {
                actorMode = value;
                NotifyPropertyChanged(nameof(ActorMode));
            }
        }

        public string ActorJavaScript
        {
            get => actorJavaScript;
            set
            {
                actorJavaScript = value;
                NotifyPropertyChanged(nameof(ActorJavaScript));
            }
        }

        public ActorJavaScriptType ActorJavaScriptType { get; set; }

        /// <summary>
        /// Set only by TestEndpointAsync and true while a test is in flight.
        /// </summary>
        public bool TestingEndpoint
        {
            get => testingEndpoint;
            private set
            {
                testingEndpoint = value;
                NotifyPropertyChanged(nameof(TestingEndpoint));
            }
        }

        /// <summary>
        /// True only after the latest test succeeded; each new test clears it first.
        /// </summary>
        public bool ConnectedToEndpoint
        {
            get => connectedToEndpoint;
            private set
            {
                connectedToEndpoint = value;
                NotifyPropertyChanged(nameof(ConnectedToEndpoint));
            }
        }

        public string LrsEndpoint { get; set; }

        public string LrsUsername { get; set; }

        /// <summary>
        /// Invoked in GetState and in every endpoint test, so the view has to assign it before
        /// either is used.
        /// </summary>
        public Func<string> GetPasswordFromUIFunc { get; set; }

        public ILoadingAnimation LoadingAnimation { get; }

        public CustomTabItemViewModel LmsHeading { get; } = new(){StockImageIcon = StockImages.Settings, TabName = Resources.LMS};

        public CustomTabItemViewModel LrsHeading { get; } = new(){StockImageIcon = StockImages.Settings, TabName = Resources.LRS};

        public CustomTabItemViewModel TrackingHeading { get; } = new(){StockImageIcon = StockImages.Settings, TabName = Resources.Tracking};

        public List<string> ScormEditionNames { get; } = new()
        {
            Resources.Edition2,
            Resources.Edition3,
            Resources.Edition4
        };

        public List<string> LmsReportingNames { get; } = new()
        {
            Resources.PassedIncomplete,
            Resources.PassedFailed,
            Resources.CompletedIncomplete,
            Resources.CompletedFailed
        };

        /// <summary>
        /// Each read creates a new command wrapping TestEndpointAsync.
        /// </summary>
        public ICommand TestEndpointCommand => new AsyncCommand(TestEndpointAsync);

        public ICommand ShowLrsInfoCommand => new Command(ShowLrsInfo);

        public ReportingTrackingViewModel(
            ILmsData lmsData,
            IQuizManager quizManager,
            ReportingOptions options,
            Action<string> showWarning)
        {
            // These are the same resource strings the LmsType property compares against, so any
            // name picked from this list maps back to its enum value.
            LmsTypeNames = new List<string>
            {
                Resources.Scorm1_2,
                Resources.Scorm2004,
                Resources.AICC,
                Resources.xAPI,
                Resources.Cmi5
            };
            this.options = options;
            this.showWarning = showWarning;
            LoadingAnimation = new ZaldarenWpfLoadingAnimation
            {
                Height = 20,
                Width = 40,
                BackColor = Brushes.Transparent,
                ForeColor = Zaldaren.Wpf.Colors.White
            };
            LanguageImage = Zaldaren.Resources.Properties.Resources.LanguageImage.ToBitmapImage();
            TrackingBlock = new WpfTrackingBlockViewModel(quizManager, true);
            // With null lmsData, only the lists, loading animation, image and tracking block are
            // set up.
            if (lmsData != null)
            {
                // LmsType and ScormEdition are assigned through their properties, which store the
                // matching display text.
                this.LmsType = lmsData.Lms;
                ScormEdition = lmsData.ScormEdition;
                CourseIdentifiers = lmsData.Course.Identifiers.Clone();
                XApiActivityIds = lmsData.Course.XApiActivityIds.Clone();
                CourseVersion = lmsData.Course.Version;
                // Assigned through the string setter, so stored text is parsed the same way as
                // typed text.
                CourseDuration = lmsData.Course.Duration;
                CourseKeywords = lmsData.Course.Keywords;
                TinCanLaunchUrl = lmsData.Course.TinCanLaunchUrl;
                // Goes through the validating setter, so a stored value that fails the language
                // pattern is not taken.
                TinCanLanguage = lmsData.Course.TinCanLanguage;
                Cmi5LaunchUrl = lmsData.Course.Cmi5LaunchUrl;
                Cmi5CourseIris = lmsData.Course.Cmi5CourseIris.Clone();
                Cmi5AssignableUnitIris = lmsData.Course.Cmi5AssignableUnitIris.Clone();
                ReportToLms = lmsData.ReportToLms;
                ReportToLrs = lmsData.LrsData.ReportToLrs;
                ConfigurationMode = lmsData.LrsData.ConfigurationMode;
                LrsEndpoint = lmsData.LrsData.Endpoint;
                LrsUsername = lmsData.LrsData.Username;
                ActorMode = lmsData.LrsData.ActorMode;
                ActorJavaScript = lmsData.LrsData.ActorJavaScript;
                ActorJavaScriptType = lmsData.LrsData.ActorJavaScriptType;
                CourseCreator = lmsData.Course.Creator;
                CourseUrl = lmsData.Course.AiccLaunchUrl;
                LessonTitle = lmsData.Lesson.Title;
                LessonIdentifier = lmsData.Lesson.Identifier;
                LmsReporting = lmsData.Reporting;
            }
        }

        public void Dispose()
        {
            // The tracking block is the only member disposed here.
            TrackingBlock.Dispose();
        }

        public void GetState(IQuizManager quizManager)
        {
            this.TrackingBlock.GetState(quizManager);
        }

        public void GetState(ILmsData lmsData)
        {
            if (lmsData == null)
            {
                throw new ArgumentNullException(nameof(lmsData));
            }
            // Builds the per-language map that the id sets are keyed by. A single-language project
            // uses one entry under the invariant language holding CourseIdentifier. A
            // multi-language project maps each project language to CourseIdentifier and lets
            // CourseIdentifiers derive the variant ids from that.
            IDictionary<Zaldaren.Translation.ILanguage, string> variants = !ProjectProvider.Current.IsMultiLanguageProject
                ? new Dictionary<Zaldaren.Translation.ILanguage, string> { { Zaldaren.Translation.Language.Invariant, CourseIdentifier } }
                : this.CourseIdentifiers.GetVariantIdsForCourseId(ProjectProvider.Current.Languages.ToDictionary(lang => lang, lang => CourseIdentifier));
            lmsData.Lms = this.LmsType;
            lmsData.ScormEdition = ScormEdition;
            // The course identifiers receive the variant map, this view model's ids for it, and a
            // map of every project language to CourseIdentifier; the three derived id sets below
            // get only the first two.
            lmsData.Course.Identifiers.SetVariantIdsForCourseId(
                  variants, 
                 this.CourseIdentifiers.GetVariantIdsForCourseId(variants), 
                ProjectProvider.Current.Languages.ToDictionary(lang => lang, lang => CourseIdentifier));
            lmsData.Course.XApiActivityIds.SetVariantIdsForCourseId(
                variants,
                this.XApiActivityIds.GetVariantIdsForCourseId(variants));
            lmsData.Course.Version = CourseVersion;
            lmsData.Course.Duration = CourseDuration;
            lmsData.Course.Keywords = CourseKeywords;
            lmsData.Course.TinCanLaunchUrl = TinCanLaunchUrl;
            lmsData.Course.TinCanLanguage = TinCanLanguage;
            lmsData.Course.Cmi5LaunchUrl = Cmi5LaunchUrl;
            lmsData.Course.Cmi5CourseIris.SetVariantIdsForCourseId(
                variants,
                this.Cmi5CourseIris.GetVariantIdsForCourseId(variants));
            lmsData.Course.Cmi5AssignableUnitIris.SetVariantIdsForCourseId(
                variants,
                this.Cmi5AssignableUnitIris.GetVariantIdsForCourseId(variants));
            lmsData.ReportToLms = ReportToLms;
            lmsData.LrsData.ReportToLrs = ReportToLrs;
            lmsData.LrsData.ConfigurationMode = ConfigurationMode;
            lmsData.LrsData.Endpoint = LrsEndpoint;
            lmsData.LrsData.Username = LrsUsername;
            // The password is read from the view at save time rather than kept in a property here.
            lmsData.LrsData.SetProtectedPassword(GetPasswordFromUIFunc());
            lmsData.LrsData.ActorMode = ActorMode;
            lmsData.LrsData.ActorJavaScript = ActorJavaScript;
            lmsData.LrsData.ActorJavaScriptType = ActorJavaScriptType;
            lmsData.Course.Creator = CourseCreator;
            lmsData.Course.AiccLaunchUrl = CourseUrl;
            lmsData.Lesson.Title = LessonTitle;
            lmsData.Lesson.Identifier = LessonIdentifier;
            lmsData.Reporting = LmsReporting;
        }

        public void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Only sets the flag; an endpoint test already running completes, and
            // TestEndpointAsync then skips its result.
            this.windowClosed = true;
        }

        private bool TestEndpoint()
        {
            try
            {
                // Each test builds its own connection from the current endpoint, username and
                // password.
                using (var lrs = new RemoteLrs(new HttpClientWrapper(new System.Net.Http.HttpClient()), LrsEndpoint, LrsUsername, GetPasswordFromUIFunc()))
                {
                    // Asks for at most one statement from the last minute; only whether the LRS
                    // answers successfully matters, not what it returns.
                    StatementsQuery query = new StatementsQuery
                    {
                        Since = DateTime.Now - TimeSpan.FromMinutes(1),
                        Limit = 1
                    };
                    var response = lrs.QueryStatements(query);
                    return response.Success;
                }
            }
            catch
            {
                // Intentionally bare
            }
            // Any exception thrown while connecting or querying ends up here and counts as a
            // failed test.
            return false;
        }

        private async Task TestEndpointAsync()
        {
            // Clearing ConnectedToEndpoint first keeps an earlier success from showing while the
            // new test runs.
            TestingEndpoint = true;
            ConnectedToEndpoint = false;
            try
            {
                // Runs the blocking query on the thread pool, and ConfigureAwait(true) resumes on
                // the captured context, so the property changes and the warning are raised there.
                var result = await Task.Run(TestEndpoint).ConfigureAwait(true);

                if (windowClosed)
                {
                    // The finally block still resets TestingEndpoint on this early return.
                    return;
                }

                if (result)
                {
                    ConnectedToEndpoint = true;
                }
                else
                {
                    // A failed test is reported only through the callback given to the
                    // constructor.
                    showWarning(Resources.CouldNotConnectLRS);
                }
            }
            finally
            {
                TestingEndpoint = false;
            }
        }

        private void ShowLrsInfo()
        {
            // Opens the help content for the LRS input fields.
            InProductContent.OpenHelpLink(InProductContentId.LrsInputs);
        }
    }
}
