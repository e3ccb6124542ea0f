namespace System.Runtime.CompilerServices;

/// <summary>
/// Specifies the synthesized version of the ref safety rules.
/// </summary>
#if !EMBED
[AttributeUsage(
    AttributeTargets.Module,
    AllowMultiple = false, Inherited = false)]
internal
#else
[EmbeddedAttribute]
[AttributeUsage(
    AttributeTargets.Module,
    AllowMultiple = false, Inherited = false)]
#if COMPILERSERVICES_REMOVE_REQUIREDFEATUREATTRIBUTE
internal
#else
public
#endif
#endif
sealed partial class RefSafetyRulesAttribute : Attribute
{
    public RefSafetyRulesAttribute(int a) => this.Version = a;
}
