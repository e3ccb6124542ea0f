namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

/// <summary>
/// Equivalent of <see cref="ThreeSixty.Model.FramerMode" />. Indicates whether Framer is able to accept and process certain messages (user input and internal messaging).
/// </summary>
public enum ThreeSixtyDegreeMediaEditorMode
{
    /// <summary>
    /// Used to block user input whilst certain internal actions are taking place. No actions should rely on this <see cref="Default"/>.
    /// </summary>
    Blocked = 6,

    /// <summary>
    /// The <see cref="Default"/> editor state. <see cref="SelectedInsertableShape"/> can be set when the current editor <see cref="ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaEditorMode"/> is set to this.
    /// </summary>
    Default = 0,

    /// <summary>
    /// The editor is in <see cref="InsertingMarker"/> state. Calling <see cref="AddMarker(string,int)"/> will add a <see cref="ThreeSixtyDegreeMediaMarker"/> to <see cref="ImageShape"/>.
    /// </summary>
    InsertingMarker = 1,

    /// <summary>
    /// The editor is in <see cref="InsertingHotspot"/> state.
    /// </summary>
    InsertingHotspot = 2,

    /// <summary>
    /// The editor is in <see cref="EditingText"/> state.
    /// </summary>
    EditingText = 3,

    /// <summary>
    /// The editor is in <see cref="SettingInitialCameraAngle"/> state. Calling <see cref="SetInitialCameraAngle"/> will switch the editor back to <see cref="Default"/> state.
    /// </summary>
    SettingInitialCameraAngle = 4,

    /// <summary>
    /// The editor is in <see cref="SettingCropImageMedia"/> state. Calling <see cref="SetCropImageMedia"/> will switch the editor back to <see cref="Default"/> state.
    /// </summary>
    SettingCropImageMedia = 5
}
