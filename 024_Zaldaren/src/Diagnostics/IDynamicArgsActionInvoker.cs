/*
 * Internal contract with a single parameterless Invoke method, kept out of the public API.
 */
namespace Zaldaren.Diagnostics;


interface IDynamicArgsActionInvoker
{
    void Invoke();
}
