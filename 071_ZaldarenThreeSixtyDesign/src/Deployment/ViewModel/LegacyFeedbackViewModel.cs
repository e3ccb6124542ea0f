/*
 * Drives a feedback prompt shown when someone moves to an older version. PromptForFeedback resets
 * the state and fills the title and radio options for the mode. It then either shows the prompt
 * or, when a stored per-mode setting says to stay quiet, completes at once with true. All four
 * commands route to Close, which hides the prompt, may store the don't-ask-again choice, may open
 * a support page, sends one analytics event and raises Completed. Changes to SelectedOption
 * re-evaluate command availability and the feedback box's visibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Design.Properties;
using Serilog;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.Design.Deployment.ViewModel
{
    using Resources = global::Zaldaren.ThreeSixty.Design.Properties.Resources;
    class LegacyFeedbackViewModel : NotifyPropertyChangedSource, ILegacyFeedbackViewModel
    {
        private bool isWindow;
        private string title;
        private ILegacyRadioViewModel selectedOption;
        private string feedbackText;
        private double backgroundOpacity;
        /// <summary>
        /// Starts hidden; PromptForFeedback shows it and Close hides it again.
        /// </summary>
        private Visibility visibility = Visibility.Collapsed;
        private List<ILegacyRadioViewModel> radioButtonOptions;
        private bool canSuppressFuturePrompts;
        private bool dontAskAgain;
        private bool canContactAboutDowngrade;
        private LegacyFeedbackMode mode;
        private readonly ILegacyAnalytics analytics;
        private readonly ISettings settings;
        private readonly IUrlHandler urlHandler;

        public event EventHandler<EventArgs<bool>> Completed;

        /// <summary>
        /// Cancel is the only behavior that skips storing the setting and sending analytics, and
        /// the only one that completes with false.
        /// </summary>
        private enum CloseBehavior
        {
            Cancel,
            Skipped,
            Submitted,
            SupportCase
        }

        public LegacyFeedbackViewModel(ILegacyAnalytics analytics, ISettings settings, IUrlHandler urlHandler)
        {
            this.analytics = analytics;
            this.settings = settings;
            this.urlHandler = urlHandler;
            Cancel = new Command(() => Close(CloseBehavior.Cancel));
            Skip = new Command(() => Close(CloseBehavior.Skipped));
            // Submit needs a selected option that is not the support one, and OpenSupportCase
            // needs the support one. Once something is selected exactly one of them is enabled;
            // before that, neither is.
            Submit = new Command(() => Close(CloseBehavior.Submitted), () => SelectedOption is { IsSupportCase: false });
            OpenSupportCase = new Command(() => Close(CloseBehavior.SupportCase), () => SelectedOption is { IsSupportCase: true });
            PropertyChanged += OnSelectedOptionChanged;
        }

        public bool IsWindow
        {
            get => isWindow;
            set => SetField(ref isWindow, value);
        }

        public string Title
        {
            get => title;
            set => SetField(ref title, value);
        }

        public ILegacyRadioViewModel SelectedOption
        {
            get => selectedOption;
            set => SetField(ref selectedOption, value);
        }

        public string FeedbackText
        {
            get => feedbackText;
            set => SetField(ref feedbackText, value);
        }

        public double BackgroundOpacity
        {
            get => backgroundOpacity;
            set => SetField(ref backgroundOpacity, value);
        }

        public Visibility Visibility
        {
            get => visibility;
            set => SetField(ref visibility, value);
        }

        public ICommand Cancel { get; }
        public ICommand Skip { get; }
        public ICommand Submit { get; }
        public ICommand OpenSupportCase { get; }

        public List<ILegacyRadioViewModel> RadioButtonOptions
        {
            get => radioButtonOptions;
            set => SetField(ref radioButtonOptions, value);
        }

        public bool CanSuppressFuturePrompts
        {
            get => canSuppressFuturePrompts;
            set => SetField(ref canSuppressFuturePrompts, value);
        }

        public bool DontAskAgain
        {
            get => dontAskAgain;
            set => SetField(ref dontAskAgain, value);
        }

        public bool CanContactAboutDowngrade
        {
            get => canContactAboutDowngrade;
            set => SetField(ref canContactAboutDowngrade, value);
        }

        /// <summary>
        /// The key holds the mode's enum name, e.g. OlderVersion gives
        /// feedback-suppressed-OlderVersion, so each mode keeps its own choice.
        /// </summary>
        private string SettingName => $"feedback-suppressed-{mode}";

        /// <summary>
        /// A null selection yields null, which is "not false", so the text box stays collapsed
        /// until a non-support option is picked; picking the support option collapses it again.
        /// </summary>
        public Visibility FeedbackVisible => SelectedOption?.IsSupportCase is not false ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Call before each showing, since it clears the previous selection, text and opt-out. Any
        /// mode other than OlderVersion throws after these fields are already reset.
        /// </summary>
        public void PromptForFeedback(LegacyFeedbackMode mode, bool isWindow)
        {
            this.mode = mode;
            SelectedOption = null;
            FeedbackText = string.Empty;
            DontAskAgain = false;
            CanContactAboutDowngrade = true;
            IsWindow = isWindow;
            switch (mode)
            {
                case LegacyFeedbackMode.OlderVersion:
                    BackgroundOpacity = 0.0;
                    CanSuppressFuturePrompts = true;
                    Title = Resources.PrimaryDowngradeReason;
                    // Only the first option enables the support-case command. Each Value is the
                    // resource key name rather than the localized label, so analytics get the same
                    // value in every language.
                    RadioButtonOptions = new List<ILegacyRadioViewModel>
                    {
                        new LegacyRadioViewModel(Resources.BugWantSupport, GetName(nameof(Resources.BugWantSupport)), true),
                        new LegacyRadioViewModel(Resources.BugInThisUpdate, GetName(nameof(Resources.BugInThisUpdate))),
                        new LegacyRadioViewModel(Resources.ClientOrOrgRequiresOlder, GetName(nameof(Resources.ClientOrOrgRequiresOlder))),
                        new LegacyRadioViewModel(Resources.TeamOrCollaboratorsUsingOlder, GetName(nameof(Resources.TeamOrCollaboratorsUsingOlder))),
                    };
                    break;
                default: throw new ArgumentOutOfRangeException(nameof(mode));
            }

            // Whatever the settings store returns is turned into text and parsed, so only a value
            // that reads as true suppresses. With nothing stored, the default false shows the
            // prompt.
            if (CanSuppressFuturePrompts &&
                bool.TryParse(settings.Read(SettingName, false).ToString(), out bool suppressFeedback) &&
                suppressFeedback)
            {
                // Raised synchronously, before the caller has shown anything, with Visibility left
                // collapsed.
                NotifyCompleted(true);
            }
            else
            {
                Visibility = Visibility.Visible;
            }

            string GetName(string str) => str.Split('.').LastOrDefault();
        }

        private void NotifyCompleted(bool result)
        {
            Completed?.Invoke(this, new EventArgs<bool>(result));
        }

        /// <summary>
        /// Cancel stops right after hiding: nothing is stored or tracked, and Completed gets false.
        /// Skip, Submit and the support case all store the opt-out when allowed, track one event
        /// and complete with true.
        /// </summary>
        private void Close(CloseBehavior closeBehavior)
        {
            Visibility = Visibility.Collapsed;
            if (closeBehavior == CloseBehavior.Cancel)
            {
                NotifyCompleted(false);
                return;
            }

            if (CanSuppressFuturePrompts)
            {
                // Written on Skip as well as Submit, so ticking don't-ask-again and then skipping
                // still silences later prompts for this mode.
                settings.Write(SettingName, DontAskAgain);
            }

            if (closeBehavior == CloseBehavior.SupportCase)
            {
                urlHandler.Open(new Uri("https://support-case.example"), true);
            }

            // Skipping always reports no contact, whatever CanContactAboutDowngrade holds.
            var canContact = closeBehavior != CloseBehavior.Skipped && CanContactAboutDowngrade;
            // The skipped field is True for Skip, False for Submit, and otherwise the readable
            // name of the behavior; SupportCase is the only other value that can reach here.
            analytics.Track("legacy-feedback", new Dictionary<string, object>
            {
                ["product-feedback-option"] = SelectedOption?.Value,
                ["product-feedback-text"] = FeedbackText,
                ["product-feedback-context"] = mode.ToHumanReadableString(),
                ["product-feedback-skipped"] = closeBehavior switch
                {
                    CloseBehavior.Skipped => bool.TrueString,
                    CloseBehavior.Submitted => bool.FalseString,
                    // ReSharper disable once ConvertSwitchStatementToSwitchExpression
                    _ => closeBehavior.ToHumanReadableString()
                },
                ["product-feedback-opted-out"] = DontAskAgain.ToString(),
                ["product-feedback-can-contact"] = canContact.ToString()
            });

            NotifyCompleted(true);
        }

        /// <summary>
        /// FeedbackVisible is computed, so it needs an explicit notice. The casts hold because the
        /// constructor assigns Command instances to both properties.
        /// </summary>
        private void OnSelectedOptionChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(SelectedOption))
            {
                ((Command)Submit).NotifyCanExecuteChanged();
                ((Command)OpenSupportCase).NotifyCanExecuteChanged();
                NotifyPropertyChanged(nameof(FeedbackVisible));
            }
        }
    }

    /// <summary>
    /// Immutable option: Label is shown, Value is tracked, and IsSupportCase decides which command
    /// the option enables.
    /// </summary>
    class LegacyRadioViewModel : NotifyPropertyChangedSource, ILegacyRadioViewModel
    {
        public string Label { get; }
        public string Value { get; }
        public bool IsSupportCase { get; }
        public LegacyRadioViewModel(string label, string value, bool isSupportCase = false)
        {
            IsSupportCase = isSupportCase;
            Label = label;
            Value = value;
        }
    }
}
