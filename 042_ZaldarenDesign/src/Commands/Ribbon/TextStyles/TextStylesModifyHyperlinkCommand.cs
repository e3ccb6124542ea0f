/*
 * Opens the hyperlink text-style dialog for the current project's hyperlink style. When the dialog
 * reports a change, it commits the slide view, redraws the stage, notifies the text-styles ribbon
 * and records an analytics event tagged with the current master slide's GUID. The state-update
 * hooks are empty, so this command's ribbon state is not changed by them.
 */
using System.Collections.Generic;
using Zaldaren.Collections.Generic;
using Zaldaren.Core;
using Zaldaren.Design.Properties;
using Zaldaren.Design.TextStyles.UI;
using Zaldaren.Design.Timeline;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Globalization;
using static Zaldaren.Instances;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class TextStylesModifyHyperlinkCommand : BaseCommand, ITextStylesMenuCommand
{

    public override string Text => Resources.ModifyDotDotDot;

    public override string ToolTipTitle => Resources.ModifyHyperlinkTextStyleToolTip;

    protected override void OnExecute(params object[] values)
    {
        // When the dialog returns false, nothing is committed, refreshed or tracked.
        if (!TextStyleHyperlinkDialog.ShowTextStyleHyperlinkDialog(ProjectProvider.CurrentTextStyles.HyperlinkStyle, MainForm)) return;

        SlideView.Commit(true, true);
        Stage.Invalidate();

        RibbonTextStylesCommand.NotifyStyleChanged();

        Zaldaren.Instances.Analytics.Track("text-style-hyperlink-modified", new Dictionary<string, object> { { "text-styles-master-guid", ProjectProvider.CurrentSlide.MasterSlide.Guid.ToString() } });
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// Intentionally empty: the hyperlink entry does not depend on the selected style or on
    /// selection consistency.
    /// </summary>
    public void Update(ITextStyle textStyle, bool consistentSelection)
    {
    }
}
