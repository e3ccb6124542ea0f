/*
 * Lists what an xAPI statement targets; Slide is 0 and the default.
 */
using System;

namespace Zaldaren.DataModel.Enums
{
    public enum XApiTargetType
    {
        Slide,
        Object,
        Custom,
    }
}
