/*
 * Marker variant of sound-from-file. AddSound stores the chosen audio in
 * exFormatterContext.MarkerAudioAsset and attaches the closed captions to each marker shape. It
 * returns null instead of a sound shape. Multiple selection is disallowed.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using System.Linq;
using Zaldaren.Design.Shapes;
using ElbeLia.Design.UI.Ribbon;
using ResourcesRes = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerSoundFromFile : RibbonSoundFromFileCommand
    {
        private RibbonMarkerSoundFromFile()
        {
        }

        public override string ToolTipTitle => ResourcesRes.InsertMarkerSoundFromFileToolTip;

        protected override bool AllowMultiSelect => false;

        protected override ISound? AddSound(IAudioAsset asset)
        {
            exFormatterContext.MarkerAudioAsset = asset;

            // OfType filters the context's shapes, so only marker shapes receive captions; with no
            // markers, only the asset is stored.
            foreach (var markerShape in exFormatterContext.Shapes.OfType<IMarkerShape>())
            {
                AddClosedCaptionsFile(asset, markerShape);
            }

            return null;
        }
    }
}
