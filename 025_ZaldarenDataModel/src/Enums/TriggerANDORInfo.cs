/*
 * Extension that maps TriggerANDOR.And and Or to their Resources labels and throws
 * ArgumentOutOfRangeException for anything else.
 */
namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    public static class TriggerANDORInfo
    {
        public static string GetDescription(this TriggerANDOR triggerAndor)
        {
            switch (triggerAndor)
            {
                case TriggerANDOR.And:
                    return Resources.TriggerANDORAndCaps;
                case TriggerANDOR.Or:
                    return Resources.TriggerANDOROrCaps;
            }

            throw new System.ArgumentOutOfRangeException("triggerAndor");
        }
    }
}
