/*
 * Internal extension mapping each TriggerWizardInclude choice (all, any, none of) to a Resources
 * label; any other value throws ArgumentOutOfRangeException.
 */
namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    internal static class TriggerWizardIncludeInfo
    {
        public static string GetDescription(this TriggerWizardInclude triggerWizardInclude)
        {
            switch (triggerWizardInclude)
            {
                case TriggerWizardInclude.includeAll:
                    return Resources.TriggerWizardIncludeAllOf;
                case TriggerWizardInclude.includeAnyOf:
                    return Resources.TriggerWizardIncludeAnyOf;
                case TriggerWizardInclude.includeNoneOf:
                    return Resources.TriggerWizardIncludeNoneOf;
            }

            throw new System.ArgumentOutOfRangeException("triggerWizardInclude");
        }
    }
}
