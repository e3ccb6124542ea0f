/*
 * Supplies the localized placeholder, prompt and button texts that the editor needs while editing,
 * as one lazily created shared instance. Json.NET writes each property under the short key given
 * in its JsonProperty attribute. Every property reads its resource string at each access, so
 * nothing is cached beyond the instance itself.
 */
using System;
using Zaldaren.Design.Properties;
using Newtonsoft.Json;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal sealed class EditingTextPrompts : ThreeSixtyDegreeMediaEditorMessageData<EditingTextPrompts>
    {
        /// <summary>
        /// Lazy defers construction until Instance is first read, and its default thread-safety
        /// mode builds only one instance even when the first reads happen concurrently.
        /// </summary>
        private static readonly Lazy<EditingTextPrompts> InstanceValue = new Lazy<EditingTextPrompts>(() => new EditingTextPrompts());

        internal static EditingTextPrompts Instance => InstanceValue.Value;

        /// <summary>
        /// Private, so Instance is the only way to obtain the object.
        /// </summary>
        private EditingTextPrompts()
        { }

        /// <summary>
        /// The attribute names, not the property names, are the keys in the serialized message.
        /// Renaming a property leaves the output unchanged, but editing a name string changes the
        /// key.
        /// </summary>
        [JsonProperty("title")]
        internal string TitlePlaceholderText => Resources.ThreeSixtyDegreeMarkerTitlePlaceholderText;

        [JsonProperty("body")]
        internal string BodyPlaceholderText => Resources.ThreeSixtyDegreeMarkerBodyPlaceholderText;

        [JsonProperty("initialView")]
        internal string InitialViewPromptText => Resources.ThreeSixtyDegreeMediaInitialView;

        [JsonProperty("initialViewSet")]
        internal string InitialViewSetText => Resources.ThreeSixtyDegreeMediaInitialViewSet;

        /// <summary>
        /// Reset, cancel and done labels come in two sets, one for setting the initial camera and
        /// one for cropping, and each set has its own keys.
        /// </summary>
        [JsonProperty("initialCameraReset")]
        internal string InitialViewResetText => Resources.ThreeSixtyDegreeMediaButtonInitialCameraReset;
        [JsonProperty("initialCameraCancel")]
        internal string InitialViewCancelText => Resources.ThreeSixtyDegreeMediaButtonInitialCameraCancel;
        [JsonProperty("initialCameraDone")]
        internal string InitialViewDoneText => Resources.ThreeSixtyDegreeMediaButtonInitialCameraDone;

        [JsonProperty("cropReset")]
        internal string CropResetText => Resources.ThreeSixtyDegreeMediaButtonCropReset;
        [JsonProperty("cropCancel")]
        internal string CropCancelText => Resources.ThreeSixtyDegreeMediaButtonCropCancel;
        [JsonProperty("cropDone")]
        internal string CropDoneText => Resources.ThreeSixtyDegreeMediaButtonCropDone;

        [JsonProperty("hint")]
        internal string HotspotHintPlaceholderText => Resources.ThreeSixtyDegreeMediaHotspotHintPlaceholder;

        [JsonProperty("tooltip")]
        internal string TooltipPlaceholderText => Resources.ThreeSixtyDegreeMediaTooltipPlaceholder;

        [JsonProperty("button")]
        internal string ButtonPlaceholderText => Resources.ThreeSixtyDegreeMediaButtonPlaceholder;
    }
}
