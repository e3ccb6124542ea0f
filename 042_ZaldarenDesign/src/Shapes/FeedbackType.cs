/*
 * Flags for feedback kinds; the values skip 1, so Decision and Answer combined give 6.
 */
using System;
using Zaldaren.Attributes;

namespace Zaldaren.Design.Shapes
{
    [Flags]
    [LocalizableDescription(typeof(FeedbackTypeInfo))]
    public enum FeedbackType
    {
        None = 0,
        Decision = 2,
        Answer = 4
    }
}
