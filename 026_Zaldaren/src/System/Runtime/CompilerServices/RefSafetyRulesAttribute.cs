#if !NETCOREAPP3_0_OR_GREATER && !NETSTANDARD2_1_OR_GREATER
namespace System.Runtime.CompilerServices
{
    [global::System.AttributeUsage(global::System.AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    sealed class RefSafetyRulesAttribute : global::System.Attribute
    {
        public RefSafetyRulesAttribute(int version) => Version = version;
        public int Version { get; }
    }
}
#endif
