/*
 * Marks an assembly, possibly several times, with a name that the empty constructor discards.
 */
using System;

namespace vc.cppcli.attributes.p
{
    [System.AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute
    {
        public CppInlineNamespaceAttribute(string name) {}
    }
}
