/*
 * Import exception codes whose only member, StackedText, carries a Description attribute.
 */
using System.ComponentModel;
using Zaldaren.Attributes;

namespace ElbeLia.Import.PowerPoint
{
    [LocalizableDescription(typeof(ExceptionCodeInfo))]
    public enum ExceptionCode
    {
        [Description("Stacked Text")]
        StackedText,
    }
}
