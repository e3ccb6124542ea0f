using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;

namespace Zaldaren.Design.UI.Ribbon.Popups.Context;

/// <summary>
/// The context menu of the slide master strip: the Slide Master tab's master and layout commands.
/// Layout is the master or layout that was right-clicked while the menu is shown (null
/// otherwise); each item runs its command with it.
/// </summary>
[ToolboxItem(false)]
public sealed class SlideMasterContextPopup : RibbonMenuContextPopup
{
    public SlideMasterContextPopup()
    {
        AddLayoutItem("RibbonInsertSlideMaster", "Insert");
        AddLayoutItem("RibbonInsertFeedbackSlideMaster", "Insert");
        AddLayoutItem("RibbonDuplicateMaster", "Edit");
        AddLayoutItem("RibbonDuplicateLayout", "Edit");
        AddLayoutItem("RibbonDeleteLayout", "Edit");
        AddLayoutItem("RibbonRenameLayout", "Edit");
        AddLayoutItem("RibbonPreserveMaster", "Edit");
        AddLayoutItem("RibbonShowSlidesUsingLayout", "Edit");
        AddLayoutItem("RibbonCloseSlideMaster", "Close");
    }

    public IBaseLayout Layout { get; set; }

    private void AddLayoutItem(string commandName, string groupName) =>
        Menu.Items.Add(new LayoutMenuItem(this, Command.GetCommand(commandName), groupName));

    /// <summary>An item whose command is run with the master or layout the menu was opened on.</summary>
    private sealed class LayoutMenuItem : RibbonMenuItem
    {
        private readonly SlideMasterContextPopup popup;

        public LayoutMenuItem(SlideMasterContextPopup popup, ICommand command, string groupName)
            : base(command, groupName)
        {
            this.popup = popup;
        }

        protected override void ExecuteCommand() => Command?.Execute(popup.Layout);
    }
}
