using Zaldaren;
using Zaldaren.Design.Commands;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Resources;

namespace ElbeLia.Commands.Localization;

/// <summary>
/// Command of the localization help menu that opens the feedback page for languages.
/// </summary>
public class RibbonLocalizationShareFeedbackCommand : BaseCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.ShareFeedbackReportIssue;
    public override string ToolTipTitle => string.Empty;

    public RibbonLocalizationShareFeedbackCommand()
    {
        this.Events = ProjectEvent.None;
        this.Image = StockResources.GetSharedImage(StockImages.Unknown);
    }

    protected override void OnExecute(params object[] values)
    {
        InProductContent.OpenHelpLink(InProductContentId.Languages_ShareFeedback);
    }

    protected override void OnUpdate()
    {
        this.Visible = true;
    }
}
