/*
 * Turns a Quizmaker import asset into an asset in the story's asset collection and returns it. It
 * returns null when the source has no asset or when creation fails. GetAsset maps the source type
 * code to the local AssetType and then picks one of four paths: a video asset with its encoding
 * package copied over, an audio asset, a plain video asset, or a generic asset. For a generic
 * asset it first looks among the story's existing assets so the same media is not stored twice.
 * Unless an existing asset is reused, the source's file name, source, date and size are then
 * copied onto the new asset.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Video.Design;

namespace ElbeLia.Import.Quizmaker;

internal class QMAssetImporter
{
    /// <summary>
    /// Converts a QMAsset into an SLAsset and hooks it up to the story
    /// </summary>
    /// <param name="asset">The asset to convert and hook up</param>
    /// <param name="story">The story to hook this asset up to</param>
    public static IAsset GetAsset(Zaldaren.QuizmakerImport.Model.Asset asset, Story story)
    {
        // Stays null when HasAsset is false, so such a source yields null and the story's assets
        // are not touched.
        IAsset storylineAsset = null;
        if (asset.HasAsset)
        {
            // Source type codes not listed in the switch keep Generic, which sends them down the
            // find-or-create branch below.
            AssetType assetType = AssetType.Generic;
            switch (asset.AssetType)
            {
                case Zaldaren.QuizmakerImport.Model.AssetType.Generic:
                    assetType = AssetType.Generic;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.Image:
                    assetType = AssetType.Image;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.Flash:
                    assetType = AssetType.Flash; 
                    break;
                // The one renamed value in this mapping: the source AdobeReader type becomes
                // PdfReader.
                case Zaldaren.QuizmakerImport.Model.AssetType.AdobeReader:
                    assetType = AssetType.PdfReader;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.AdobeConnect:
                    assetType = AssetType.AdobeConnect;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.WebObject:
                    assetType = AssetType.WebObject;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.Wmv:
                    assetType = AssetType.Wmv;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.PowerpointAudio:
                    assetType = AssetType.PowerpointAudio;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.Atl:
                    assetType = AssetType.Atl;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.AudioPlayer:
                    assetType = AssetType.AudioPlayer;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.Mp3:
                    assetType = AssetType.Mp3;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.ZaldarenAudio:
                    assetType = AssetType.ZaldarenAudio;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.Mp4:
                    assetType = AssetType.Mp4;
                    break;
                case Zaldaren.QuizmakerImport.Model.AssetType.Video:
                    assetType = AssetType.Video;
                    break;
            }

            // This tests the runtime type, not assetType, so a VideoAsset takes this branch
            // whatever type code it carries.
            if (asset is Zaldaren.QuizmakerImport.Model.VideoAsset videoAsset)
            {
                // need to convert this to a video asset regardless if an encoding package exists or not
                VideoImportAsset videoImportAsset = new VideoImportAsset
                {
                    CompressedOnInsert = videoAsset.CompressedOnInsert,
                    InputFilePath = asset.TempFileName,
                    OutputFilePath = asset.TempFileName
                };

                // Input and output paths both name the temp file. The callback copies the original
                // size, original date and compression flag onto the mutable video asset, then
                // attaches the encoding package if the source has one.
                storylineAsset = story.Assets.CreateVideoAsset(videoImportAsset, mutableVideoAsset =>
                {
                    mutableVideoAsset.OriginalSize = videoAsset.OriginalSize;
                    mutableVideoAsset.OriginalDateModified = videoAsset.OriginalDateModified;
                    mutableVideoAsset.CompressedOnInsert = videoAsset.CompressedOnInsert;

                    HookUpEncodingPackage(mutableVideoAsset, videoAsset);
                });
            }
            else if (assetType == AssetType.Mp3 || assetType == AssetType.ZaldarenAudio || assetType == AssetType.Mp4)
            {
                // The Mp3, ZaldarenAudio and Mp4 codes all become audio assets read from the temp
                // file, tagged with the Legacy import source.
                storylineAsset = story.Assets.CreateAudioAsset(asset.TempFileName, audioSource: AudioImportSource.Legacy);
            }
            else if (assetType == AssetType.Video)
            {
                // A Video type code on an object that is not a VideoAsset has no compression flag
                // of its own, so this asset is always marked as compressed on insert.
                storylineAsset = story.Assets.CreateVideoAsset(new VideoImportAsset
                {
                    CompressedOnInsert = true,
                    InputFilePath = asset.TempFileName,
                    OutputFilePath = asset.TempFileName
                });
            }
            else
            {
                // This if statement keeps us from saving 2 identical media files and bloating our file
                storylineAsset = FindAssetByQMAsset(story, asset);
                // A match found by FindAssetByQMAsset is returned at once, so its properties are
                // not overwritten from this source asset.
                if (storylineAsset == null)
                {
                    // Any exception from CreateAsset is swallowed and leaves the result null.
                    // HookUpAssetProperties then does nothing, because null fails its
                    // IMutableAsset test, and null is returned.
                    try
                    {
                        storylineAsset = story.Assets.CreateAsset(asset.TempFileName);
                    }
                    catch
                    {
                        storylineAsset = null;
                    }
                }
                else
                    return storylineAsset;
            }

            // Reached only by newly created assets from the three creation paths above, never by a
            // reused one.
            HookUpAssetProperties(storylineAsset, asset);
        }

        return storylineAsset;
    }



    /// <summary>
    /// Copies each field of the source encoding package into a new local EncodingPackage. A source
    /// without a package leaves the video asset's package untouched. The encoder is rebuilt from
    /// its XML and is null if LoadFromXml returns something other than an Encoder. Trim and crop
    /// bounds are wrapped in a VideoTimeSlice and a VideoCroppingWindow built from the source's
    /// start/end and corner values.
    /// </summary>
    private static void HookUpEncodingPackage(IMutableVideoAsset videoAsset, Zaldaren.QuizmakerImport.Model.VideoAsset qmAsset)
    {
        Zaldaren.QuizmakerImport.Model.EncodingPackage qmPackage = qmAsset.EncodingPackage;
        if (qmPackage != null)
        {
            Zaldaren.Video.Design.EncodingPackage slPackage = new Zaldaren.Video.Design.EncodingPackage
            {
                Encoder = Zaldaren.Video.Encoding.Encoder.LoadFromXml(qmPackage.EncoderXml) as Zaldaren.Video.Encoding.Encoder,
                EncodingSetting = qmPackage.EncodingSetting,
                InputFileLocation = qmPackage.InputFileLocation,
                OutputFileLocation = qmPackage.OutputFileLocation,
                OverlayFileLocation = qmPackage.OverlayFileLocation,
                OverlayLocation = qmPackage.OverlayLocation,
                OverlayOriginalLocation = qmPackage.OverlayOriginalLocation,
                OverlaySize = qmPackage.OverlaySize,
                OverlayOriginalSize = qmPackage.OverlayOriginalSize,
                OverlayMinimumSize = qmPackage.OverlayMinimumSize,
                OverlayAlpha = qmPackage.OverlayAlpha,
                TrimEnabled = qmPackage.TrimEnabled,
                TimeSlice = new Zaldaren.Video.Encoding.VideoTimeSlice(qmPackage.TimeSliceStart, qmPackage.TimeSliceEnd),
                CropEnabled = qmPackage.CropEnabled,
                CroppingWindow = new Zaldaren.Video.Encoding.VideoCroppingWindow(qmPackage.CroppingWindowUpperLeft, qmPackage.CroppingWindowLowerRight),
                Brightness = qmPackage.Brightness,
                Contrast = qmPackage.Contrast,
                Volume = qmPackage.Volume,
                SourceVideoWidth = qmPackage.SourceVideoWidth,
                SourceVideoHeight = qmPackage.SourceVideoHeight,
                SourceVideoDuration = qmPackage.SourceVideoDuration,
                HiddenTrimMilliseconds = qmPackage.HiddenTrimMilliseconds
            };

            videoAsset.EncodingPackage = slPackage;
        }
    }

    /// <summary>
    /// Copies original file name, source, modification date and size only when the asset implements
    /// IMutableAsset. Any other asset, or null, is left as it is, without an error.
    /// </summary>
    public static void HookUpAssetProperties(IAsset asset, Zaldaren.QuizmakerImport.Model.Asset qmAsset)
    {
        if (asset is IMutableAsset slAsset)
        {
            slAsset.OriginalFilename = qmAsset.OriginalFilename;
            slAsset.Source = qmAsset.Source;
            slAsset.DateModified = qmAsset.DateModified;
            slAsset.Size = qmAsset.Size;
        }
    }


    /// <summary>
    /// Looks for a story asset that matches the source. It first looks up by temp file name. Only
    /// if that finds nothing does it scan the collection in order and return the first asset
    /// AssetsMatch accepts, or null.
    /// </summary>
    private static IAsset FindAssetByQMAsset(Story story, Zaldaren.QuizmakerImport.Model.Asset qmAsset)
    {
        IAsset existingSlAsset = story.Assets.FindAssetByFileName(qmAsset.TempFileName);

        if (existingSlAsset == null)
        {
            // we need to check the other way around, in case the temp asset doesn't exist
            // in the IAssetsCollection
            foreach (IAsset asset in story.Assets)
            {
                if (AssetsMatch(asset, qmAsset))
                    return asset;
            }
        }

        return existingSlAsset;
    }

    /// <summary>
    /// Treats two assets as the same file only when all three checks pass. A null or empty original
    /// name, or a size of zero or less, never matches, so such sources are always imported anew.
    /// Example: name a.png, size 2048 and equal dates on both sides match; the same with size 0
    /// does not.
    /// </summary>
    private static bool AssetsMatch(IAsset slAsset, Zaldaren.QuizmakerImport.Model.Asset qmAsset)
    {
        bool origFilenameMatches = !string.IsNullOrEmpty(qmAsset.OriginalFilename) &&
                                   qmAsset.OriginalFilename == slAsset.OriginalFilename;
        bool timeStampMatches = qmAsset.DateModified == slAsset.DateModified;
        bool fileSizeMatches = qmAsset.Size > 0 && qmAsset.Size == slAsset.Size;

        return origFilenameMatches && timeStampMatches && fileSizeMatches;
    }
}
