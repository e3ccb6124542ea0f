using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using Zaldaren.Configuration;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model.SharedLabs;
using Zaldaren.Utility;
using Zaldaren.Wpf;
using Microsoft.VisualStudio.Threading;
using System;

namespace Zaldaren.Design.UI.StorylineLabs
{
    /// <summary>
    /// Holds one snapshot of the feature list, either the snapshot taken at load or the list being
    /// edited, so the two can be compared.
    /// </summary>
    internal class EditStorylineLabsFeaturesViewModelState
    {
        public EditStorylineLabsFeaturesViewModelState()
        {
        }

        public List<StorylineLabsFeatureListItemViewModel> StorylineLabsFeatures { get; set; } =
            new List<StorylineLabsFeatureListItemViewModel>();

        public StorylineLabsFeatureListItemViewModel? Find( string featureName )
        {
            return StorylineLabsFeatures.FirstOrDefault( feature => feature.FeatureName == featureName );
        }

        /// <summary>
        /// Compares only the enabled flags, position by position. Both lists must hold the same
        /// features in the same order, which holds because the initial list is copied item by item
        /// from the current one.
        /// </summary>
        public bool StateEquals( EditStorylineLabsFeaturesViewModelState other )
        {
            return StorylineLabsFeatures.Select( f => f.IsFeatureEnabled )
                .SequenceEqual( other.StorylineLabsFeatures.Select( f => f.IsFeatureEnabled ) );
        }
    }

    /// <summary>
    /// Represents a view model for editing Storyline Labs features in the Zaldaren Storyline 360 Design application.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Supports staged editing of labs features - users can toggle features and save all changes at once.
    /// The view model properly clones feature list items to maintain state independence between the current editing
    /// session and the original state for accurate change detection.
    /// </para>
    /// <para>
    /// Note that we do not clone IFeature instances themselves as they represent immutable configuration metadata.
    /// Only the view models that wrap them (StorylineLabsFeatureListItemViewModel) need cloning to support property
    /// modifications like IsFeatureEnabled. This decoupled approach allows for efficient editing and reset scenarios
    /// while preserving the underlying feature definitions.
    /// </para>
    /// </remarks>
    public class EditStorylineLabsFeaturesViewModel : NotifyPropertyChangedSource
    {
        /// <summary>
        /// Copies taken at construction. Saving a shared feature moves its accepted value in here,
        /// so ChangedFeatures no longer reports it.
        /// </summary>
        private readonly EditStorylineLabsFeaturesViewModelState initialState = new EditStorylineLabsFeaturesViewModelState();
        private readonly EditStorylineLabsFeaturesViewModelState currentState = new EditStorylineLabsFeaturesViewModelState();

        private readonly SharedLabsState loadedSharedState;
        private readonly IFeatureFlagService featureFlagService;
        private readonly IApplicationRestarter applicationRestarter;
        private readonly IInProductContent inProductContent;
        private readonly ISharedLabsService sharedLabsService;
        private string? betaAndTrialTermsUrl;
        private string? storylineLabsDescription;
        private string? errorMessage;
        private bool isSaving;
        private CancellationTokenSource? saveCancellation;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditStorylineLabsFeaturesViewModel"/> class.
        /// </summary>
        /// <param name="sharedLabsRegistry">Provides access to the currently selected persisted Labs state used for shared feature checks.</param>
        /// <param name="joinableTaskFactory">Factory used to run the asynchronous save command.</param>
        public EditStorylineLabsFeaturesViewModel( 
            IFeatureFlagService featureFlagService, 
            IApplicationRestarter applicationRestarter,
            IInProductContent inProductContent,
            ISharedLabsService sharedLabsService, 
            ISharedLabsRegistry sharedLabsRegistry, 
            JoinableTaskFactory joinableTaskFactory)
        {
            this.featureFlagService = featureFlagService;
            this.applicationRestarter = applicationRestarter;
            this.inProductContent = inProductContent;
            this.sharedLabsService = sharedLabsService;
            // The shared state is read once here. Every list item and every server call in this
            // dialog uses this snapshot, even if the registry changes later.
            this.loadedSharedState = sharedLabsRegistry.CurrentState;
            // NonReentrantAsyncCommand is used so that a second click cannot start another save
            // while one is still running.
            SaveCommand = new NonReentrantAsyncCommand( joinableTaskFactory, SaveAsync );
            var featuresList = Features.EarlyAccessFeatures
                .Where( earlyAccessFeature => earlyAccessFeature.IsEditableInStorylineLabs() )
                .Select( CreateListItem )
                .ToList();

            StorylineLabsFeatures = featuresList;

            // Copies are needed because toggling the current items must not change the baseline.
            // Sharing the instances would make StateEquals always true.
            initialState.StorylineLabsFeatures = StorylineLabsFeatures 
                .Select( featureViewModel => featureViewModel.Copy())
                .ToList();
        }

