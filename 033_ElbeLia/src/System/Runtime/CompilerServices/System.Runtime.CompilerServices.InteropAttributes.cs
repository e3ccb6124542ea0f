/*
 * Module-level attribute whose constructor stores its single integer argument in Version.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    sealed partial class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int a)
        {
            Version = a;
        }
    }
}
