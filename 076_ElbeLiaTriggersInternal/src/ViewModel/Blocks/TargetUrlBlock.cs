/*
 * Edits a URL target as free text and reads and writes it directly through the trigger unit. It
 * also exposes a link-verification action and a browser-options action for the line.
 */
#region

using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Resources;
using Properties_Resources=Zaldaren.Design.Properties.Resources;

#endregion

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetUrlBlock : EditableBlock, IValueBlock<string>
    {
        #region Fields
        private readonly ITriggerUnit<string> triggerUnit;
        #endregion

        #region Properties
        public override string DisplayText
        {
            get
            {
                if(!IsAssigned)
                {
                    return Properties_Resources.Unassigned;
                }

                return Value;
            }
        }
        public override EditorType EditorType => EditorType.Url;

        /// <summary>
        /// There is no local copy: the getter reads the trigger and the setter writes straight back
        /// to it.
        /// </summary>
        public string Value
        {
            get => triggerUnit.GetCurrent(Trigger);
            // Assigning builds the change action and invokes it immediately, so every set is
            // applied to the trigger at once.
            set => CreateUnitChangeAction(triggerUnit, value).Invoke();
        }

        /// <summary>
        /// A null or empty URL counts as unassigned.
        /// </summary>
        public override bool IsAssigned => !string.IsNullOrEmpty(this.Value);
        public override IEnumerable<ILineAction> Actions { get; }
        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;
        #endregion

        #region Constructors
        public TargetUrlBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            // The verify action reads the URL through a lambda when it runs, so it checks the
            // current value rather than the one present at construction.
            this.Actions = new ILineAction[]
            {
                LineActionFactory.CreateVerifyLinkAction(() => triggerUnit.GetCurrent(trigger)),
                LineActionFactory.CreateBrowserOptions(trigger)
            };
        }
        #endregion
    }
}
