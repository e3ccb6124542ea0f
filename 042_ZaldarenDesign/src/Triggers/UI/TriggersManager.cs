namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// The triggers panel's manager as the trigger wizard knows it: the wizard is handed one (or
/// null) and asks it whether a trigger's action can be edited and published. An action is
/// supported when this version lists it among its trigger actions; a trigger read with an action
/// it does not know is not.
/// </summary>
public class TriggersManager
{
    public static bool IsTriggerActionSupported(ITriggerData data)
    {
        return IsTriggerActionSupported(data, out _);
    }

    public static bool IsTriggerActionSupported(ITriggerData data, out string reason)
    {
        if (data == null || TriggerActions.FindByAction(data.Action) != null)
        {
            reason = string.Empty;
            return true;
        }

        reason = Properties.Resources.Unsupported_Trigger;
        return false;
    }
}
