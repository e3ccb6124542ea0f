/*
 * Tracks which trigger row or group header is under the mouse and uses it to decide enabled-icon
 * and gripper visibility, tooltip text, and how clicking the enabled icon toggles triggers.
 * Hovering computes the set of triggers a click would affect: the whole selection when it contains
 * the hovered triggers, otherwise just those triggers. The drawing queries and GetTooltip read
 * this cached state, so SetCurrentItemUnderMouse must run before them for fresh results.
 */
using System;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal;
using ElbeLia.Triggers.Internal.View;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TriggerItemAdornerViewModel
    {
        private readonly ITriggersMultiSelect triggersMultiSelect;
        private readonly ISelection selection;
        private readonly Zaldaren.Design.Triggers.ITriggerOperations triggerOperations;
        private readonly ITriggersUndoManager triggersUndoManager;

        public TriggerItemAdornerViewModel(ITriggersMultiSelect triggersMultiSelect, ISelection selection, Zaldaren.Design.Triggers.ITriggerOperations triggerOperations, ITriggersUndoManager triggersUndoManager)
        {
            this.triggersMultiSelect = triggersMultiSelect;
            this.selection = selection;
            this.triggerOperations = triggerOperations;
            this.triggersUndoManager = triggersUndoManager;
        }

        /// <summary>
        /// Set from outside; when non-null the mouse is over an enabled icon, and its IsSelected
        /// and EffectedTriggers drive the icon-state queries below.
        /// </summary>
        internal EnabledIconData CurrentHoveredEnabledIconData { get; set; }

        public void SetCurrentItemUnderMouse(TriggerItemData triggerItemData)
        {
            currentItemUnderMouse = triggerItemData;
            if (triggerItemData == null)
                CurrentHoveredEnabledIconData = null;

            // A null item gives an empty array, so effectedTriggers becomes empty rather than null
            // once this method has run.
            UpdateEffectedTriggers(currentItemUnderMouse?.TriggerItems.Select(triggerItem => triggerItem.Trigger).ToArray() ?? Array.Empty<ITrigger>());

            void UpdateEffectedTriggers(ITrigger[] triggers)
            {
                effectedTriggers = GetTargetedTriggers(triggers);
            }
        }

        public string GetTooltip(TriggerItemData triggerItemData)
        {
            if (triggerItemData == null || CurrentHoveredEnabledIconData == null)
                return null;

            if (!triggerItemData.IsHeaderItem)
            {
                // A lone selection, or a trigger outside the selection, gets per-trigger wording
                // based only on that trigger's own Enabled value.
                if (selection.CurrentTriggers.Length == 1 || !selection.Contains(new[] { triggerItemData.TriggerItem.Trigger }))
                {
                    if (!triggerItemData.TriggerItem.Enabled)
                        return Zaldaren.Design.Properties.Resources.EnableTrigger;
                    return Zaldaren.Design.Properties.Resources.DisableTrigger;
                }
            }

            // Group wording: "enable" only when every targeted trigger is disabled, otherwise
            // "disable".
            var triggerItemGroupEnabled = GetNextSelectionState(GetTargetedTriggers(effectedTriggers));
            if (!triggerItemGroupEnabled)
                return ElbeLia.Triggers.Properties.Resources.Disable_Triggers;

            return ElbeLia.Triggers.Properties.Resources.Enable_Triggers;
        }

        /// <summary>
        /// The new state is computed from the targeted triggers, but is written to every trigger in
        /// selection.CurrentTriggers inside one undo group and one update batch.
        /// </summary>
        public void ToggleSelection(params ITrigger[] triggers)
        {
            var selectionTriggers = GetTargetedTriggers(triggers);
            // Except is empty when the targeted set adds nothing to the passed triggers, so they
            // are selected; e.g. passing A while the selection is A, B leaves the selection
            // untouched.
            if (!selectionTriggers.Except(triggers).Any())
            {
                triggersMultiSelect.Select(selectionTriggers);
            }

            // Example: targets A (disabled) and B (enabled) give false, so every selected trigger
            // gets disabled.
            var triggerItemEnabled = GetNextSelectionState(selectionTriggers);
            using (triggersUndoManager.BeginUndoGrouping(GetUndoActionText()))
            using (triggerOperations.BeginUpdate(() => true))
            {
                foreach (var selectedTrigger in selection.CurrentTriggers)
                {
                    selectedTrigger.Enabled = triggerItemEnabled;
                }
            }

            // The plural undo text depends on how many triggers were passed in, not on how many
            // triggers change.
            string GetUndoActionText()
            {
                if (triggers.Length > 1)
                {
                    if (!triggerItemEnabled)
                        return ElbeLia.Triggers.Properties.Resources.Disable_Triggers;
                    return ElbeLia.Triggers.Properties.Resources.Enable_Triggers;
                }

                if (!triggerItemEnabled)
                    return Zaldaren.Design.Properties.Resources.DisableTrigger;
                return Zaldaren.Design.Properties.Resources.EnableTrigger;
            }
        }

        /// <summary>
        /// The icon is forced visible when this group's header is hovered; otherwise it shows only
        /// for a selected row whose hovered enabled icon reports IsSelected.
        /// </summary>
        public (bool iconVisible, bool selectionIconVisible) GetHeaderIconStates(bool paintAsSelected, TriggerGroupView triggerGroupView)
        {
            var triggerIsOver = currentItemUnderMouse?.TriggerObjectGroupChildView == triggerGroupView;
            var selectionIconVisible = paintAsSelected && IsEnabledIconHovered && (CurrentHoveredEnabledIconData?.IsSelected ?? false);

            return (currentItemUnderMouse?.IsHeaderItem ?? false) && triggerIsOver 
                ? (true, !IsEnabledIconHovered) 
                : (selectionIconVisible, true);
        }

        public (bool iconVisible, bool selectionIconVisible) GetEnabledIconStates(bool paintAsSelected, bool drawMouseOverState, ITrigger trigger)
        {
            // Disabled triggers always show their icon so the disabled state stays visible; the
            // checks below apply only to enabled triggers.
            if (!trigger.Enabled)
                return (true, false);

            var isHovered = CurrentHoveredEnabledIconData?.EffectedTriggers.Contains(trigger) ?? false;
            var isSelected = effectedTriggers?.Contains(trigger) ?? false;

            // Order matters: a hovered header wins over row mouse-over, which wins over selection
            // hover.
            if (IsHeaderHovered && isHovered) 
                return (true, true);

            if (drawMouseOverState) 
                return (true, !IsEnabledIconHovered);

            if (paintAsSelected && isSelected && IsEnabledIconHovered)
                return (true, true);

            return (false, false);
        }

        /// <summary>
        /// Hidden for a group that is neither selected nor hovered unless it is being dragged.
        /// </summary>
        public bool IsGripperVisible(bool paintAsSelected, bool paintAsDragging, bool isMouseOver, ITriggerGroup triggerGroup)
        {
            if (!paintAsSelected && !isMouseOver)
                return paintAsDragging;

            var groupTriggers = triggerGroup.Items.Select(triggerItem => triggerItem.Trigger).ToArray();
            // A selection reaching outside this group hides the gripper unless the mouse is over
            // it.
            if (selection.CurrentTriggers.Any(selectedTrigger => !groupTriggers.Contains(selectedTrigger)) && !isMouseOver)
                return false;

            // Hidden when the selection has exactly as many triggers as the group, e.g. a
            // three-trigger group with three selected.
            return groupTriggers.Length != selection.CurrentTriggers.Length;
        }

        private bool IsHeaderHovered => currentItemUnderMouse?.IsHeaderItem ?? false;
        private bool IsEnabledIconHovered => CurrentHoveredEnabledIconData != null;
        private ElbeLia.Triggers.Internal.View.TriggerItemData currentItemUnderMouse;
        /// <summary>
        /// Null until SetCurrentItemUnderMouse first runs; readers guard with the null-conditional.
        /// </summary>
        private ITrigger[] effectedTriggers;

        /// <summary>
        /// Returns true for an empty array, since All is vacuously true.
        /// </summary>
        private static bool GetNextSelectionState(ITrigger[] triggers)
        {
            return triggers.All(trigger => !trigger.Enabled);
        }

        /// <summary>
        /// Contains on the selection decides whether an action spreads to the full current
        /// selection.
        /// </summary>
        private ITrigger[] GetTargetedTriggers(ITrigger[] triggers)
        {
            return selection.Contains(triggers) ? selection.CurrentTriggers : triggers;
        }
    }
}
