/*
 * Holds a product error message, signals when it changes, and offers clearing plus an async retry
 * alongside a CanRetry flag.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IProductError
{
    event EventHandler MessageChanged;
    string Message { get; }
    bool CanRetry { get; }
    Task RetryAsync();
    void ClearMessage();
}
