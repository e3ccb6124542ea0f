/*
 * Adds an animated marker to a vector shape for any value other than None. With Swf output, the
 * stock animation SWF is written once into the content folder and registered, then added as a
 * 40×40 Flash image placed near the shape's centre. Fill and line style are started whether or not
 * Swf is on. SaveToFolder maps Bullseye and Glow to fixed file names, reuses an existing file and
 * returns an empty string for other values.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.DataModel.Enums;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Xml;
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish
{
    public static class MarkerAnimationSwf
    {

        private const int SwfWidthPixels = 40;
        private const int SwfHeightPixels = 40;
        private const string SwirlSwfFileName = "_swirl.swf";
        private const string GlowSwfFileName = "_glow.swf";

        public static void Publish(IPlayerService playerService, MarkerAnimation markerAnimation, bwVectorShape bwVectorShape, bwVectorData bwVectorData, SizeF shapeSize)
        {
            if (markerAnimation != MarkerAnimation.None)
            {
                if (playerService.Swf)
                {
                    // The returned path is used both for registration and to build the
                    // content-relative path, joined with a forward slash.
                    var filePath = SaveToFolder(playerService.ContentFolder, markerAnimation);
                    playerService.AddFile(filePath);
                    var swfFileRelatvePath = playerService.ContentFolderName + "/" + Path.GetFileName(filePath);
                    var swfImageData = bwVectorShape.AddImage(swfFileRelatvePath, swfFileRelatvePath, swfFileRelatvePath, SwfWidthPixels, SwfHeightPixels, eImageDataType.FlashObject);
                    if (swfImageData.Asset != null)
                    {
                        // File size is recorded only when the image has an asset; a size that
                        // cannot be read counts as 0.
                        swfImageData.Asset.FileSize = FileHelper.GetFileSizeSafe(filePath).GetValueOrDefault();
                    }
                    // Centres the 40×40 SWF in the shape and shifts it by -2 on x and +2 on y,
                    // e.g. a 100×60 shape gives x = 28, y = 12; Math.Abs keeps negative sizes from
                    // moving it.
                    bwVectorData.AddImage(swfImageData.Id, ((Math.Abs(shapeSize.Width) - SwfWidthPixels) / 2) - 2, ((Math.Abs(shapeSize.Height) - SwfHeightPixels) / 2) + 2, 1f, 1f, 100, false);
                }
                bwVectorData.StartFill();
                bwVectorData.SetLineStyle();
            }
        }

        /// <summary>
        /// An existing file is kept, so repeated calls in one publish write each animation only
        /// once.
        /// </summary>
        public static string SaveToFolder(string folderPath, MarkerAnimation markerAnimation)
        {
            if (markerAnimation == MarkerAnimation.Bullseye)
            {
                var markerSwfFilePath = Path.Combine(folderPath, SwirlSwfFileName);
                if (!File.Exists(markerSwfFilePath))
                {
                    using (var stream = StockResources.GetSwfStream(StockSwfs.BullseyeAnimation))
                    {
                        using (var output = File.Create(markerSwfFilePath))
                        {
                            StreamHelper.Copy(stream, output);
                        }
                    }
                }
                return markerSwfFilePath;
            }
            else if (markerAnimation == MarkerAnimation.Glow)
            {
                var markerSwfFilePath = Path.Combine(folderPath, GlowSwfFileName);
                if (!File.Exists(markerSwfFilePath))
                {
                    using (var stream = StockResources.GetSwfStream(StockSwfs.GlowAnimation))
                    {
                        using (var output = File.Create(markerSwfFilePath))
                        {
                            StreamHelper.Copy(stream, output);
                        }
                    }
                }
                return markerSwfFilePath;
            }
            return string.Empty;
        }
    }
}
