using Zaldaren;
using Zaldaren.Design.Commands;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Resources;

namespace ElbeLia.Commands.Localization;

/// <summary>
/// Command of the localization help menu that opens the quick start guide for languages.
/// </summary>
public class RibbonLocalizationQuickStartGuideCommand : BaseCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.ViewQuickStartGuide;
    public override string ToolTipTitle => string.Empty;

    public RibbonLocalizationQuickStartGuideCommand()
    {
        this.Events = ProjectEvent.None;
        this.Image = StockResources.GetSharedImage(StockImages.Unknown);
    }

    protected override void OnExecute(params object[] values)
    {
        InProductContent.OpenHelpLink(InProductContentId.Languages_QuickStartGuide);
    }

    protected override void OnUpdate()
    {
        this.Visible = true;
    }
}
