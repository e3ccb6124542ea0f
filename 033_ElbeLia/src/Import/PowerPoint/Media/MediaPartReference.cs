/*
 * Holds the relationship IDs through which a picture, SVG, video or audio shape points to its
 * media part, either embedded or linked. Factory methods read the IDs from blips, or from a
 * shape's media element with a fallback to its video or audio file link. The private constructor
 * rejects any reference that has neither ID.
 */
using System;
using System.Linq;
using ElbeLia.Import.PowerPoint.OpenXml;

namespace ElbeLia.Import.PowerPoint.Media
{
    internal class MediaPartReference
    {
        /// <summary>
        /// The blip's Embed and Link attributes are passed straight through; if both are absent the
        /// constructor throws ArgumentException.
        /// </summary>
        public static MediaPartReference FromBlip(DocumentFormat.OpenXml.Drawing.Blip blip)
        {
            return new MediaPartReference(blip.Embed, blip.Link);
        }

        public static MediaPartReference FromSvgBlip(DocumentFormat.OpenXml.Office2019.Drawing.SVG.SVGBlip svgBlip)
        {
            return new MediaPartReference(svgBlip.Embed, svgBlip.Link);
        }

        public static MediaPartReference FromShapelikeVideo(Shapes.Shapelike shapelike)
        {
            if (shapelike == null)
            {
                throw new NullReferenceException("shapelike");
            }

            string embedPartId = null;
            string linkPartId = null;

            // The Office 2010 media element under the picture's application properties is
            // preferred, and it can carry both an embed and a link ID.
            DocumentFormat.OpenXml.Office2010.PowerPoint.Media media = shapelike.AsPicture?.NonVisualPictureProperties?.ApplicationNonVisualDrawingProperties?.Descendants<DocumentFormat.OpenXml.Office2010.PowerPoint.Media>().FirstOrDefault();
            if (media != null)
            {
                embedPartId = media.Embed.Nullable();
                linkPartId = media.Link.Nullable();
            }
            else
            {
                // Without that element only a linked video file can be used. A missing link, or
                // the literal text NULL in any letter case, is logged and yields null instead of a
                // reference.
                string id = shapelike.VideoFromFile?.Link.Nullable();
                if (id == null || String.Equals(id, "NULL", StringComparison.OrdinalIgnoreCase))
                {
                    PowerPointImportLog.AssertFail("Cannot get video part ID");
                    return null;
                }

                linkPartId = id;
            }

            return new MediaPartReference(embedPartId, linkPartId);
        }

        public static MediaPartReference FromShapelikeAudio(Shapes.Shapelike shapelike)
        {
            if (shapelike == null)
            {
                throw new NullReferenceException("shapelike");
            }

            string embedPartId = null;
            string linkPartId = null;

            // Same lookup as for video: the media element is preferred when present.
            DocumentFormat.OpenXml.Office2010.PowerPoint.Media media = shapelike.AsPicture?.NonVisualPictureProperties?.ApplicationNonVisualDrawingProperties?.Descendants<DocumentFormat.OpenXml.Office2010.PowerPoint.Media>().FirstOrDefault();
            if (media != null)
            {
                embedPartId = media.Embed.Nullable();
                linkPartId = media.Link.Nullable();
            }
            else
            {
                // Here only a missing link counts as failure; any link text that is present is
                // used as the ID.
                string id = shapelike.AudioFromFile?.Link.Nullable();
                if (id == null)
                {
                    PowerPointImportLog.AssertFail("Cannot get audio part ID");
                    return null;
                }

                linkPartId = id;
            }

            return new MediaPartReference(embedPartId, linkPartId);
        }

        public string EmbedPartId { get; }

        public string LinkPartId { get; }

        /// <summary>
        /// At least one ID is required. When an embed ID exists, the link ID is discarded, so
        /// LinkPartId is non-null only for purely linked media.
        /// </summary>
        private MediaPartReference(string embedPartId, string linkPartId)
        {
            if (embedPartId == null && linkPartId == null)
            {
                throw new ArgumentException("No part ID");
            }

            EmbedPartId = embedPartId;

            if (embedPartId == null)
            {
                LinkPartId = linkPartId;
            }
        }
    }
}
