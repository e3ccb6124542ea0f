/*
 * Defines a parameterless marker attribute for classes, allowed once per class, carrying no data.
 */
using System;

namespace Zaldaren.Windows.Forms
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class SkipAutomaticCommandLoadingAttribute : Attribute
    {
        public SkipAutomaticCommandLoadingAttribute()
        {
        }
    }
}
