/*
 * Internal enum of editor message names; each member carries a camelCase StringValue, and implicit
 * numbering runs from 0 to 20 in declared order.
 */
using Zaldaren.Globalization;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model
{
    enum EditorMessages
    {
        /// <summary>
        /// AddMarker is 0; inserting a member anywhere before the end shifts every later numeric
        /// value.
        /// </summary>
        [StringValue("addMarker")]
        AddMarker,
        [StringValue("resetMode")]
        ResetMode,
        [StringValue("removeMarker")]
        RemoveMarker,
        [StringValue("selectMarker")]
        SelectMarker,
        [StringValue("updateMarker")]
        UpdateMarker,
        [StringValue("updateMarkers")]
        UpdateMarkers,
        [StringValue("batchUpdateMarkers")]
        BatchUpdateMarkers,
        [StringValue("updateText")]
        UpdateText,
        [StringValue("duplicateMarker")]
        DuplicateMarker,
        [StringValue("pasteMarker")]
        PasteMarker,
        [StringValue("setEffects")]
        SetEffects,
        /// <summary>
        /// SetInitialCameraAngle (11) and SaveInitialCameraAngle (12) are separate messages, as are
        /// SetCropImageMedia (13) and SaveCropImageMedia (14).
        /// </summary>
        [StringValue("setInitialCameraAngle")]
        SetInitialCameraAngle,
        [StringValue("saveInitialCameraAngle")]
        SaveInitialCameraAngle,
        [StringValue("setCropImageMedia")]
        SetCropImageMedia,
        [StringValue("saveCropImageMedia")]
        SaveCropImageMedia,
        [StringValue("setFocus")]
        SetFocus,
        [StringValue("showMedia")]
        ShowMedia,
        [StringValue("hideMedia")]
        HideMedia,
        /// <summary>
        /// ForceRemoveMarker is a distinct message from RemoveMarker, with value 18 versus 2.
        /// </summary>
        [StringValue("forceRemoveMarker")]
        ForceRemoveMarker,
        [StringValue("placeMarkerFromContextMenu")]
        PlaceMarkerFromContextMenu,
        [StringValue("updateEditorSettings")]
        UpdateEditorSettings
    }
}
