/*
 * Checks a username with a SecureString password, inherits a validation error label, and offers a
 * Clear method.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;
using System.Security;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IProxyValidator : IProxyValidationErrorLabel
{
    bool Validate(string username, SecureString password);
    void Clear();
}
