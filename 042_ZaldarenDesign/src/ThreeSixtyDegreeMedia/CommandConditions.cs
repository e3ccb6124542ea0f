/*
 * Computes whether commands in the 360° media editor are enabled, reading the editor's state fresh
 * through BaseCommand.SlideView on every query, so each answer reflects the current view, mode and
 * selection. Most conditions start from IsInThreeSixtyDegreeEditor or IsMarkerSelected and then
 * test the editor mode and the selected media type. AreModeCommandsEnabled does the core work: it
 * needs the editor view, one of the allowed modes and a passing Requires rule. The other helpers
 * are presets built on top of it.
 */
using System;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

#nullable enable

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

/// <summary>
///     Provides a common set of vars used for command enablement.
/// </summary>
public static class CommandConditions
{
    /// <summary>
    /// This is resolved again on each access, so nothing is cached. It is null when there is no
    /// slide view or no 360° editor, and then every condition below is false, or None for
    /// MediaSelectionType.
    /// </summary>
    private static ThreeSixtyDegreeMediaEditor? Editor => BaseCommand.SlideView?.ThreeSixtyDegreeMediaEditor;

    /// <summary>
    /// An editor instance is not enough: while another view is active, this still gives false.
    /// </summary>
    public static bool IsInThreeSixtyDegreeEditor => Editor is not null && BaseCommand.View == 14; // the 360° media editor's view (SlideView.SetupThreeSixtyDegreeMediaEditor)

    public static bool IsMarkerSelected => Editor?.HasSelectedMarker ?? false;

    /// <summary>
    /// A Button selection counts as a selected marker but not as media. That is why the Requires
    /// rules that cover buttons add IsSelected(Button) separately.
    /// </summary>
    public static bool IsMediaSelected => IsMarkerSelected
                                          && Editor!.Selection.MediaType != MediaSelectionType.None
                                          && Editor!.Selection.MediaType != MediaSelectionType.Button;

    /// <summary>
    /// When no marker is selected this reports None, whatever the editor's stored selection holds.
    /// </summary>
    public static MediaSelectionType MediaSelectionType => IsMarkerSelected ? Editor!.Selection.MediaType : MediaSelectionType.None;

    public static bool IsMediaShowing => IsMarkerSelected && Editor!.Selection.IsMediaShowing;

    public static bool HasClosedCaptions
    {
        get
        {
            // Audio is checked before video, and only for the selected marker. Any other selection
            // type, or no selection, gives false.
            if (IsSelected(MediaSelectionType.Audio))
            {
                var audio = Editor?.GetEditableAudio<IClosedCaptionedAudio>(Editor?.SelectedMarker);
                return audio?.ClosedCaptionsAsset is not null;
            }

            if (IsSelected(MediaSelectionType.Video))
            {
                var video = Editor?.GetEditableVideo<IClosedCaptionedVideo>(Editor?.SelectedMarker);
                return video?.ClosedCaptionsAsset is not null;
            }

            return false;
        }
    }

    public static bool HasPanel => Editor?.SelectedMarker is { HasPanel: true };

    public static bool ArePreviewCommandsAvailable =>
        IsNotInMode(
            ThreeSixtyDegreeMediaEditorMode.Blocked,
            ThreeSixtyDegreeMediaEditorMode.InsertingHotspot,
            ThreeSixtyDegreeMediaEditorMode.InsertingMarker,
            ThreeSixtyDegreeMediaEditorMode.SettingCropImageMedia,
            ThreeSixtyDegreeMediaEditorMode.SettingInitialCameraAngle);

    public static bool IsSaveAndCloseAvailable => ArePreviewCommandsAvailable;

    public static bool AreClipboardCommandsEnabled
    {
        get
        {
            // Clipboard commands are off while media is showing, or while the embedded browser has
            // focus and media is selected. Otherwise they are allowed in Default or EditingText
            // mode with no selection rule.
            if (!IsInThreeSixtyDegreeEditor) return false;
            var isBrowserFocused = Editor?.IsBrowserFocused ?? false;
            if (IsMediaShowing || (isBrowserFocused && IsMediaSelected)) return false;

            return AreModeCommandsEnabled(
                Requires.None,
                ThreeSixtyDegreeMediaEditorMode.Default,
                ThreeSixtyDegreeMediaEditorMode.EditingText);
        }
    }

