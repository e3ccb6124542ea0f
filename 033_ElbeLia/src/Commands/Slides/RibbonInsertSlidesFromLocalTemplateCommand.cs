/*
 * Ribbon command that inserts slides from locally saved templates. It reuses the new-slide command
 * with the SlideTemplates group, and it is shown and enabled only where the slides tab is
 * supported.
 */
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Slides;

/// <summary>
/// No keyboard shortcut is bound to this command.
/// </summary>
[KeyShortcut(Keys.None)]
internal class RibbonInsertSlidesFromLocalTemplateCommand : RibbonNewSlideSBCommand
{
    [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.MyNewLineTemplates))]
    public override string Text => ElbeLia.Properties.Resources.MyNewLineTemplates;
    [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.InsertSlidesFromLocalTemplateToolTip))]
    public override string ToolTipTitle => ElbeLia.Properties.Resources.InsertSlidesFromLocalTemplateToolTip;
    
    /// <summary>
    /// Choosing this group is what makes the inherited insert flow offer templates.
    /// </summary>
    protected override InsertSlideGroups Group => InsertSlideGroups.SlideTemplates;

    /// <summary>
    /// The constructor is protected so the menu variant can derive from this class and replace its
    /// label and image.
    /// </summary>
    protected RibbonInsertSlidesFromLocalTemplateCommand()
    {
        QuickAccessKey = "MT";
        Image = SR.GetSharedImage(SharedImages.OpenFileColor32x32);
    }

    /// <summary>
    /// Visibility and enabled state both come from the slides-tab support flag, and nothing else in
    /// the shown code affects them.
    /// </summary>
    protected override void OnUpdate()
    {
        Enabled = Visible = RibbonTabSlidesCommand.AppSupportsRibbonSlidesTab;
    }
}
