/*
 * Fills a combo control with the sub-slides a show or hide sub-slide trigger can point at. The
 * order is: an Unassigned entry, a current-layer entry when the trigger sits on a sub-slide,
 * custom items, then a recursive walk of the parent slide's branch list. The walk leaves out the
 * current sub-slide for show and hide actions, because Edit already added an entry for it.
 * UpdateActionSubType sets the ActionSubType property to Specific.
 */
using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Enums;
using Zaldaren.Timeline.Interfaces.Model; using Zaldaren.Windows.Forms; using Zaldaren.Windows.Forms.Metro; using Zaldaren.Configuration;
using ICollectionItem = Zaldaren.Collections.ICollectionItem;

namespace Zaldaren.Design.Triggers.UI
{
    /// <summary>
    /// TriggerHyperlink intended for DisplayedOnUserInterface guid properties holding a subslide guid value.
    /// </summary>
    public sealed class TriggerSubSlideGuidHyperlink : TriggerGuidHyperlink
    {
        public TriggerSubSlideGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
            : base(trigger, propertyname, rect, text) {
        }

        public override void Edit(ITriggerControl control) {
            control.Clear();
            // The Unassigned item carries Guid.Empty.
            control.Add(new TriggerComboItem(this, System.Guid.Empty, Properties.Resources.Unassigned, false));

            //add a 'this layer'
            if (Trigger.Data.Action == Action.hideSubSlide && Trigger.ITrigger.Shapes.Slide is ISubSlide) {
                // For hide, the current sub-slide is offered as an action-change item with
                // ActionSubType.Me rather than as a sub-slide reference.
                control.Add(new TriggerComboActionChangeItem(this, Properties.Resources.ThisLayer, ActionSubType.Me));
            }
            if (Trigger.Data.Action == Action.showSubSlide && Trigger.ITrigger.Shapes.Slide is ISubSlide) {
                // For show, the current sub-slide itself is listed near the top, and
                // LoadBranchList skips it later so it is not listed twice.
                control.Add(new TriggerComboItem(this, Trigger.ITrigger.Shapes.Slide, Trigger.ITrigger.Shapes.Slide.DisplayName));
            }

            //see AddCustomListItems();
            AddCustomListItems(control);

            //get all the subslides
            ISlide slide = null;
                // Resolves the top-level slide: a slide is used as it is, and a sub-slide is
                // mapped to its parent Slide. For any other kind, slide stays null.
                if (Trigger.Shapes.Slide is ISlide)
                slide = (ISlide)Trigger.Shapes.Slide;
            else if (Trigger.Shapes.Slide is ISubSlide) 
                slide = ((ISubSlide) Trigger.Shapes.Slide).Slide;
            // Falls back to the trigger's own slide when the parent is not a branch list. A null
            // result is handled in LoadBranchList.
            var blist = slide as IBranchList ?? Trigger.Shapes.Slide as IBranchList;
            LoadBranchList(blist, control, false);

            control.Show(this);
        }

        protected override void LoadBranchList(IBranchList branchList, ITriggerControl control, bool justparents) {
            // A missing list or branch list adds nothing.
            if (branchList?.List == null) {
                return;
            }

            //get all the subslides
            foreach (var obj in (System.Collections.IList)branchList.List) {
                // Entries that are not IBranchItem are skipped, and so is any recursion into them.
                var branchitem = obj as IBranchItem;
                if (branchitem != null) {

                    var subslide = branchitem as ISubSlide;
                    if (subslide != null)
                    {
                        if (Trigger.Data.Action != Action.hideSubSlide || !(Trigger.Shapes.Slide is ISubSlide) || branchitem != Trigger.Shapes.Slide)
                        {

                            if (Trigger.Data.Action != Action.showSubSlide || !(Trigger.Shapes.Slide is ISubSlide) || branchitem != Trigger.Shapes.Slide)
                            {
                                control.Add(new TriggerComboItem(this, branchitem, branchitem.DisplayName));
                            }
                        }
                    }

                    // Recurses into each branch item as its own list. Edit passes false, so nested
                    // sub-slides are reached at every depth.
                    if (!justparents)
                        LoadBranchList(branchitem, control, justparents);
                }
            }
        }

        protected override void UpdateActionSubType(TriggerComboItem item) {
            // Points this hyperlink's PropertyName at ActionSubType, so this and later
            // GetPropertyToEdit calls resolve that property.
            PropertyName = "ActionSubType";
            var prop = GetPropertyToEdit();
            if (prop != null) {
                prop.SetValue(DataObject, ActionSubType.Specific, null);
            }
        }
    }
}