    public static bool AreDefaultCommandsEnabled =>
        AreModeCommandsEnabled(
            Requires.NoMedia,
            ThreeSixtyDegreeMediaEditorMode.Default,
            ThreeSixtyDegreeMediaEditorMode.EditingText);

    public static bool AreDefaultPlusCommandsEnabled(params ThreeSixtyDegreeMediaEditorMode[] allowedModes) =>
        AreDefaultCommandsEnabled || AreModeCommandsEnabled(Requires.NoMedia, allowedModes);

    public static bool AreRequiredCommandsEnabled(Requires requires) =>
        !IsMediaShowing && AreModeCommandsEnabled(requires, default(ThreeSixtyDegreeMediaEditorMode));

    public static bool IsMode(ThreeSixtyDegreeMediaEditorMode mode) => Editor?.Mode == mode;

    public static bool IsNotInMode(params ThreeSixtyDegreeMediaEditorMode[] disallowedModes)
    {
        if (!IsInThreeSixtyDegreeEditor) return false;

        var editor = Editor;
        // The null-forgiving operator relies on IsInThreeSixtyDegreeEditor, which has just
        // required a non-null Editor. For example, if the mode is InsertingMarker and that mode is
        // in the list, IndexOf finds it and the result is false.
        return Array.IndexOf(disallowedModes, editor!.Mode) < 0;
    }

    public static bool AreModeCommandsEnabled(Requires requires, params ThreeSixtyDegreeMediaEditorMode[] allowedModes)
    {
        if (!IsInThreeSixtyDegreeEditor) return false;

        var editor = Editor;
        // The mode must appear in allowedModes, and only then is the Requires rule applied. For
        // example, Requires.NoMedia in Default mode with an image marker selected gives false,
        // because IsMediaSelected is true.
        if (editor is null || Array.IndexOf(allowedModes, editor.Mode) < 0) return false;

        return requires switch
        {
            Requires.NoMedia => !IsMediaShowing && !IsMediaSelected,
            Requires.NoMediaOrButton => !IsMediaShowing && !IsMediaSelected && !IsSelected(MediaSelectionType.Button),
            Requires.IsMediaSelected => IsMediaSelected,
            Requires.IsMediaOrButtonSelected => IsMediaSelected || IsSelected(MediaSelectionType.Button),
            Requires.IsMediaShowing => IsMediaShowing,
            Requires.IsImageSelected => IsSelected(MediaSelectionType.Image),
            Requires.IsVideoSelected => IsSelected(MediaSelectionType.Video),
            Requires.IsAudioSelected => IsSelected(MediaSelectionType.Audio),
            Requires.IsButtonSelected => IsSelected(MediaSelectionType.Button),
            Requires.HasClosedCaptions => HasClosedCaptions,
            Requires.None => true,
            _ => throw new ArgumentOutOfRangeException(nameof(requires), requires, null)
        };
    }

    public static bool IsSelected(MediaSelectionType selectionType)
    {
        return IsMarkerSelected && Editor?.Selection.MediaType == selectionType;
    }

    public static bool IsLastSelected(MediaSelectionType selectionType)
    {
        // Unlike IsSelected, this needs no current marker selection, only the editor view. It
        // compares the editor's last selected media type.
        return IsInThreeSixtyDegreeEditor && Editor!.LastMediaTypeSelected == selectionType;
    }

    public enum Requires
    {
        NoMedia,
        NoMediaOrButton,
        IsMediaSelected,
        IsMediaOrButtonSelected,
        IsMediaShowing,
        IsImageSelected,
        IsVideoSelected,
        IsAudioSelected,
        IsButtonSelected,
        HasClosedCaptions,
        None
    }
}