        /// <summary>
        /// Raised when the dialog should close after the changes have been saved.
        /// </summary>
        public event EventHandler? CloseRequested;

        /// <summary>
        /// Raised when the server refuses a change to a shared feature.
        /// </summary>
        public event EventHandler<TypedEventArgs<StorylineLabsFeatureListItemViewModel>>? FeatureRefused;

        /// <summary>
        /// Saves the changes made to the Storyline Labs/Early Access features.
        /// </summary>
        public ICommand SaveCommand { get; }

        /// <summary>
        /// Disables all enabled Storyline Labs/Early Access features.
        /// </summary>
        public ICommand DisableAllCommand => new Command( OnDisableAll );


        /// <summary>
        /// Gets the Zaldaren Storyline 360 Labs logo.
        /// </summary>
        public ImageSource LabsIcon => StockResources.GetSharedImage( StockImages.Alert ).ToBitmapImage();

        /// <summary>
        /// The URL is looked up only on first use and then cached for the life of the dialog.
        /// </summary>
        private string BetaAndTrialTermsUrl =>
            betaAndTrialTermsUrl ??= inProductContent.GetUrl( InProductContentId.ElbeLiaLabsTermsUrl );

        /// <summary>
        /// Gets the description displayed in the About tab for Storyline Labs/Early Access.
        /// </summary>
        public string StorylineLabsDescription =>
            storylineLabsDescription ??=
            string.Format( Properties.Resources.StorylineLabsDescription, BetaAndTrialTermsUrl );

        /// <summary>
        /// Gets a value indicating whether pending changes require an application restart.
        /// </summary>
        public bool RequiresRestart => ChangedFeatures()
            .Any( feature => feature.RequiresApplicationRestart );

        /// <summary>
        /// Gets the text displayed on the save button.
        /// </summary>
        public string SaveButtonText => RequiresRestart ? Resources.Properties.Resources.SaveAndRestart : Resources.Properties.Resources.Save;

        /// <summary>
        /// Gets a value indicating whether the save button is enabled.
        /// </summary>
        public bool SaveButtonEnabled => !IsSaving && !currentState.StateEquals( initialState );

        /// <summary>
        /// Gets a value indicating whether any features are available.
        /// </summary>
        public bool AnyFeaturesAvailable => (StorylineLabsFeatures?.Count ?? 0) > 0;

