/*
 * Lists the variables a trigger can target and shows the chosen variable's name. Option building
 * lives in the base class, and this class only supplies the filtered, sorted variable list.
 */
#region

using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Properties_Resources=Zaldaren.Design.Properties.Resources;

#endregion

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetVariableBlock : VariableBlockBase
    {
        #region Fields
        private readonly ITriggerUnit<IVariableWrapper> triggerUnit;
        #endregion

        #region Properties
        public override string DisplayText
        {
            get
            {
                if(IsAssigned)
                {
                    return triggerUnit.GetCurrent(Trigger).Name;
                }

                return Properties_Resources.Unassigned;
            }
        }
        /// <summary>
        /// Evaluated live, so clearing the unit to null flips the block to unassigned immediately.
        /// </summary>
        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;
        protected override Color AssignedColor => TriggersListStyles.VariableFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedVariableFontColor;
        #endregion

        #region Constructors
        public TargetVariableBlock(ITrigger trigger, ITriggerUnit<IVariableWrapper> triggerUnit)
            : base(trigger, triggerUnit)
        {
            this.triggerUnit = triggerUnit;
        }
        #endregion

        #region Methods
        /// <summary>
        /// For adjustVar actions, results variables are left out; every other action sees all
        /// variables. Names are sorted naturally, so "Var2" sorts before "Var10".
        /// </summary>
        protected override IEnumerable<IVariableWrapper> GetVariablesForOptions()
        {
            return Trigger.Variables.Where(variable => Trigger.Action != Action.adjustVar || !variable.IsResults)
                .OrderBy(variable => variable.Name, new NaturalStringComparer());
        }
        #endregion
    }
}
