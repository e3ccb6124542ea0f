/*
 * Describes a proxy validation error label that also reports whether credentials are missing.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IProxyValidationErrorLabel : ILabel
{
    bool AreCredentialsMissing { get; }
}
