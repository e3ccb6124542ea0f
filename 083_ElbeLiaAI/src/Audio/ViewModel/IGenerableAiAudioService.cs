/*
 * Describes the view-model surface of an audio generation screen: display strings, state flags,
 * WPF commands, and two collections with their views, one for generated audio and one for audio
 * already in the project. IsGenerating, SelectedAudio and CurrentProjectAudio are the only
 * settable properties, so callers drive generation state and selection through them. The two
 * parameterless events ask the view to scroll to the current audio or to focus the text. The Track
 * methods and GetCommonAnalyticsProperties cover analytics, with the common properties returned as
 * a string-keyed dictionary.
 */
using Zaldaren;
using System.ComponentModel;
using System.Windows.Data;
using Zaldaren.Collections.ObjectModel;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Audio.ViewModel;

internal interface IGenerableAiAudioService
{
    event EventHandler? ScrollToCurrentAudioRequested;
    event EventHandler? FocusTextRequested;

    string PlaceholderText { get; }
    string GenerateButtonText { get; }
    string StopGeneratingButtonText { get; }
    bool CanGenerate { get; }
    bool IsGenerating { get; set; }
    string NewButtonText { get; }
    string InThisProjectLabel { get; }
    string EmptyProjectAudiosMessage { get; }
    string UnsavedChangesMessage { get; }
    bool ShowSparkles { get; }
    ObservableCollection<GenerableAudio> GeneratedAudios { get; }
    GenerableAudio? SelectedAudio { get; set; }
    /// <summary>
    /// Typed only as the general ICollectionView, while GeneratedAudiosView below is a
    /// ListCollectionView.
    /// </summary>
    ICollectionView ProjectAudiosView { get; }
    bool HasGeneratedAudio { get; }
    ListCollectionView GeneratedAudiosView { get; }
    InProductContentId InProductContentId { get; }
    bool IsInsertReplaceButtonEnabled { get; }
    string InsertReplaceAndCloseButtonText { get; }
    string InsertReplaceAndContinueButtonText { get; }
    string HelperText { get; }
    ObservableCollection<ProjectAudio> ProjectAudios { get; }
    ProjectAudio? CurrentProjectAudio { get; set; }
    bool IsDirty { get; }
    bool IsNewButtonEnabled { get; }
    string NewButtonDisabledToolTip { get; }
    System.Windows.Input.ICommand NewCommand { get; }
    System.Windows.Input.ICommand SelectAudioCommand { get; }
    System.Windows.Input.ICommand DiscardChangesCommand { get; }
    System.Windows.Input.ICommand GoToVoicesCommand { get; }
    bool ShowVoicesButton { get; }
    System.Windows.Input.ICommand ResetSettingsCommand { get; }
    System.Windows.Input.ICommand GenerateCommand { get; }
    System.Windows.Input.ICommand StopGeneratingCommand { get; }
    System.Windows.Input.ICommand RetryCommand { get; }
    System.Windows.Input.ICommand InsertOrReplaceCommand { get; }

    void TrackAbandon();
    void TrackContentPreviewed(GenerableAudio generableAudio);
    void TrackMediaLibraryContentSaved();
    /// <summary>
    /// Takes a GenerableAudio whose settings are to be applied again.
    /// </summary>
    void RestoreSettings(GenerableAudio audio);
    Dictionary<string, object> GetCommonAnalyticsProperties();
}
