/*
 * Holds shared service objects in static properties so any code can reach them without passing
 * them along. Each starts as null until assigned elsewhere, so readers must handle null.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Document;
using Zaldaren.Design.ErrorList.Analytics;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Design.PreviewModel;
using Zaldaren.Design.Shapes.Controls.VideoRendering;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Design.Video.Analytics;
using Zaldaren.Design.Video.Publish;

namespace Zaldaren.Design
{
    public static class Instances
    {
        public static IResponsivePreview? ResponsivePreview { get; set; }
        public static VariableValidator? VariableValidator { get; set; }
        /// <summary>
        /// Any caller can read the command list, but only code in this assembly can replace it.
        /// </summary>
        public static ICommandList? CommandList { get; internal set; }
        public static IClassFactory? ClassFactory { get; set; } = default;

        /// <summary>
        /// The services below are visible only inside this assembly.
        /// </summary>
        internal static IVideoPublisher? VideoPublisher { get; set; }
        internal static IVideoControlsPainterFactory? VideoControlsPainterFactory { get; set; } = default;
        internal static IVideoAnalyticsTracker? VideoAnalyticsTracker { get; set; }
        internal static ILayoutIssuesAnalyticsTracker? LayoutIssuesAnalyticsTracker { get; set; }
        internal static IErrorListViewModel? ErrorListViewModel { get; set; }
    }
}
