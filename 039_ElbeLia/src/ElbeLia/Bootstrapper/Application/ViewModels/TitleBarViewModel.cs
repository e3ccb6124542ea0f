/*
 * Exposes title-bar state for binding: a fixed close button, plus a culture menu and browse button
 * that appear only while their backing objects are set.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Practices.Prism.Mvvm;

namespace ElbeLia.Bootstrapper.Application.ViewModels
{
    internal sealed class TitleBarViewModel : BindableBase, ITitleBarViewModel
    {
        private ICultureViewModel cultureViewModel;
        private ICommand browseButtonCommand;

        public TitleBarViewModel(Visibility closeButtonVisibility, ICommand closeButtonCommand)
        {
            CloseButtonCommand = closeButtonCommand;
            CloseButtonVisibility = closeButtonVisibility;
        }

        /// <summary>
        /// Visibility is derived from the backing object rather than stored, so the setters below
        /// must raise change notifications for it.
        /// </summary>
        public Visibility CultureMenuVisibility => CultureViewModel == null ? Visibility.Collapsed : Visibility.Visible;

        public string Culture
        {
            get => CultureViewModel?.Culture;
            set
            {
                // With no culture view model, writes are dropped and the getters return null.
                if (CultureViewModel == null)
                {
                    return;
                }

                CultureViewModel.Culture = value;
            }
        }

        public CollectionView Cultures => CultureViewModel?.Cultures;

        public Visibility CloseButtonVisibility { get; }

        public ICommand CloseButtonCommand { get; }

        public Visibility BrowseButtonVisibility => browseButtonCommand == null ? Visibility.Collapsed : Visibility.Visible;

        public ICommand BrowseButtonCommand
        {
            get => browseButtonCommand;
            set
            {
                if (browseButtonCommand == value)
                {
                    return;
                }

                // Both the command and its derived visibility are notified, so setting it to null
                // hides the browse button.
                browseButtonCommand = value;
                OnPropertyChanged(nameof(BrowseButtonCommand));
                OnPropertyChanged(nameof(BrowseButtonVisibility));
            }
        }

        public ICultureViewModel CultureViewModel
        {
            get => cultureViewModel;
            set
            {
                if (cultureViewModel == value)
                {
                    return;
                }

                // The three properties derived from the culture view model are notified, so
                // bindings re-read the menu, the list and the selection after each swap.
                cultureViewModel = value;
                OnPropertyChanged(nameof(CultureMenuVisibility));
                OnPropertyChanged(nameof(Cultures));
                OnPropertyChanged(nameof(Culture));
            }
        }
    }
}
