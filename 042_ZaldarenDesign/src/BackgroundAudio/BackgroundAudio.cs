/*
 * Holds the project's background-audio setting: a lazily created collection of playlists and a
 * flag that turns background audio off. Asset usage counting and asset replacement are forwarded
 * to every playlist, which forwards them on to its tracks. State is persisted in two forms: an XML
 * element, which is left out entirely when there are no playlists, and a SerializationInfo
 * snapshot. Changing the flag, like the static notifier, dispatches a ReportIssues message.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.History;

namespace Zaldaren.Design.BackgroundAudio
{
    public sealed class BackgroundAudio : HistoryCollectionItem
    {
        public const string LocalName = "backgroundAudio";
        private bool noBackgroundAudio;
        private BackgroundPlaylists playlists;

        public bool NoBackgroundAudio
        {
            get => noBackgroundAudio;
            set
            {
                // Undo is registered before the field is assigned. The value is stored and
                // ReportIssues is dispatched even when it equals the current value, unlike the
                // playlist setters, which return early on no change.
                this.RegisterUndo(Properties.Resources.BackgroundAudioUndoName);
                noBackgroundAudio = value;
                ApplicationDispatcher.Messages.Dispatch(new Project.Messages.ReportIssues());
            }
        }
        /// <summary>
        /// Created on first read, so callers never see null; merely reading it leaves an empty
        /// collection in place.
        /// </summary>
        public BackgroundPlaylists Playlists => playlists ??= [];

        public BackgroundAudio() { }
        public BackgroundAudio(XElement xelement, IXContext context) : base(xelement, context) { }

        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            foreach (var item in Playlists)
                item.AddAssetReference(calculator);
        }
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            foreach (var item in Playlists)
                item.ReplaceAsset(replacementAssetInfo);
        }

        /// <summary>
        /// Called from BackgroundPlaylist's DipForSlideAudio and PauseForSlideVideo setters and
        /// from its Restore, so those changes trigger the same issue report as NoBackgroundAudio.
        /// </summary>
        internal static void NotifyAccessibilityIssueChange()
        {
            ApplicationDispatcher.Messages.Dispatch(new Project.Messages.ReportIssues());
        }

        protected override XName XName => LocalName;
        public override XElement CreateXElement(IXWriter writer)
        {
            // Returning null writes no backgroundAudio element and no feature reference, so with
            // zero playlists the noBgAudio flag is not saved either.
            if (Playlists.Count == 0)
                return null;
            writer.AddFeatureReference(ManifestFeatures.BackgroundAudio.FeatureName);
            var xelement = base.CreateXElement(writer);
            xelement.Add(Playlists.CreateXElement(writer, "playlists"),
                new XAttribute("noBgAudio", NoBackgroundAudio));
            return xelement;
        }
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // When there is no playlists child, the field is left as it was.
            if (xelement.HasElement("playlists"))
                playlists = new(xelement.Element("playlists"), context);
            // The explicit bool conversion throws ArgumentNullException if noBgAudio is absent, so
            // a backgroundAudio element must always carry it; CreateXElement always writes it.
            noBackgroundAudio = (bool)xelement.Attribute("noBgAudio");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("noBgAudio", NoBackgroundAudio);
            info.AddValue("playlists", Playlists);
        }
        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
            noBackgroundAudio = info.GetBoolean("noBgAudio");
            // A snapshot without a playlists entry is given the new empty collection passed here,
            // not null.
            playlists = info.TryGetValue("playlists", new BackgroundPlaylists());
        }
    }
}
