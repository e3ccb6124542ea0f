/*
 * Exposes FeedbackConfig texts and options to the dialog, tracks the chosen option, the details
 * text and consent, and decides when submitting is allowed. It watches each option's IsSelected,
 * so checking a radio button sets SelectedOption, which then raises change notifications for every
 * property derived from it. Submit and Close both raise CloseRequested with a FeedbackResult,
 * which the dialog turns into its single delivered result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Zaldaren.Wpf.Feedback
{
    public sealed class FeedbackViewModel : NotifyPropertyChangedSource
    {
        public event EventHandler<FeedbackResult> CloseRequested;

        /// <summary>
        /// Set only when an option becomes selected; unchecking an option does not clear it.
        /// </summary>
        private FeedbackOption selectedOption;
        private string additionalDetails;
        private bool hasContactConsent;
        private readonly FeedbackConfig config;

        public IReadOnlyList<FeedbackOption> Options { get; }

        public string Title => this.config.Title;

        public string PrivacyText => this.config.PrivacyText;

        public string PrivacyLinkText => this.config.PrivacyLinkText;

        public bool HasLearnMore => this.config.LearnMoreAction != null;

        public string ConsentText => this.config.ConsentText;

        public string SubmitText => this.config.SubmitText;

        public string CancelButtonName => this.config.CancelButtonName;

        public FeedbackOption SelectedOption
        {
            get => this.selectedOption;
            set
            {
                // SetField reports whether the value changed, so dependent properties are notified
                // only on a real change.
                if (this.SetField(ref this.selectedOption, value))
                {
                    this.NotifyPropertiesChanged(
                        nameof(this.CanSubmit),
                        nameof(this.AdditionalDetailsWatermark),
                        nameof(this.AdditionalDetailsHelpText),
                        nameof(this.SubmitHelpText));
                }
            }
        }

        public string AdditionalDetails
        {
            get => this.additionalDetails;
            set
            {
                if (this.SetField(ref this.additionalDetails, value))
                {
                    this.NotifyPropertiesChanged(
                        nameof(this.CanSubmit),
                        nameof(this.SubmitHelpText));
                }
            }
        }

        /// <summary>
        /// Selecting the option marked IsOther switches to the required-details texts; with no
        /// option or any other option, the optional texts apply.
        /// </summary>
        public string AdditionalDetailsWatermark =>
            this.SelectedOption?.IsOther == true
                ? this.config.WatermarkRequired
                : this.config.Watermark;

        public string AdditionalDetailsHelpText =>
            this.SelectedOption?.IsOther == true
                ? this.config.AdditionalDetailsHelpTextRequired
                : this.config.AdditionalDetailsHelpTextOptional;

        /// <summary>
        /// Null once submitting is possible; with an option chosen it asks for details, since only
        /// a blank Other entry blocks Submit; with none chosen it asks for a reason.
        /// </summary>
        public string SubmitHelpText =>
            this.CanSubmit
                ? null
                : this.SelectedOption != null
                    ? this.config.SubmitHelpTextEnterDetails
                    : this.config.SubmitHelpTextSelectReason;

        public bool HasContactConsent
        {
            get => this.hasContactConsent;
            set => this.SetField(ref this.hasContactConsent, value);
        }

        /// <summary>
        /// Example: no option gives false, a normal option gives true, and the Other option with
        /// details of only spaces gives false until non-blank text is entered.
        /// </summary>
        public bool CanSubmit
        {
            get
            {
                if (this.SelectedOption == null)
                {
                    return false;
                }

                if (!this.SelectedOption.IsOther)
                {
                    return true;
                }

                return !string.IsNullOrWhiteSpace(this.AdditionalDetails);
            }
        }

        public ICommand SubmitCommand { get; }

        public ICommand CloseCommand { get; }

        public ICommand LearnMoreCommand { get; }

        public FeedbackViewModel(FeedbackConfig config)
        {
            this.config = config;
            this.Options = config.Options;
            this.SubmitCommand = new Command(this.Submit);
            this.CloseCommand = new Command(this.Close);
            // LearnMoreClicked is raised before the action runs so the dialog can ignore the
            // deactivation the action may cause.
            this.LearnMoreCommand = new Command(_ =>
            {
                this.LearnMoreClicked?.Invoke(this, EventArgs.Empty);
                this.config.LearnMoreAction?.Invoke();
            });
            this.WireOptions();
        }

        public event EventHandler LearnMoreClicked;

        /// <summary>
        /// Handlers are attached once, in the constructor, to the options held at that time.
        /// </summary>
        private void WireOptions()
        {
            foreach (FeedbackOption option in this.Options)
            {
                option.PropertyChanged += (sender, args) =>
                {
                    if (sender is FeedbackOption source &&
                        args.PropertyName == nameof(FeedbackOption.IsSelected) &&
                        source.IsSelected)
                    {
                        this.SelectedOption = source;
                    }
                };
            }
        }

        /// <summary>
        /// Checks CanSubmit again, so running the command while it is false closes nothing and
        /// reports nothing.
        /// </summary>
        private void Submit()
        {
            if (!this.CanSubmit)
            {
                return;
            }

            this.CloseRequested?.Invoke(
                this,
                FeedbackResult.Submitted(
                    this.SelectedOption.Reason,
                    this.AdditionalDetails,
                    this.HasContactConsent));
        }

        private void Close()
        {
            this.CloseRequested?.Invoke(this, FeedbackResult.Cancelled);
        }
    }
}
