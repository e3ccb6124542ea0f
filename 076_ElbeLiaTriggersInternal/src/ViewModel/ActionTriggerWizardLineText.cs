using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// The wizard line for an action, titled Action (Else for an else action); an action line
    /// offers to add an else action, an else action line offers nothing more.
    /// </summary>
    internal class ActionTriggerWizardLineText : TriggerWizardLineText
    {
        public ActionTriggerWizardLineText(string line, bool isElseAction)
            : base(line, isElseAction ? Resources.Else : Zaldaren.Design.Properties.Resources.Action, isElseAction ? null : Resources.PlusAddElse)
        {}
    }
}
