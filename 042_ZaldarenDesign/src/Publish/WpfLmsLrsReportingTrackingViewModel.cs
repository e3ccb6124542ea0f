/*
 * Backs the WPF window that edits a course's LMS, LRS and tracking publish settings. The
 * constructor loads an ILmsData into bindable properties, and GetState writes them back, expanding
 * the single CourseIdentifier into per-language identifiers. Selection lists bind to localized
 * resource strings. The private LmsType, ScormEdition and LmsReporting properties convert those
 * strings to and from enums, and every visibility property is derived from the LMS type string.
 * The xAPI activity id and the cmi5 IRIs are stored empty while they equal the default built from
 * the course identifier, so they follow it when it changes. An async command tests the LRS
 * endpoint on a worker thread and checks windowClosed before reporting back.
 */
using Zaldaren.Configuration;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Text;
using Zaldaren.Translation;
using Zaldaren.Wpf.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Holds all editing state for the window, raises change notifications through the
    /// NotifyPropertyChangedSource base, and disposes TrackingBlock when it is disposed.
    /// </summary>
    internal sealed class WpfLmsLrsReportingTrackingViewModel : NotifyPropertyChangedSource, IDisposable
    {
        /// <summary>
        /// These hold the display strings picked in the lists; the private enum properties below
        /// read and write them.
        /// </summary>
        private string scormEditionSelection;
        private string lmsReportingSelection;
        private string lmsTypeSelection;
        private string tinCanLanguage;
        private bool reportToLrs;
        private LrsConfigurationMode configurationMode;
        private LrsActorMode actorMode;
        private string actorJavaScript;
        private bool reportToLms;
        /// <summary>
        /// Stored as a TimeSpan; the public CourseDuration property converts it to and from text.
        /// </summary>
        private TimeSpan courseDuration;
        /// <summary>
        /// Written only by TestEndpointAsync: true while a test runs, and cleared at the start of
        /// each test.
        /// </summary>
        private bool testingEndpoint;
        private bool connectedToEndpoint;
        /// <summary>
        /// Set by OnWindowClosing and never cleared, so a test that finishes after the window
        /// closes does not update it.
        /// </summary>
        private bool windowClosed;
        private readonly ReportingOptions options;
        /// <summary>
        /// Called with the resource message when an endpoint test fails.
        /// </summary>
        private readonly Action<string> showWarning;

        // THIS IS ONLY VISIBLE FOR SCORM2004
        public Visibility Scorm2004
        {
            get
            {
                if (LmsType != LmsType.Scorm2004) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        // THIS IS ONLY VISIBLE FOR SCORM
        public Visibility Scorm
        {
            // Both SCORM 1.2 and SCORM 2004 count here, so controls shared by the two editions
            // bind to this.
            get
            {
                if (LmsType != LmsType.Scorm2004 && LmsType != LmsType.Scorm1_2) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        // THIS IS ONLY VISIBLE FOR AICC
        public Visibility Aicc
        {
            get
            {
                if (LmsType != LmsType.AICC) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility TinCan
        {
            get
            {
                if (LmsType != LmsType.TinCan) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility Cmi5
        {
            get
            {
                if (LmsType != LmsType.Cmi5) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility IdentifierVisibility
        {
            get
            {
                // Hidden for xAPI and cmi5 and shown for SCORM and AICC; it uses the same
                // condition as LmsReportingVisibility.
                if (LmsType == LmsType.Cmi5 || LmsType == LmsType.TinCan) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility LmsReportingVisibility
        {
            get
            {
                if (LmsType == LmsType.TinCan || LmsType == LmsType.Cmi5) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility MultipleLanguageVisibility
        {
            get
            {
                // Needs both the localization feature and at least two project languages; a
                // project with zero or one language hides the per-language controls.
                if (!Features.Localization.IsAvailable() || ProjectProvider.Current.Languages.Count <= 1) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility Cmi5MultipleLanguageVisibility
        {
            get
            {
                // Visible only when the type is cmi5 and the general multiple-language controls
                // are visible too.
                if (LmsType != LmsType.Cmi5 || MultipleLanguageVisibility == Visibility.Collapsed) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public ImageSource LanguageImage { get; }

        public int IdentifierColumnSpan
        {
            get
            {
                // Gains one column when the language controls are collapsed: 4 instead of 3.
                if (MultipleLanguageVisibility == Visibility.Collapsed) return 4;
                return 3;
            }
        }

        public int LrsActivityIdColumnSpan
        {
            get
            {
                // Also gains one column when the language controls are collapsed: 2 instead of 1.
                if (MultipleLanguageVisibility == Visibility.Collapsed) return 2;
                return 1;
            }
        }

        public string LmsTypeSelection
        {
            get { return lmsTypeSelection; }
            set
            {
                // Every type-based visibility derives from this string through LmsType, so each
                // one is announced again here. MultipleLanguageVisibility and the column spans
                // don't depend on it and are left out.
                lmsTypeSelection = value;
                NotifyPropertyChanged(nameof(LmsTypeSelection));
                OnPropertyChanged(nameof(Aicc));
                OnPropertyChanged(nameof(Scorm));
                OnPropertyChanged(nameof(Scorm2004));
                OnPropertyChanged(nameof(TinCan));
                OnPropertyChanged(nameof(Cmi5));
                OnPropertyChanged(nameof(LmsReportingVisibility));
                OnPropertyChanged(nameof(IdentifierVisibility));
                OnPropertyChanged(nameof(Cmi5MultipleLanguageVisibility));
            }
        }

        public bool ReportToLms
        {
            get { return reportToLms; }
            set
            {
                reportToLms = value;
                NotifyPropertyChanged(nameof(ReportToLms));
            }
        }

        internal void NotifyCourseIdentifierChanged(string oldIdentifier)
        {
            // Compares each derived id with the default that the old identifier would give. A
            // match means the id was blank, because the getters fall back to the default, or was
            // typed equal to it. In that case it is cleared so it follows the new identifier.
            // These Equals calls are case-sensitive, while the setters ignore case.
            if (XApiActivityId.Equals(Triggers.XApiHelper.GetDefaultXApiActivityId(oldIdentifier, ProjectFile.Current.Project.UseXApiUrns)))
            {
                XApiActivityId = string.Empty;
            }

            if (Cmi5CourseIri.Equals(Triggers.XApiHelper.GetDefaultCmi5CourseIri(oldIdentifier)))
            {
                Cmi5CourseIri = string.Empty;
            }

            if (Cmi5AssignableUnitIri.Equals(Triggers.XApiHelper.GetDefaultCmi5AssignableUnitIri(oldIdentifier)))
            {
                Cmi5AssignableUnitIri = string.Empty;
            }
        }

        public string CourseIdentifier
        {
            get
            {
                return CourseIdentifiers.Id;
            }

            set
            {
                // An unchanged value does nothing, so binding the same text again neither clears
                // ids nor raises events.
                if (CourseIdentifier != value)
                {
                    // Must run before Id changes, because the comparisons and the clearing setters
                    // still need the old identifier's defaults.
                    NotifyCourseIdentifierChanged(CourseIdentifier);
                    CourseIdentifiers.Id = value;
                    NotifyPropertyChanged(nameof(CourseIdentifier));
                    // The three derived ids are announced again because their fallback defaults
                    // are now built from the new identifier.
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
                // A blank stored id means the default is used, built from the current identifier
                // and the project's UseXApiUrns setting.
                if (!string.IsNullOrWhiteSpace(XApiActivityIds.Id)) return XApiActivityIds.Id;
                return Triggers.XApiHelper.GetDefaultXApiActivityId(CourseIdentifier, ProjectFile.Current.Project.UseXApiUrns);
            }

            set
            {
                // Entering the default itself, ignoring case, stores an empty string so the id
                // keeps tracking the identifier; any other text is stored as typed. For example,
                // accept the default, then rename the course, and the getter returns the new
                // course's default.
                XApiActivityIds.Id = Triggers.XApiHelper.GetDefaultXApiActivityId(CourseIdentifier, ProjectFile.Current.Project.UseXApiUrns).Equals(value, StringComparison.OrdinalIgnoreCase) ? string.Empty : value;
                NotifyPropertyChanged(nameof(XApiActivityId));
            }
        }

        public ICourseIds XApiActivityIds { get; }

        public string CourseVersion { get; set; }

        public string CourseDuration
        {
            get
            {
                // A zero duration shows as an empty box. Because of that, an entered "00:00:00"
                // reads back as blank. A duration of a day or more keeps its day part, so a
                // 1.02:00:00 duration displays as "1.02:00:00".
                if (courseDuration != default(TimeSpan)) return courseDuration.ToString(courseDuration.Days > 0 ? @"d\.hh\:mm\:ss" : @"hh\:mm\:ss");
                return string.Empty;
            }

            set
            {
                // TryParse accepts forms such as "1:30" (1 hour 30 minutes) or "1.02:00:00", and a
                // bare "90" parses as 90 days.
                if (TimeSpan.TryParse(value, out var result))
                {
                    courseDuration = result;
                }
                else if (string.IsNullOrWhiteSpace(value))
                {
                    // Empty or whitespace text fails TryParse and lands here, resetting the
                    // duration to zero.
                    courseDuration = default(TimeSpan);
                }
                else
                {
                    // Unparseable text only shows a warning. The previous duration stays, and this
                    // setter raises no change notification on any path.
                    Zaldaren.Windows.Forms.MessageBoxEx.Show(Properties.Resources.DurationFormat, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        public string CourseKeywords { get; set; }

        public string TinCanLaunchUrl { get; set; }

        public string TinCanLanguage
        {
            get { return tinCanLanguage; }
            set
            {
                // Trimmed first, so " fr " is stored as "fr"; an empty result clears the language.
                var cleaned = value.Trim();
                if (string.IsNullOrEmpty(cleaned))
                {
                    tinCanLanguage = string.Empty;
                    return;
                }

                // Two or three letters with an optional hyphen and a two-letter region: "en",
                // "eng" and "en-US" pass, while "en_US" and "en-USA" fail.
                var valid = Regex.Match(cleaned, @"^[a-zA-Z]{2,3}(?:-[a-zA-Z]{2})?$").Success;
                if (!valid)
                {
                    // Invalid text is dropped silently and the previous value stays.
                    return;
                }

                tinCanLanguage = cleaned;
            }
        }

        public string Cmi5LaunchUrl { get; set; }

        public string Cmi5CourseIri
        {
            get
            {
                // Same pattern as XApiActivityId, but the default depends on the course identifier
                // alone.
                if (!string.IsNullOrWhiteSpace(Cmi5CourseIris.Id)) return Cmi5CourseIris.Id;
                return Triggers.XApiHelper.GetDefaultCmi5CourseIri(CourseIdentifier);
            }

            set
            {
                // Typing the default, ignoring case, stores an empty string so the IRI follows
                // later identifier changes.
                Cmi5CourseIris.Id = Triggers.XApiHelper.GetDefaultCmi5CourseIri(CourseIdentifier).Equals(value, StringComparison.OrdinalIgnoreCase) ? string.Empty : value;
                NotifyPropertyChanged(nameof(Cmi5CourseIri));
            }
        }

        public ICourseIds Cmi5CourseIris { get; }

        public string Cmi5AssignableUnitIri
        {
            get
            {
                // A blank stored IRI falls back to the default built from the current course
                // identifier.
                if (!string.IsNullOrWhiteSpace(Cmi5AssignableUnitIris.Id)) return Cmi5AssignableUnitIris.Id;
                return Triggers.XApiHelper.GetDefaultCmi5AssignableUnitIri(CourseIdentifier);
            }

            set
            {
                // As with the course IRI, the default itself is stored as empty and any other text
                // as typed.
                Cmi5AssignableUnitIris.Id = Triggers.XApiHelper.GetDefaultCmi5AssignableUnitIri(CourseIdentifier).Equals(value, StringComparison.OrdinalIgnoreCase) ? string.Empty : value;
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
            get { return lmsReportingSelection; }
            set
            {
                lmsReportingSelection = value;
                NotifyPropertyChanged(nameof(LmsReportingSelection));
            }
        }

        public string ScormEditionSelection
        {
            get { return scormEditionSelection; }
            set
            {
                scormEditionSelection = value;
                NotifyPropertyChanged(nameof(ScormEditionSelection));
            }
        }

        /// <summary>
        /// The three tab headers share one icon and differ only in their resource label.
        /// </summary>
        public CustomTabItemViewModel LmsHeading { get; } = new CustomTabItemViewModel { StockImageIcon = StockImages.SignOnArrow, TabName = Properties.Resources.LMS };

        public CustomTabItemViewModel LrsHeading { get; } = new CustomTabItemViewModel { StockImageIcon = StockImages.SignOnArrow, TabName = Properties.Resources.LRS };

        public CustomTabItemViewModel TrackingHeading { get; } = new CustomTabItemViewModel { StockImageIcon = StockImages.SignOnArrow, TabName = Properties.Resources.Tracking };

        /// <summary>
        /// ScormEdition maps these by string equality against the same resources, not by list
        /// position.
        /// </summary>
        public List<string> ScormEditionNames { get; } = new List<string>
        {
            Properties.Resources.Edition2,
            Properties.Resources.Edition3,
            Properties.Resources.Edition4
        };

        /// <summary>
        /// A chosen string is turned into an LmsReporting value by LmsReportingInfo.Parse.
        /// </summary>
        public List<string> LmsReportingNames { get; } = new List<string>
        {
            Properties.Resources.PassedIncomplete,
            Properties.Resources.PassedFailed,
            Properties.Resources.CompletedIncomplete,
            Properties.Resources.CompletedFailed
        };

        public List<string> LmsTypeNames { get; }

        public bool LmsTabVisible
        {
            // Tab visibility comes from the ReportingOptions passed to the constructor.
            get { return options.HasTab(ReportingOptions.Tab.Lms); }
        }

        public bool LrsTabVisible
        {
            get { return options.HasTab(ReportingOptions.Tab.Lrs); }
        }

        public bool TrackingTabVisible
        {
            get { return options.HasTab(ReportingOptions.Tab.Tracking); }
        }

        public int SelectedTab
        {
            get
            {
                // Maps the active tab to its position: Lms 0, Lrs 1, Tracking 2. Any other value
                // selects the first tab.
                switch (options.ActiveTab)
                {
                    case ReportingOptions.Tab.Lms:
                        return 0;

                    case ReportingOptions.Tab.Lrs:
                        return 1;

                    case ReportingOptions.Tab.Tracking:
                        return 2;

                    default:
                        return 0;
                }
            }
        }

        private LmsType LmsType
        {
            get
            {
                // Compares the selection with the same resource strings that fill LmsTypeNames. A
                // null or unknown selection falls back to SCORM 1.2.
                if (LmsTypeSelection == Properties.Resources.Scorm1_2) return Publish.LmsType.Scorm1_2;

                if (LmsTypeSelection == Properties.Resources.Scorm2004) return Publish.LmsType.Scorm2004;

                if (LmsTypeSelection == Properties.Resources.AICC) return Publish.LmsType.AICC;

                if (LmsTypeSelection == Properties.Resources.xAPI) return Publish.LmsType.TinCan;

                if (LmsTypeSelection == Properties.Resources.Cmi5) return Publish.LmsType.Cmi5;

                return Publish.LmsType.Scorm1_2;
            }

            set
            {
                // Writes through LmsTypeSelection so that its visibility notifications fire;
                // unknown values map to SCORM 1.2.
                switch (value)
                {
                    case Publish.LmsType.Scorm1_2:
                        LmsTypeSelection = Properties.Resources.Scorm1_2;
                        break;

                    case Publish.LmsType.Scorm2004:
                        LmsTypeSelection = Properties.Resources.Scorm2004;
                        break;

                    case Publish.LmsType.AICC:
                        LmsTypeSelection = Properties.Resources.AICC;
                        break;

                    case Publish.LmsType.TinCan:
                        LmsTypeSelection = Properties.Resources.xAPI;
                        break;

                    case Publish.LmsType.Cmi5:
                        LmsTypeSelection = Properties.Resources.Cmi5;
                        break;

                    default:
                        LmsTypeSelection = Properties.Resources.Scorm1_2;
                        break;
                }
            }
        }

        private LmsReporting LmsReporting
        {
            get
            {
                // The selection string goes through LmsReportingInfo.Parse on read and
                // LmsReportingInfo.GetDescription on write.
                return LmsReportingInfo.Parse(LmsReportingSelection);
            }

            set
            {
                LmsReportingSelection = LmsReportingInfo.GetDescription(value);
            }
        }

        private ScormEdition ScormEdition
        {
            get
            {
                // A null or unknown selection gives Edition 2, matching the setter's default case.
                if (ScormEditionSelection == Properties.Resources.Edition2) return Publish.ScormEdition.Edition2;

                if (ScormEditionSelection == Properties.Resources.Edition3) return Publish.ScormEdition.Edition3;

                if (ScormEditionSelection == Properties.Resources.Edition4) return Publish.ScormEdition.Edition4;

                return Publish.ScormEdition.Edition2;
            }

            set
            {
                switch (value)
                {
                    case Publish.ScormEdition.Edition2:
                        ScormEditionSelection = Properties.Resources.Edition2;
                        break;

                    case Publish.ScormEdition.Edition3:
                        ScormEditionSelection = Properties.Resources.Edition3;
                        break;

                    case Publish.ScormEdition.Edition4:
                        ScormEditionSelection = Properties.Resources.Edition4;
                        break;

                    default:
                        ScormEditionSelection = Properties.Resources.Edition2;
                        break;
                }
            }
        }

        public WpfTrackingBlockViewModel TrackingBlock { get; set; }

        public bool ReportToLrs
        {
            get { return reportToLrs; }
            set
            {
                reportToLrs = value;
                NotifyPropertyChanged(nameof(ReportToLrs));
            }
        }

        public LrsConfigurationMode ConfigurationMode
        {
            get { return configurationMode; }
            set
            {
                configurationMode = value;
                NotifyPropertyChanged(nameof(ConfigurationMode));
            }
        }

        public LrsActorMode ActorMode
        {
            get { return actorMode; }
            set
            {
                actorMode = value;
                NotifyPropertyChanged(nameof(ActorMode));
            }
        }

        public string ActorJavaScript
        {
            get { return actorJavaScript; }
            set
            {
                actorJavaScript = value;
                NotifyPropertyChanged(nameof(ActorJavaScript));
            }
        }
        
        /// <summary>
        /// No change notification is raised for this value; it is only loaded in the constructor
        /// and read back by GetState.
        /// </summary>
        public ActorJavaScriptType ActorJavaScriptType { get; set; }

        public bool TestingEndpoint
        {
            get { return testingEndpoint; }
            private set
            {
                testingEndpoint = value;
                NotifyPropertyChanged(nameof(TestingEndpoint));
            }
        }

        public bool ConnectedToEndpoint
        {
            get { return connectedToEndpoint; }
            private set
            {
                connectedToEndpoint = value;
                NotifyPropertyChanged(nameof(ConnectedToEndpoint));
            }
        }

        public string LrsEndpoint { get; set; }

        public string LrsUsername { get; set; }

        /// <summary>
        /// Invoked by GetState and at the start of each endpoint test, so it must be set before
        /// either runs.
        /// </summary>
        public Func<string> GetPasswordFromUIFunc { get; set; }

        public Wpf.ILoadingAnimation LoadingAnimation { get; }

        public ICommand TestEndpointCommand
        {
            // Each read of the property builds a new AsyncCommand around TestEndpointAsync.
            get { return new Wpf.AsyncCommand(TestEndpointAsync); }
        }

        public ICommand ShowLrsInfoCommand
        {
            get { return new Wpf.Command(ShowLrsInfo); }
        }

        public WpfLmsLrsReportingTrackingViewModel(ILmsData lmsData, IQuizManager quizManager, ReportingOptions options, Action<string> showWarning)
        {
            // Built from the same resource strings that the private LmsType property compares
            // against.
            LmsTypeNames = new List<string>
            {
                Properties.Resources.Scorm1_2,
                Properties.Resources.Scorm2004,
                Properties.Resources.AICC,
                Properties.Resources.xAPI,
                Properties.Resources.Cmi5
            };

            this.options = options;
            this.showWarning = showWarning;

            LoadingAnimation = new Wpf.LoadingAnimation
            {
                Height = 20,
                Width = 40,
                BackColor = Brushes.Transparent,
                ForeColor = Wpf.Colors.White
            };

            LanguageImage = Wpf.Extensions.ToBitmapImage(Zaldaren.Resources.Properties.Resources.LanguageImage);

            // Created even without lmsData; it is the one object Dispose releases.
            TrackingBlock = new WpfTrackingBlockViewModel(quizManager, true);

            // When lmsData is null, only the lists, animation, image and TrackingBlock are set up.
            if (lmsData != null)
            {
                // Setting LmsType first also sets LmsTypeSelection and raises the visibility
                // notifications. CourseDuration and TinCanLanguage go through their validating
                // setters, so a stored duration that does not parse shows the warning box here.
                LmsType = lmsData.Lms;
                ScormEdition = lmsData.ScormEdition;
                // The id collections hold what Clone() returns; GetState later writes their
                // per-language values into lmsData's own collections.
                CourseIdentifiers = lmsData.Course.Identifiers.Clone();
                XApiActivityIds = lmsData.Course.XApiActivityIds.Clone();
                CourseVersion = lmsData.Course.Version;
                CourseDuration = lmsData.Course.Duration;
                CourseKeywords = lmsData.Course.Keywords;
                TinCanLaunchUrl = lmsData.Course.TinCanLaunchUrl;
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
            TrackingBlock.Dispose();
        }

        public void GetState(IQuizManager quizManager)
        {
            // Tracking state goes to the quiz manager separately from the LMS data.
            TrackingBlock.GetState(quizManager);
        }

        public void GetState(ILmsData lmsData)
        {
            if (lmsData == null) throw new ArgumentNullException(nameof(lmsData));

            // Maps each language to an identifier. Without localization there is one invariant
            // entry holding CourseIdentifier. With it, every project language starts with
            // CourseIdentifier, and GetVariantIdsForCourseId turns that map into per-language ids.
            IDictionary<ILanguage, string> courseIdentifiersById;
            if (!Features.Localization.IsAvailable())
            {
                courseIdentifiersById = new Dictionary<ILanguage, string> { { Localization.Internal.Language.Invariant, CourseIdentifier } };
            }
            else
            {
                courseIdentifiersById = CourseIdentifiers.GetVariantIdsForCourseId(
                    ProjectProvider.Current.Languages.ToDictionary(lang => lang, lang => CourseIdentifier));
            }

            lmsData.Lms = LmsType;
            lmsData.ScormEdition = ScormEdition;

            // Only the course identifiers get a third argument, the plain map from each project
            // language to CourseIdentifier.
            lmsData.Course.Identifiers.SetVariantIdsForCourseId(
                courseIdentifiersById,
                CourseIdentifiers.GetVariantIdsForCourseId(courseIdentifiersById),
                ProjectProvider.Current.Languages.ToDictionary(lang => lang, lang => CourseIdentifier));
            
            // Each derived id collection is resolved against the same language map, so its
            // variants line up with the course identifier variants per language.
            lmsData.Course.XApiActivityIds.SetVariantIdsForCourseId(
                courseIdentifiersById,
                XApiActivityIds.GetVariantIdsForCourseId(courseIdentifiersById));
            
            lmsData.Course.Version = CourseVersion;
            lmsData.Course.Duration = CourseDuration;
            lmsData.Course.Keywords = CourseKeywords;
            lmsData.Course.TinCanLaunchUrl = TinCanLaunchUrl;
            lmsData.Course.TinCanLanguage = TinCanLanguage;
            lmsData.Course.Cmi5LaunchUrl = Cmi5LaunchUrl;
            lmsData.Course.Cmi5CourseIris.SetVariantIdsForCourseId(
                courseIdentifiersById,
                Cmi5CourseIris.GetVariantIdsForCourseId(courseIdentifiersById));
            lmsData.Course.Cmi5AssignableUnitIris.SetVariantIdsForCourseId(
                courseIdentifiersById,
                Cmi5AssignableUnitIris.GetVariantIdsForCourseId(courseIdentifiersById));
            lmsData.ReportToLms = ReportToLms;
            lmsData.LrsData.ReportToLrs = ReportToLrs;
            lmsData.LrsData.ConfigurationMode = ConfigurationMode;
            lmsData.LrsData.Endpoint = LrsEndpoint;
            lmsData.LrsData.Username = LrsUsername;
            // The password is fetched from the UI delegate at this point and handed to
            // SetProtectedPassword; this view model has no field for it.
            lmsData.LrsData.SetProtectedPassword(GetPasswordFromUIFunc.Invoke());
            lmsData.LrsData.ActorMode = ActorMode;
            lmsData.LrsData.ActorJavaScript = ActorJavaScript;
            lmsData.LrsData.ActorJavaScriptType = ActorJavaScriptType;
            lmsData.Course.Creator = CourseCreator;
            lmsData.Course.AiccLaunchUrl = CourseUrl;
            lmsData.Lesson.Title = LessonTitle;
            lmsData.Lesson.Identifier = LessonIdentifier;
            lmsData.Reporting = LmsReporting;
        }

        public void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // TestEndpointAsync reads this flag after its worker task finishes.
            windowClosed = true;
        }

        private bool TestEndpoint()
        {
            try
            {
                // Creates a new HttpClient and RemoteLrs for each test; the using block disposes
                // the RemoteLrs. The query asks for at most one statement from the last minute,
                // and the result's Success flag is the answer.
                using (var lrs = new Zaldaren.Design.TinCan.RemoteLrs(new Doubles.Net.Http.HttpClientWrapper(new System.Net.Http.HttpClient()), LrsEndpoint, LrsUsername, GetPasswordFromUIFunc.Invoke()))
                {
                    var tinCanQuery = new Zaldaren.Design.TinCan.StatementsQuery { Since = DateTime.Now - TimeSpan.FromMinutes(1), Limit = 1 };

                    return lrs.QueryStatements(tinCanQuery).Success;
                }
            }
            catch
            {
                //if any error occurs fail out
            }
            // Exceptions are swallowed above, so any thrown error reports false, just like an
            // unsuccessful query.
            return false;
        }

        private async System.Threading.Tasks.Task TestEndpointAsync()
        {
            // Both flags are set before the await, so the UI shows progress and any earlier
            // success is cleared.
            TestingEndpoint = true;
            ConnectedToEndpoint = false;
            try
            {
                // TestEndpoint runs on the thread pool. ConfigureAwait(true) resumes on the
                // captured context, so the setters below raise notifications there.
                var success = await System.Threading.Tasks.Task.Run(TestEndpoint).ConfigureAwait(true);

                // Once the window has closed, the result is discarded and no warning is shown; the
                // finally block still clears TestingEndpoint.
                if (windowClosed) return;

                if (success)
                {
                    ConnectedToEndpoint = true;
                    return;
                }

                // A failed test reaches the user only through the showWarning callback given to
                // the constructor.
                showWarning.Invoke(Properties.Resources.CouldNotConnectLRS);
            }
            finally
            {
                TestingEndpoint = false;
            }
        }

        private void ShowLrsInfo()
        {
            // Opens in-product help for the PublishSetAdvancedLms content id, passing null as the
            // second argument.
            Zaldaren.Instances.InProductContent.OpenHelpLink(InProductContentId.PublishSetAdvancedLms, null);
        }
    }
}
