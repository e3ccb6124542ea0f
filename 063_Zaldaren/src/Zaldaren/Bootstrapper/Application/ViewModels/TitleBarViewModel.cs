/*
 * Backs the title bar. The close button is fixed at construction, while the browse button and
 * culture menu appear only once a command or a culture view model is assigned, because their
 * visibility comes from null checks. Culture and Cultures pass through to the culture view model,
 * so that object owns the selected culture.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Practices.Prism.Mvvm;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    internal sealed class TitleBarViewModel : BindableBase, ITitleBarViewModel
    {
        private ICultureViewModel cultureViewModel;
        private ICommand browseButtonCommand;

        public Visibility CultureMenuVisibility => CultureViewModel == null ? Visibility.Collapsed : Visibility.Visible;

        public string Culture
        {
            get => CultureViewModel?.Culture;
            set
            {
                // With no culture view model the value is silently dropped; this setter raises no
                // change notification itself.
                if (CultureViewModel == null)
                {
                    return;
                }

                CultureViewModel.Culture = value;
            }
        }

        public CollectionView Cultures => CultureViewModel?.Cultures;

        public Visibility CloseButtonVisiblity { get; }

        public ICommand CloseButtonCommand { get; }

        public Visibility BrowseButtonVisibility =>
            BrowseButtonCommand == null ? Visibility.Collapsed : Visibility.Visible;

        public ICommand BrowseButtonCommand
        {
            get => browseButtonCommand;
            set
            {
                // The reference comparison skips notifications when the same command is assigned
                // again.
                if (browseButtonCommand == value)
                {
                    return;
                }

                browseButtonCommand = value;
                OnPropertyChanged(nameof(BrowseButtonCommand));
                // BrowseButtonVisibility is computed, so it must be announced here for the view to
                // refresh it.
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

                cultureViewModel = value;
                // All three derived members read through the culture view model, so each is
                // re-announced when that model is swapped.
                OnPropertyChanged(nameof(CultureMenuVisibility));
                OnPropertyChanged(nameof(Cultures));
                OnPropertyChanged(nameof(Culture));
            }
        }

        public TitleBarViewModel(Visibility closeButtonVisiblity, ICommand closeButtonCommand)
        {
            CloseButtonCommand = closeButtonCommand;
            CloseButtonVisiblity = closeButtonVisiblity;
        }
    }
}
