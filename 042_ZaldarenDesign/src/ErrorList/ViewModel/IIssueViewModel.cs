using Zaldaren.Design.ErrorList.Actions;
using Zaldaren.Design.ErrorList.Analytics;
using Zaldaren.Translation;
using System.Collections.Generic;

namespace Zaldaren.Design.ErrorList.ViewModel
{
    public interface IIssueViewModel
    {
        Issues.IssueCode Code { get; }
        ILanguage Language { get; }
        IShape Shape { get; }
        /// <summary>
        /// The root slide of the issue's slide, by which the list groups.
        /// </summary>
        ISlide Group { get; }
        string SlideName { get; }
        string ShapeName { get; }
        /// <summary>
        /// Settable, so the chosen action is in place before Resolve runs without arguments.
        /// </summary>
        ILayoutAction LayoutAction { get; set; }
        bool IsResolved { get; }
        bool IsResolvable { get; }
        bool Suppress { get; set; }
        void Resolve();
        void Unresolve();
        void Show(IErrorListViewModel viewModel);
        void Refresh();
        /// <summary>
        /// Opens the feedback callout about this issue beside the button that asked for it.
        /// </summary>
        void ShareFeedback(System.Windows.UIElement button);
        /// <summary>
        /// Returns name and value pairs that describe this issue for analytics.
        /// </summary>
        IDictionary<string, object> CreateAnalyticsProperties();
    }
}
