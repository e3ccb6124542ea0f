/*
 * Progress actions, plus flags telling which progress fields a report fills in.
 */
using System;

namespace Zaldaren.ComponentModel
{
    public enum ProgressOperation
    {
        Show,
        Progress,
        Hide,
        Output
    }

    [Flags]
    public enum ProgressSpecified
    {
        None = 0,
        UpperBound = 1,
        Current = 2,
        Message = 4,
        StepBy = 8,
        /// <summary>
        /// All is 1 + 2 + 4, so it leaves out StepBy (8) and Percentage (16).
        /// </summary>
        All = 7,
        Percentage = 16
    }
}
