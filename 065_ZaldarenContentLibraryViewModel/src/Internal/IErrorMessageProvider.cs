/*
 * Turns an exception into a message to display.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

using System;

internal interface IErrorMessageProvider
{
	string GetErrorMessage(Exception exception);
}
