/*
 * Holds the text, reasons and callbacks for one feedback dialog as init-only settings, read by
 * FeedbackViewModel. The link, submit, cancel and additional-details texts default to resource
 * strings; every other string, Options and LearnMoreAction stay null unless set. Options must be
 * set, because the view model enumerates it in its constructor.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Wpf.Feedback
{
    public sealed class FeedbackConfig
    {
        public string Title { get; init; }

        public IReadOnlyList<FeedbackOption> Options { get; init; }

        public string Watermark { get; init; }
        public string WatermarkRequired { get; init; }

        public string PrivacyText { get; init; }

        public string AdditionalDetailsHelpTextOptional { get; init; } =
            Properties.Resources.FeedbackAdditionalDetailsOptional;

        public string AdditionalDetailsHelpTextRequired { get; init; } =
            Properties.Resources.FeedbackAdditionalDetailsRequired;

        public string SubmitHelpTextSelectReason { get; init; }
        public string SubmitHelpTextEnterDetails { get; init; }

        public string ConsentText { get; init; }

        /// <summary>
        /// A null action makes FeedbackViewModel.HasLearnMore false, and the Learn more command
        /// then only raises LearnMoreClicked.
        /// </summary>
        public Action LearnMoreAction { get; init; }

        public string PrivacyLinkText { get; init; } = Properties.Resources.FeedbackLearnMore;
        public string SubmitText { get; init; } = Properties.Resources.Submit;
        public string CancelButtonName { get; init; } = Properties.Resources.Cancel;
    }
}
