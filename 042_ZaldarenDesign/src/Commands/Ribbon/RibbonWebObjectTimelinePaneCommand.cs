/*
 * Timeline pane command for web objects that keeps the inherited pane behavior and only supplies
 * its own image and label text.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectTimelinePaneCommand : RibbonTimelinePaneCommand
{
    internal RibbonWebObjectTimelinePaneCommand() => Image = StockResources.GetSharedImage(StockImages.EditObjectTimeline);

    public override string Text => Resources.TimelineNewLinePane;
}
