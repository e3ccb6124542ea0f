/*
 * A button whose WPF visibility can be set from code.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;
using System.Windows;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface ISettableVisibilityButton : IButton
{
    void SetVisibility(Visibility value);
}
