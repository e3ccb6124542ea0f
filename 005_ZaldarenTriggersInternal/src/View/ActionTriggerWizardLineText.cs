using Zaldaren.Triggers.Internal.ViewModel;
namespace Zaldaren.Triggers.Internal.View
{
    using Design.Properties;

    /// <summary>
    /// The wizard line for an action, built from the Action and PlusAction resource strings.
    /// </summary>
    internal class ActionTriggerWizardLineText : TriggerWizardLineText
    {
        public ActionTriggerWizardLineText(string line)
            : base(line, Resources.Action, Zaldaren.Triggers.Properties.Resources.PlusAction)
        {}
    }
}
