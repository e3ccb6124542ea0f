/*
 * Supplies the icon, message and button caption for an empty asset list, derived from the window
 * view model's selected filter, search text and selected scope. It keeps no state besides that
 * window view model reference, so every public value is recomputed on each read. The constructor
 * subscribes to the window view model's PropertyChanged and relays those changes as notifications
 * for the dependent properties. Dispose removes the subscription. The single command either clears
 * the search or forwards to the window's new-item command.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Scope;
using Zaldaren.Wpf;

namespace ElbeLia.AssetLibrary.ViewModels;

internal sealed class BlankStateViewModel : NotifyPropertyChangedSource, IDisposable
{
    /// <summary>
    /// Every getter reads through this reference, so the displayed values follow the window view
    /// model's current state.
    /// </summary>
    private readonly AssetLibraryWindowViewModel assetLibraryWindowViewModel;

    public BlankStateViewModel(AssetLibraryWindowViewModel assetLibraryWindowViewModel)
    {
        this.assetLibraryWindowViewModel = assetLibraryWindowViewModel;
        this.assetLibraryWindowViewModel.PropertyChanged += AssetLibraryWindowViewModelOnPropertyChanged;
        InsertCommand = new Command(Insert);
    }

    /// <summary>
    /// A null filter, or any item type other than Audio, Character or Video, falls back to the
    /// picture icon. ToBitmapImage is called on every read.
    /// </summary>
    public System.Windows.Media.ImageSource ImageSource => SelectedFilter?.ItemType switch
    {
        AssetLibraryItemType.Audio => Properties.Resources.Audio.ToBitmapImage(),
        AssetLibraryItemType.Character => Properties.Resources.Characters.ToBitmapImage(),
        AssetLibraryItemType.Video => Properties.Resources.Video.ToBitmapImage(),
        _ => Properties.Resources.Picture.ToBitmapImage()
    };

    private string MissingItemsInProjectDescription => SelectedFilter?.ItemType switch
    {
        AssetLibraryItemType.Audio => Properties.Resources.NoAudioInProject,
        AssetLibraryItemType.Character => Properties.Resources.NoCharactersInProject,
        AssetLibraryItemType.Video => Properties.Resources.NoVideoInProject,
        _ => Properties.Resources.NoImagesInProject
    };

    private string MissingItemsInSlideDescription => SelectedFilter?.ItemType switch
    {
        AssetLibraryItemType.Audio => Properties.Resources.NoAudioInSlide,
        AssetLibraryItemType.Character => Properties.Resources.NoCharactersInSlide,
        AssetLibraryItemType.Video => Properties.Resources.NoVideoInSlide,
        _ => Properties.Resources.NoImagesInSlide
    };

    private string MissingItemsInSceneDescription => SelectedFilter?.ItemType switch
    {
        AssetLibraryItemType.Audio => Properties.Resources.NoAudioInScene,
        AssetLibraryItemType.Character => Properties.Resources.NoCharactersInScene,
        AssetLibraryItemType.Video => Properties.Resources.NoVideoInScene,
        _ => Properties.Resources.NoImagesInScene
    };

    private string MissingItemsInQuestionBankDescription => SelectedFilter?.ItemType switch
    {
        AssetLibraryItemType.Audio => Properties.Resources.NoAudioInQuestionBank,
        AssetLibraryItemType.Character => Properties.Resources.NoCharactersInQuestionBank,
        AssetLibraryItemType.Video => Properties.Resources.NoVideoInQuestionBank,
        _ => Properties.Resources.NoImagesInQuestionBank
    };

    private string EmptySearchResultsDescription => SelectedFilter?.ItemType switch
    {
        AssetLibraryItemType.Audio => Properties.Resources.NoAudioSearchResults,
        AssetLibraryItemType.Character => Properties.Resources.NoCharacterSearchResults,
        AssetLibraryItemType.Video => Properties.Resources.NoVideoSearchResults,
        _ => Properties.Resources.NoImageSearchResults
    };

    /// <summary>
    /// Search text takes precedence over scope. For example, filter text "abc" with a Scene scope
    /// gives the search-results message for the filter's type. Empty filter text with a Slide scope
    /// and an Audio filter gives NoAudioInSlide. A null scope or any other scope type gives the
    /// project message.
    /// </summary>
    public string Description => IsSearching ?
                                    EmptySearchResultsDescription :
                                    Scope?.Type switch
                                    {
                                        AssetLibraryScopeType.Scene => MissingItemsInSceneDescription,
                                        AssetLibraryScopeType.Slide => MissingItemsInSlideDescription,
                                        AssetLibraryScopeType.QuestionBank => MissingItemsInQuestionBankDescription,
                                        _ => MissingItemsInProjectDescription
                                    };



    public string AddButtonText
    {
        get
        {
            // Uses the same search check as Description and Insert, so the caption names the
            // action the command actually performs.
            if (IsSearching) return Properties.Resources.ClearSearchResultsButtonText;

            return SelectedFilter?.ItemType switch
            {
                AssetLibraryItemType.Audio => Properties.Resources.AddAudioClipButtonText,
                AssetLibraryItemType.Character => Properties.Resources.AddCharacterButtonText,
                AssetLibraryItemType.Video => Properties.Resources.AddVideoButtonText,
                _ => Properties.Resources.AddImageButtonText
            };
        }
    }

    private AssetPropertiesViewModelBase SelectedFilter => assetLibraryWindowViewModel.SelectedFilter;

    private string FilterText => assetLibraryWindowViewModel.FilterText;

    private Scope.IAssetLibraryScope Scope => assetLibraryWindowViewModel.SelectedScope;

    /// <summary>
    /// Both null and empty text count as not searching, while text made only of whitespace counts
    /// as searching.
    /// </summary>
    private bool IsSearching => !string.IsNullOrEmpty(FilterText);

    private void AssetLibraryWindowViewModelOnPropertyChanged(object? sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
        // Each case raises change notifications for the properties whose getters read that source.
        // ImageSource depends only on the filter, so it is not raised for filter-text or scope
        // changes. A getter that gains a new dependency needs its name added here, or bound views
        // keep showing the old value.
        switch (propertyChangedEventArgs.PropertyName)
        {
            case nameof(AssetLibraryWindowViewModel.SelectedFilter):
                OnPropertyChanged(nameof(SelectedFilter));
                OnPropertyChanged(nameof(ImageSource));
                OnPropertyChanged(nameof(Description));
                OnPropertyChanged(nameof(AddButtonText));
                break;
            case nameof(AssetLibraryWindowViewModel.FilterText):
                OnPropertyChanged(nameof(Description));
                OnPropertyChanged(nameof(AddButtonText));
                break;
            case nameof(AssetLibraryWindowViewModel.SelectedScope):
                OnPropertyChanged(nameof(Description));
                break;
        }
    }

    public ICommand InsertCommand { get; }

    /// <summary>
    /// Mirrors AddButtonText: while searching, the command clears the search. Otherwise it passes
    /// the command parameter on to the window's NewCommand.
    /// </summary>
    private void Insert(object sender)
    {
        if (IsSearching)
        {
            assetLibraryWindowViewModel.ClearSearch();
        }
        else
        {
            assetLibraryWindowViewModel.NewCommand.Execute(sender);
        }
    }

    /// <summary>
    /// Without this unsubscription, the window view model's event keeps this instance and its
    /// handler alive for as long as the window view model lives.
    /// </summary>
    public void Dispose()
    {
        assetLibraryWindowViewModel.PropertyChanged -= AssetLibraryWindowViewModelOnPropertyChanged;
    }
}
