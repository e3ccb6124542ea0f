/*
 * Lists two groupings, by source object event or by target object action. Their descriptions are
 * localized through GroupingInfo.
 */
using System.ComponentModel;
using Zaldaren.Model;
using Zaldaren.Attributes;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    [LocalizableDescription(typeof(GroupingInfo))]
    internal enum Grouping
    {
        [Description(nameof(SourceObjectEvent))]
        SourceObjectEvent,
        [Description(nameof(TargetObjectAction))]
        TargetObjectAction
    }
}
