/*
 * Turns an exception into error text by returning its Message unchanged.
 */
using System;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class ErrorMessageProvider : IErrorMessageProvider
    {
        public string GetErrorMessage(Exception exception)
        {
            return exception.Message;
        }
    }
}
