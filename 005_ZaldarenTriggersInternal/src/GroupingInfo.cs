/*
 * Maps each Grouping value to its localized description from the design resources, and holds
 * string constants whose text matches the two grouping member names.
 */
using System;
using System.Reflection;
using Zaldaren.Design.Properties;
using Zaldaren.Triggers.Internal.ViewModel;

namespace Zaldaren.Triggers.Internal
{
    [Obfuscation(Exclude = true, Feature = "renaming")]
    static class GroupingInfo
    {
        // ReSharper disable InconsistentNaming

        public const string SourceObjectEvent = "SourceObjectEvent";

        public const string TargetObjectAction = "TargetObjectAction";
        // ReSharper restore InconsistentNaming

        public static string GetDescription(this Grouping grouping)
        {
            switch (grouping)
            {
                case Grouping.SourceObjectEvent:
                    return Design.Properties.Resources.ByEvent;
                case Grouping.TargetObjectAction:
                    return Design.Properties.Resources.ByAction;
                default:
                    // Any other Grouping value, such as an integer cast to the enum, lands here
                    // and reports the parameter name.
                    throw new ArgumentOutOfRangeException("grouping");
            }
        }
    }
}
