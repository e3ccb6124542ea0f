/*
 * Attribute for classes, methods, interfaces, delegates and structs that stores one byte in Flag;
 * it may appear once per target and is not inherited.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    sealed partial class NullableContextAttribute : Attribute
    {
        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }
}
