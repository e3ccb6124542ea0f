/*
 * Ties a storyboard item to one of its triggers and the kind of link drawn for it. Disposal only
 * drops the two references and does not dispose the item or trigger.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Zaldaren;

namespace ElbeLia.Storyboard
{
    public sealed class StoryBoardTriggerItem : DisposableBase
    {
        public StoryBoardTriggerItem(IStoryBoardItem item, ITriggerBase trigger, StoryBoardLinkType linktype)
        {
            Item = item;
            Trigger = trigger;
            LinkType = linktype;
        }

        public IStoryBoardItem Item { get; set; }

        public ITriggerBase Trigger { get; set; }

        public StoryBoardLinkType LinkType { get; set; }

        protected override void DisposeManagedResources()
        {
            Item = null; Trigger = null;
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }

}
