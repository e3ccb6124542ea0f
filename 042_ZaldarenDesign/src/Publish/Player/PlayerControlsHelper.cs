/*
 * Builds player control states from IPlayerData in two forms: a preview layout serialized as JSON
 * or XML, and a set of controls added to a frame container for one slide. Both routes ask
 * playerData.GetControlState for each control, passing a name, optional slide navigation data and
 * a default. The preview passes null slide data and fixed defaults. AddControlsToFrame passes the
 * slide's data and uses the slide's flags as defaults, falling back to the caller's defaults when
 * there is no slide data.
 */
using System.IO;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Zaldaren.Model.Player;
using Zaldaren.Xml;
using Newtonsoft.Json;

namespace Zaldaren.Design.Publish.Player
{
    internal sealed class PlayerControlsHelper
    {
        /// <summary>
        /// Shared by every method. It is stored without a null check, so a null value fails only at
        /// first use.
        /// </summary>
        private readonly IPlayerData playerData;

        public PlayerControlsHelper(IPlayerData playerData)
        {
            this.playerData = playerData;
        }

        /// <summary>
        /// Builds a fresh layout on each call, with a new GUID name, and writes it through the
        /// converter's WriteJson directly rather than serializer.Serialize. The writer is disposed
        /// before the builder is read.
        /// </summary>
        public string GetControlLayoutJson()
        {
            var layout = GetControlLayout();
            var jsonConverter = new bwControlLayoutJsonConverter();
            var serializer = new JsonSerializer();
            var json = new System.Text.StringBuilder();
            using (var jsonWriter = new JsonTextWriter(new StringWriter(json)))
            {
                jsonConverter.WriteJson(jsonWriter, layout, serializer);
            }
            return json.ToString();
        }

        public string GetControlLayoutXml()
        {
            return XmlHelper.CreateXmlFragment(GetControlLayout());
        }

        /// <summary>
        /// Controls are added in the order listed, and that order is the order the layout holds
        /// them in. Unlike the frame path, this layout has no finish, swipe gestures or close_btn.
        /// </summary>
        private PreviewControlLayout GetControlLayout()
        {
            var container = new PreviewControlLayout(System.Guid.NewGuid().ToString());
            container.AddControl(new bwControl("volume", playerData.GetControlState("volume", null, true)));
            container.AddControl(new bwControl("seekbar", playerData.GetControlState("seekbar", null, false)));
            container.AddControl(new bwControl("replay", playerData.GetControlState("replay", null, false)));
            container.AddControl(new bwControl("pauseplay", playerData.GetControlState("pauseplay", null, false)));
            container.AddControl(new bwControl("logo", playerData.GetControlState("logo", null, true)));
            container.AddControl(new bwControl("fullScreenToggle", playerData.GetControlState("fullScreenToggle", null, false)));
            container.AddControl(new bwControl("playbackSpeedControl", playerData.GetControlState("playbackSpeedControl", null, false)));
            // These four are fixed values that never consult playerData: previous and next are
            // always on, submit and submitall always off.
            container.AddControl(new bwControl("previous", true));
            container.AddControl(new bwControl("next", true));
            container.AddControl(new bwControl("submit", false));
            container.AddControl(new bwControl("submitall", false));
            bwControl resources = new bwControl("resources", playerData.GetControlState("resources", null, defaultValue: true));
            container.AddControl(resources);
            bwControl glossary = new bwControl("glossary", playerData.GetControlState("glossary", null, false));
            container.AddControl(glossary);
            bwControl transcript = new bwControl("transcript", playerData.GetControlState("transcript", null, false));
            container.AddControl(transcript);

            // search is added as a child of outline, not of the container.
            bwControl outline = new bwControl("outline", playerData.GetControlState("outline", null, defaultValue: true));
            outline.AddControl(new bwControl("search", playerData.GetControlState("search", null, false)));
            container.AddControl(outline);
            // closed_captions is read straight from ShowClosedCaptionsControl instead of
            // GetControlState.
            container.AddControl(new bwControl("closed_captions", playerData.ShowClosedCaptionsControl));

            return container;
        }

        public void AddControlsToFrame(IFrameControlContainer container, ISlideNavigationData data, bool defaultprev, bool defaultnext, bool defaultsubmit, bool defaultfinish, bool defaultsubmitall, bool defaultLightboxCloseButton)
        {
            // volume ignores the slide and always passes null data with default true.
            var volume = playerData.GetControlState("volume", null, true);
            // With slide data the slide's flag is the default; with none the default is false. So
            // a null data with no stored state gives a seekbar that is off.
            var seekbar = playerData.GetControlState("seekbar", data, data?.SeekBar ?? false);
            var replay = playerData.GetControlState("replay", data, data?.ReplayButton ?? false);
            var playpause = playerData.GetControlState("pauseplay", data, data?.PlayPauseButton ?? false);
            var logo = playerData.GetControlState("logo", data, data?.Logo ?? true);

            container.AddControl("volume", volume);
            container.AddControl("seekbar", seekbar);
            container.AddControl("replay", replay);
            container.AddControl("pauseplay", playpause);
            container.AddControl("logo", logo);

            // previous, next and the two swipe gestures do not consult playerData; each takes the
            // slide's flag or, with no data, the caller's defaultprev or defaultnext.
            container.AddControl("previous", data?.PreviousButton ?? defaultprev);
            container.AddControl("next", data?.NextButton ?? defaultnext);
            //Gestures
            container.AddControl("swipeleft", data?.PreviousGesture ?? defaultprev);
            container.AddControl("swiperight", data?.NextGesture ?? defaultnext);

            // These two pass the slide data but always default to false, whatever the slide's
            // flags.
            var animatedToggle = playerData.GetControlState("fullScreenToggle", data, false);
            var playbackSpeedControl = playerData.GetControlState("playbackSpeedControl", data, false);
            container.AddControl("fullScreenToggle", animatedToggle);
            container.AddControl("playbackSpeedControl", playbackSpeedControl);

            // These take the slide's flag or the caller's default, as previous and next do; finish
            // appears only in this path.
            container.AddControl("submit", data?.SubmitButton ?? defaultsubmit);
            container.AddControl("finish", data?.FinishButton ?? defaultfinish);
            container.AddControl("submitall", data?.SubmitAllButton ?? defaultsubmitall);

            var resources = playerData.GetControlState("resources", data, data?.ResourcesTab ?? true);
            bool glossary = playerData.GetControlState("glossary", data, data?.GlossaryTab ?? false);
            // The transcript control defaults from the slide's NotesTab flag.
            bool transcript = playerData.GetControlState("transcript", data, data?.NotesTab ?? false);
            var outline = playerData.GetControlState("outline", data, data?.MenuTab ?? true);
            // search passes null data, so slide settings never change its default.
            var search = playerData.GetControlState("search", null, false);
            container.AddControl("resources", resources);
            container.AddControl("glossary", glossary);
            container.AddControl("transcript", transcript);
            // search is added on the value returned by adding outline, not on container, matching
            // the preview layout, where search is a child of outline.
            container.AddControl("outline", outline).AddControl("search", search);
            // The lightbox close button exists only in the frame path and never consults
            // playerData.
            container.AddControl("close_btn", data?.LightBoxCloseButton ?? defaultLightboxCloseButton);
        }
    }
}
