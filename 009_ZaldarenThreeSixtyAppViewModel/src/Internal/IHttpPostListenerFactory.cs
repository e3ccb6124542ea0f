/*
 * Supplies IHttpPostListener objects through its single Create method.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IHttpPostListenerFactory
{
    IHttpPostListener Create();
}