        /// <summary>
        /// Gets the error message displayed above the feature list after a save operation is rejected.
        /// </summary>
        public string? ErrorMessage
        {
            get => errorMessage;
            private set
            {
                if ( errorMessage != value )
                {
                    errorMessage = value;
                    NotifyPropertyChanged();
                    OnPropertyChanged( nameof(HasError) );
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the save operation is rejected.
        /// </summary>
        public bool HasError => !string.IsNullOrEmpty( ErrorMessage );

        /// <summary>
        /// Gets a value indicating whether the save operation is in progress.
        /// </summary>
        public bool IsSaving
        {
            get => isSaving;
            private set
            {
                if ( isSaving != value )
                {
                    isSaving = value;
                    NotifyPropertyChanged();
                    OnPropertyChanged( nameof(CanEditFeatures) );
                    OnPropertyChanged( nameof(SaveButtonEnabled) );
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the editor can change feature state.
        /// It is disabled while changes are being saved to prevent drifting state during shared toggle requests.
        /// </summary>
        public bool CanEditFeatures => !IsSaving;

        /// <summary>
        /// Apparently we need a setter for data binding to update the list.
        /// </summary>
        public List<StorylineLabsFeatureListItemViewModel> StorylineLabsFeatures
        {
            get => currentState.StorylineLabsFeatures;
            set
            {
                // Unhooks the old items before the list is replaced. Otherwise old items would
                // keep raising pending-change notifications and keep this view model reachable.
                if ( currentState.StorylineLabsFeatures != null )
                {
                    foreach ( var item in currentState.StorylineLabsFeatures )
                    {
                        item.PropertyChanged -= EditStorylineLabsFeaturesViewModel_PropertyChanged;
                    }
                }
                currentState.StorylineLabsFeatures = value;
                if ( currentState.StorylineLabsFeatures != null )
                {
                    foreach ( var item in currentState.StorylineLabsFeatures )
                    {
                        item.PropertyChanged += EditStorylineLabsFeaturesViewModel_PropertyChanged;
                    }
                }
                NotifyPropertyChanged();
                OnPropertyChanged( nameof(AnyFeaturesAvailable) );
            }
        }

        /// <summary>
        /// Cancels any in-progress save operation.
        /// </summary>
        public void CancelSave()
        {
            saveCancellation?.Cancel();
        }

        private StorylineLabsFeatureListItemViewModel CreateListItem( IFeature feature )
        {
            // Local features read their state from the flag itself. Shared features read it from
            // the loaded server state by LabsKey.
            if ( feature.AssociatedFlag is not ISharedLabsFeatureFlag associatedSharedFlag )
                return new StorylineLabsFeatureListItemViewModel( feature, feature.IsAvailable(), inProductContent );

            var currentSharedState = loadedSharedState;
            return new StorylineLabsFeatureListItemViewModel(
                feature,
                currentSharedState.IsEnabled( associatedSharedFlag.LabsKey ),
                inProductContent,
                currentSharedState.FindEntry( associatedSharedFlag.LabsKey )?.Link);
        }

        private void EditStorylineLabsFeaturesViewModel_PropertyChanged( object? sender, PropertyChangedEventArgs e )
        {
            OnPendingChangesChanged();
        }

        /// <summary>
        /// These three properties are all derived from ChangedFeatures, so any toggle has to
        /// refresh them together.
        /// </summary>
        private void OnPendingChangesChanged()
        {
            OnPropertyChanged( nameof(SaveButtonEnabled) );
            OnPropertyChanged( nameof(RequiresRestart) );
            OnPropertyChanged( nameof(SaveButtonText) );
        }

        private async Task SaveAsync()
        {
            // Let's clear the previous error
            ErrorMessage = null;

            // At this point of time, we don't support reverting and reapplying the features without restart. 
            var restartRequired = RequiresRestart;

            using var cancellation = new CancellationTokenSource();
            // Published so that CancelSave can reach the token. It is cleared in the finally block
            // before the source is disposed.
            saveCancellation = cancellation;
            IsSaving = true;

            StorylineLabsFeatureListItemViewModel? rejectedFeature;
            try
            {
                // First: Process shared features
                rejectedFeature = await SaveSharedFeaturesAsync( cancellation.Token ).ConfigureAwait( true );
            }
            catch ( OperationCanceledException ) when ( cancellation.IsCancellationRequested )
            {
                // Only a cancellation we asked for is swallowed. Any other
                // OperationCanceledException propagates.
                return;
            }
            finally
            {
                saveCancellation = null;
                IsSaving = false;
            }

            // A cancel that arrives after the shared round finishes still stops the local save,
            // the close and the restart.
            if ( cancellation.IsCancellationRequested )
            {
                return;
            }

            // On a refusal nothing local is saved and the dialog stays open. Shared features
            // accepted earlier in the loop stay accepted on the server.
            if ( rejectedFeature is not null )
            {
                FeatureRefused?.Invoke( this, new TypedEventArgs<StorylineLabsFeatureListItemViewModel>( rejectedFeature ) );
                return;
            }

            // Local flags are written only after every shared change has been accepted. By now
            // ChangedFeatures holds only local changes.
            SaveLocalFeatures();
            CloseRequested?.Invoke( this, EventArgs.Empty );
            if ( restartRequired )
            {
                applicationRestarter.SaveAndRestart();
            }
        }

        /// <summary>
        /// Sends shared changes one at a time and stops at the first refusal. It returns the
        /// refused item, or null when every shared change was accepted.
        /// </summary>
        private async Task<StorylineLabsFeatureListItemViewModel?> SaveSharedFeaturesAsync(CancellationToken cancellationToken)
        {
            // ToArray takes a snapshot first, because AcceptAsInitialState changes the set that
            // ChangedFeatures would yield while the loop is running.
            foreach (var sharedFeature in ChangedFeatures()
                         .Where( feature => feature.IsShared )
                         .ToArray())
            {
                var enabled = sharedFeature.IsFeatureEnabled;
                var result = await sharedLabsService.SetEnabledAsync(
                    this.loadedSharedState.UserId,
                    this.loadedSharedState.IsStage,
                    sharedFeature.LabsKey,
                    enabled,
                    cancellationToken ).ConfigureAwait( true );

                // Only accept if the server has accepted the update.
                if ( result != SharedLabsUpdateResult.Updated )
                {
                    // The server refused the update, so the feature goes back to its initial state.
                    RevertToInitialState( sharedFeature );
                    // Instead of displaying a generic error message, let's display a more detailed one, and notify the viewer which feature triggers this.
                    ErrorMessage = CreateErrorMessage( result, sharedFeature.FeatureName );
                    return sharedFeature;
                }

                // Good, this shared feature is accepted, let's update it for the upcoming restart.
                AcceptAsInitialState( sharedFeature, enabled );
                // Tracked here because once a feature is accepted it no longer appears as changed,
                // so SaveLocalFeatures will not track it.
                TrackToggle( sharedFeature );
            }

            // Good, all the shared features are accepted.
            // Still can't be sure there is no local features pending to be updated, so that we still need another round of save. 
            return null;
        }

        private void SaveLocalFeatures()
        {
            var changedFeatures = ChangedFeatures().ToArray();
            if ( changedFeatures.Length == 0 )
                return;

            var flagUpdates = changedFeatures.Select( changedFeature => ((IFeatureFlag<IMutability>)changedFeature.Feature.AssociatedFlag,
                changedFeature.IsFeatureEnabled ) );
            featureFlagService.SetEnabled( flagUpdates );

            foreach ( var changedFeature in changedFeatures )
            {
                TrackToggle( changedFeature );
            }
        }

        private static void TrackToggle(StorylineLabsFeatureListItemViewModel changedFeature)
        {
            Zaldaren.Instances.Analytics.Track( "storyline-labs-feature-toggled",
                new Dictionary<string, object>
                {
                    { "storyline-labs-feature-name", changedFeature.FeatureName },
                    { "storyline-labs-feature-is-enabling", changedFeature.IsFeatureEnabled },
                } );
        }

        private static string CreateErrorMessage(SharedLabsUpdateResult result, string featureName)
        {
            // Any result not listed here, including Updated, throws. Callers only pass non-Updated
            // results.
            var format = result switch
            {
                SharedLabsUpdateResult.Offline => Properties.Resources.StorylineLabsSharedFeatureOffline,
                SharedLabsUpdateResult.NotAllowed or SharedLabsUpdateResult.NotOffered or SharedLabsUpdateResult.AccountChanged => Properties.Resources.StorylineLabsSharedFeatureNotChanged,
                _ => throw new ArgumentOutOfRangeException(nameof(result), result, null)
            };
            return string.Format( format, featureName );
        }

        private void RevertToInitialState(StorylineLabsFeatureListItemViewModel feature)
        {
            // Find is expected to succeed because both lists are built from the same feature set.
            feature.IsFeatureEnabled = this.initialState.Find( feature.FeatureName ).IsFeatureEnabled;
        }

        private void AcceptAsInitialState(StorylineLabsFeatureListItemViewModel feature, bool isEnabled)
        {
            this.initialState.Find( feature.FeatureName ).IsFeatureEnabled = isEnabled;
            feature.IsFeatureEnabled = isEnabled;
            OnPendingChangesChanged();
        }

        private void OnDisableAll()
        {
            if ( IsSaving )
                return;

            // This does not go through the setter, so items stay subscribed and each toggle still
            // refreshes the save button.
            foreach ( var item in this.currentState.StorylineLabsFeatures )
            {
                item.IsFeatureEnabled = false;
            }
        }

        /// <summary>
        /// Lazy. Each enumeration re-reads the current initial state. A feature missing from the
        /// initial list compares null with a bool and so counts as changed.
        /// </summary>
        private IEnumerable<StorylineLabsFeatureListItemViewModel> ChangedFeatures()
        {
            return StorylineLabsFeatures
                .Where( feature =>
                {
                    var initialFeatureState = initialState.Find( feature.FeatureName );
                    return initialFeatureState?.IsFeatureEnabled !=
                           feature.IsFeatureEnabled;
                } );
        }
    }
}
