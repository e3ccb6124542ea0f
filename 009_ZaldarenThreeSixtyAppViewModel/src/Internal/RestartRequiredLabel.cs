/*
 * Shows a localized restart-required message whose visibility is switched by Show and Hide,
 * raising a property-change notification only when the value actually changes.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;
using System.Windows;
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using Resources = Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;
    internal sealed class RestartRequiredLabel : NotifyPropertyChangedSource, ILabel, Design.ViewModel.ILabel
    {
        /// <summary>
        /// Starts as Visible, the zero value of the WPF enum, so the label shows until Hide is
        /// first called.
        /// </summary>
        private Visibility visibility;
        public Visibility Visibility
        {
            get => visibility;
            private set
            {
                if (visibility == value) return;
                visibility = value;
                NotifyPropertyChanged(nameof(Visibility));
            }
        }

        public string Text => Resources.ChangesRequireRestart;

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            // Collapsed rather than Hidden, so the label gives up its layout space while hidden.
            Visibility = Visibility.Collapsed;
        }
    }
}
