/*
 * Exposes one storyboard item, scene or slide, to accessibility clients. It maps the item's name,
 * role, screen bounds and selected, visible and collapsed flags onto standard accessible
 * properties. Expanded scenes list their slide items as children. Default actions and selection
 * requests write back to the item's Collapsed or Selected flags.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElbeLia.Storyboard
{
    internal sealed class StoryBoardItemAccessibility : AccessibleObject
    {
        private readonly IStoryBoardItem item;
        private readonly StoryBoard storyBoard;

        public override string Name => item.DisplayName;

        /// <summary>
        /// Scenes report as groups and slides as list items, which matches the child lookup that
        /// only scenes support.
        /// </summary>
        public override AccessibleRole Role => item.IsScene ? AccessibleRole.Grouping : AccessibleRole.ListItem;

        public override Rectangle Bounds
        {
            get
            {
                //The bounds are the hit test area and not the total width 
                //if you used TotalWidth the hit test would fail for items grouped
                //within a scene.
                Rectangle itemHitArea = item.TotalHitRectangle;
                return storyBoard.RectangleToScreen(itemHitArea);
            }
        }

        public override AccessibleStates State
        {
            get
            {
                const AccessibleStates states
                    = AccessibleStates.Focusable | AccessibleStates.Selectable;

                // Every item starts as focusable and selectable; being selected also reports it as
                // focused.
                AccessibleStates result = states;
                if (item.Selected)
                {
                    result |= AccessibleStates.Focused | AccessibleStates.Selected;
                }

                if (!item.Visible)
                {
                    result |= AccessibleStates.Invisible;
                }

                if (item.IsScene)
                {
                    if (item.Collapsed)
                    {
                        result |= AccessibleStates.Collapsed;
                    }
                    else
                    {
                        result |= AccessibleStates.Expanded;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The text follows DoDefaultAction: a collapsed scene offers "Expand", an expanded one
        /// "Collapse", and a slide "Activate".
        /// </summary>
        public override string DefaultAction => item.IsScene ? (item.Collapsed ? "Expand" : "Collapse") : "Activate";

        public override AccessibleObject Parent => storyBoard.AccessibilityObject;

        public StoryBoardItemAccessibility(IStoryBoardItem item, StoryBoard storyBoard)
        {
            this.item = item;
            this.storyBoard = storyBoard;
        }

        public override void DoDefaultAction()
        {
            if (item.IsScene)
            {
                item.Collapsed = !item.Collapsed;
            }
            else
            {
                item.Selected = true;
            }
        }

        /// <summary>
        /// A collapsed scene reports no children even when it holds slides, and a slide never has
        /// any.
        /// </summary>
        public override int GetChildCount()
        {
            if (!item.IsScene || item.Collapsed)
            {
                return 0;
            }

            //get the group and return all the items here
            var items = storyBoard.SlideItemsInGroup(item.Guid);
            return items.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            if (!item.IsScene || item.Collapsed)
            {
                return null;
            }

            // The group is looked up again on each call, and each call returns a new wrapper; an
            // index outside the list gives null.
            var items = storyBoard.SlideItemsInGroup(item.Guid);
            if (index < 0 || index >= items.Count)
            {
                return null;
            }

            return new StoryBoardItemAccessibility(items[index], storyBoard);
        }

        /// <summary>
        /// TakeFocus and TakeSelection both just select the item. Other flags, such as removing
        /// selection, are ignored.
        /// </summary>
        public override void Select(AccessibleSelection flags)
        {
            if ((flags & AccessibleSelection.TakeFocus) != 0
                || (flags & AccessibleSelection.TakeSelection) != 0)
            {
                item.Selected = true;
            }
        }
    }
}
