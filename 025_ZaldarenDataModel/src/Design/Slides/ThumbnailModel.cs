/*
 * Thumbnail leaf that keeps an image alongside its XML attributes. Reading pulls the image from a
 * media part named after its Guid. Writing to a file stores the image once under that name and
 * records a media reference to it.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Design.Slides
{
    [Schema("thumbProv")]
    public class ThumbnailModel : ModelLeafElement
    {
        /// <summary>
        /// A new Guid is created for each instance, so new thumbnails get different media part
        /// names.
        /// </summary>
        [Schema("g")]
        public GuidValue Guid { get; set; } = System.Guid.NewGuid();

        [Schema("sz")]
        public Int32Value PreferredSize { get; set; } = 0;

        public Image Thumbnail { get; set; }

        public string ThumbnailTargetName => "R" + Guid.Value.UniqueKey() + ".jpg";

        protected internal override void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext context = null)
        {
            base.ReadXElement(element, context);
            var mediaDataPart = context?.GetMediaDataPart(ThumbnailTargetName);
            if (mediaDataPart != null)
                Thumbnail = mediaDataPart.GetImage();
        }

        /// <summary>
        /// Saving happens only when there is an image and a writer that is writing to a file. An
        /// existing part with the same name is reused, but the reference is added on every call.
        /// Images for which HasTransparency(0) is true are saved as PNG and all others through
        /// SaveImageAsJpg; both use the Jpeg part type and the .jpg name.
        /// </summary>
        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            if (Thumbnail != null && writer != null && writer.IsWritingToFile())
            {
                if (!writer.Context.MediaDataPartExists(ThumbnailTargetName))
                {
                    using (var stream = writer.AddMediaDataPart(Zaldaren.Package.MediaDataPartType.Jpeg, ThumbnailTargetName).Write())
                    {
                        if (Thumbnail.HasTransparency(0))
                            Thumbnail.Save(stream, ImageFormat.Png);
                        else
                            Thumbnail.SaveImageAsJpg(stream, 75L);
                    }
                }

                writer.AddMediaReference(ThumbnailTargetName);
            }

            return base.CreateXElement(writer);
        }
        protected override ModelElement CloneModel(bool deep) => CloneModel<ThumbnailModel>(deep);
    }
}
