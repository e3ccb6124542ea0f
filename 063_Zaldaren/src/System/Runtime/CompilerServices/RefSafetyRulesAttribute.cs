/*
 * Defines an internal attribute, allowed once per module, that stores the single integer passed to
 * its constructor.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int d)
        {
            this.Version = d;
        }
    }
}
