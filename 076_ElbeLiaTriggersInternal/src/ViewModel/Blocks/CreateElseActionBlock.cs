/*
 * Block shown as an add-else link. When used, it creates an else branch on its trigger and then
 * lets an optional initializer fill in that branch's action.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class CreateElseActionBlock : EditableBlock, ICreateElseActionBlock
    {
        public CreateElseActionBlock(ITrigger trigger) : base(trigger)
        {
        }

        public override string DisplayText => Resources.PlusAddElse;

        public override EditorType EditorType => EditorType.Else;
        public override bool IsAssigned => true;

        public void CreateElseTrigger(ITriggerInitializer triggerInitializer = null)
        {
            Trigger.Data.CreateElseTrigger();

            // Without an initializer, the else branch is left as created.
            if (triggerInitializer != null)
            {
                triggerInitializer.InitializeElseAction(Trigger);
            }
        }
    }
}
