/*
 * Extends a button with a method for setting its visibility.
 */
using System.Windows;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public interface ISettableVisibilityButton : IButton
    {
        void SetVisibility(Visibility value);
    }
}
