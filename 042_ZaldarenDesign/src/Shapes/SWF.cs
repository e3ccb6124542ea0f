/*
 * Defines the shape that places a Flash movie asset on a slide and exports it for the player. An
 * insert goes through Initialize(slide, fileName), which creates the asset and then runs the
 * generic Initialize. That method names the shape, locks its aspect ratio, centres and selects it,
 * and then the asset is attached. At publish time CreateObjectDataInstance copies the asset into
 * the service's content folder once per unique key and wraps a relative URL and a pixel size in
 * player object data. The displayed name follows the asset's original file name when there is one.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes
{
    [Serializable]
    public sealed class SWF:SWFBase
    {
        public const string LocalName = "swf";
        #region Serialization

        protected override XName XName
        {
            get
            {
                return (XName)LocalName;
            }
        }

        private SWF(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        #endregion

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // Replaces the name the base Initialize has just assigned, so the shape starts with
            // the Movie resource string rather than the base's SWF one.
            name = Zaldaren.Design.Properties.Resources.Movie;
            this.LockAspectRatio = true;
            Autofit = Autofit.Maintain;
            Center();
            SelectOnly(ShapeSelectionReason.Added);
        }
        /// <summary>
        /// Entry point for inserting a file: the asset is created in the slide's project from
        /// fileName before the shape is initialised, and a null name throws before any asset
        /// exists.
        /// </summary>
        internal void Initialize(ISlideBase slide, string fileName)
        {
            if (fileName is null)
                throw new ArgumentNullException(nameof(fileName));

            //create the picture asset and set reference to picture
            var asset = slide.Project.Assets.CreateAsset(fileName);

            //position in center of slide
            Initialize(slide, asset);
        }

        private void Initialize(ISlideBase slide, IAsset asset)
        {
            if (asset is null)
                throw new ArgumentNullException(nameof(asset));
            // Runs the general Initialize first, then attaches the asset and centres and selects
            // again with the asset in place.
            Initialize(slide);

            this.Asset = asset;

            //position in center of slide
            Center();

            SelectOnly(ShapeSelectionReason.Added);
        }

        public SWF()
        {

        }

        public SWF(XElement xelement, IXContext context):base(xelement, context)
        {

        }

        protected override StockImages TimeLayerIconType
        {
            get
            {
                return StockImages.VideoFileFormat;
            }
        }

        /// <summary>
        /// Shows the asset's original file name without its folder, e.g. C:\media\intro.swf gives
        /// intro.swf; with no asset or an empty original name it falls back to the stored name.
        /// </summary>
        public override string Name
        {
            get
            {
                var audioAsset = this.Asset;
                if (audioAsset is not null && !string.IsNullOrEmpty(audioAsset.OriginalFilename))
                    return Path.GetFileName(audioAsset.OriginalFilename);
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        protected override Type LayerType => typeof(SWFLayer);

        protected override bwObjectData CreateObjectDataInstance(Publish.Player.ObjectDataEventArgs2 e)
        {

            // The file name is keyed by the asset's unique key, so publishing the same asset again
            // finds the existing file and skips rewriting it.
            var swfFilename = "swf_" + this.Asset.UniqueKey + ".swf";
            var filename = Path.Combine(e.Service.ContentFolder, swfFilename);

            if (!File.Exists(filename))
                Asset.SaveAssetToFile(filename);
            
            // The URL is relative to the published content folder name, and the shape's size is
            // truncated to whole pixels, e.g. 320.8 becomes 320.
            var asset = new bwSwfData(GetAltText(e.Service, out _),string.Empty)
            {
               Asset = new bwAsset(bwAssetType.Swf, null)
                {
                    Url = e.Service.ContentFolderName + "/" + swfFilename,
                    Width = (int)base.Width,
                    Height = (int)base.Height,
                }
            };


            var data = new bwObjectData
            {
                SwfData = asset
            };

            return data;
        }
    }
}
