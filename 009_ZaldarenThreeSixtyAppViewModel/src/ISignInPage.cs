/*
 * Describes the sign-in page: an icon visibility, two modal pages and a CreateZaldarenId command.
 */
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface ISignInPage
{
    Visibility IconVisibility { get; }

    IModalPage SignInModal { get; }

    IModalPage ModalPage { get; }

    ICommand CreateZaldarenId { get; }
}
