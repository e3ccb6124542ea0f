using Zaldaren;
using Zaldaren.Configuration;

namespace ElbeLia.Internal
{
    /// <summary>
    /// The report-a-bug buttons (title bar and the ribbon's resources): shown on a developer build
    /// only; a click opens the product's feedback form.
    /// </summary>
    internal sealed class ReportABugHelper : IReportABugHelper
    {
        private readonly IBuildConfiguration buildConfiguration;
        private readonly IInProductContent inProductContent;

        public ReportABugHelper(IBuildConfiguration buildConfiguration, IInProductContent inProductContent)
        {
            this.buildConfiguration = buildConfiguration;
            this.inProductContent = inProductContent;
        }

        public bool TitleBarButtonsVisible => buildConfiguration.IsDeveloper;

        public bool RibbonButtonVisible => buildConfiguration.IsDeveloper;

        public string Text => Zaldaren.Resources.Properties.Resources.ReportABug;

        public string ButtonText => Zaldaren.Resources.Properties.Resources.ReportABug;

        public void Execute() => inProductContent.OpenHelpLink(InProductContentId.FeedbackForm);
    }
}
