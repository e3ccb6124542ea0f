/*
 * Maps an unsigned numeric error code to a message string.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IErrorMessageProvider
{
    string GetMessage(uint errorCode);
}
