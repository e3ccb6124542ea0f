/*
 * Reads a video shape's tags into a description of the video and resolves where its media and
 * thumbnail were unpacked from the .ppta. The VIDEO_ID tag and a known source type are required,
 * and each throws when absent. The id is mapped through PptaHelper.PptaIdFolderName to the folder
 * videos/<short id> under the unpacked content path. A local video must have its media file in
 * that folder, under either the tagged name or a shortened 8.3-style form, and other tags fall
 * back to fixed defaults when missing.
 */
using System;
using System.IO;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Shapes;

namespace ElbeLia.Import.PowerPoint.Studio;

internal sealed class VideoObjectImport
{
    public string Id { get; }
    public string VideoTitle { get; }
    public string AltText { get; }
    public PlayMovie PlayMovie { get; }
    public VideoSourceType VideoSourceType { get; }
    public bool ThumbnailIsPlaceholder { get; }
    public string SourceFilePathAndNameOrEmbedHtml { get; }
    public string VideoPptaContentFilePathAndName { get; }
    public string ThumbnailPptaContentFilePathAndName { get; }
    public bool Player { get; }
    public bool ShowControls { get; }
    public float LayerTiming { get; }
    public int MovieDuration { get; }
    public bool CompressOnInsert { get; }
    public bool CompressOnPublish { get; }

    public VideoObjectImport(string pptaContentPath, Shapelike shapelike)
    {
        Id = shapelike.Tags.String("VIDEO_ID");
        if (Id == null)
        {
            throw new Exception("Cannot get 'VIDEO_ID' tag");
        }

        VideoTitle = shapelike.Tags.String("VIDEO_TITLE");
        AltText = (shapelike.Description ?? "");

        ThumbnailIsPlaceholder = shapelike.Tags.Bool("THUMBNAIL_IS_PLACEHOLDER") ?? false;
        string container = shapelike.Tags.TrimmedLowerString("CONTAINER");
        // Only a CONTAINER of "inplayer" waits for a click; any other value, including a missing
        // tag, plays automatically.
        PlayMovie = container == "inplayer" ? Zaldaren.Enums.PlayMovie.WhenClicked : Zaldaren.Enums.PlayMovie.Automatically;

        string sourceType = shapelike.Tags.TrimmedLowerString("VIDEO_SOURCE_TYPE");
        // An unrecognised or missing source type maps to null and throws below.
        VideoSourceType? videoSourceType = sourceType switch
        {
            "local" => VideoSourceType.Local,
            "youtube" => VideoSourceType.YouTube,
            "screenr" => VideoSourceType.Screenr,
            "online" => VideoSourceType.Online,
            _ => null,
        };
        if (videoSourceType is null)
        {
            throw new Exception("Invalid source type text");
        }

        VideoSourceType = videoSourceType.GetValueOrDefault();

        // Computed for every source type, so an id shorter than six characters throws even for
        // online or YouTube videos.
        string idMappedVideoFolderName = PptaHelper.PptaIdFolderName(Id);

        if (VideoSourceType == VideoSourceType.Local)
        {
            // SWF_MOVIE_PATH takes precedence; if neither tag is present, Path.Combine throws on
            // the null name.
            string localFileName = shapelike.Tags.String("SWF_MOVIE_PATH") ?? shapelike.Tags.String("SWF_MOVIE_PATH_ORIGINAL");
            string localFilePathAndName = Path.Combine(pptaContentPath, "videos", idMappedVideoFolderName, localFileName);
            if (!File.Exists(localFilePathAndName))
            {
                // PowerPoint 2013 (& maybe other versions) seems to mess up the local file name (ps2000736)
                // and store the path inside the .ppta compound file as iso9660 8.3 format.
                // I see two tags (SWF_MOVIE_PATH and SWF_MOVIE_PATH_ORIGINAL) in slides which both store a path like:
                // file:///T|/source_videos/192K.mp4
                // This is actually pointing to path:
                // file:///260582C1-6510-Storyline-Generated-files/source_videos/192Kbps.mpeg4
                // and in the PPTA compound file, the file is physically named 192K.mp4
                // So we fake the iso9660 8.3 conversion. Actually from what I observed, PowerPoint doesn't go above 6 characters (because of potential name clashes).
                // I saw the following code in Storyline 360 video importer:
                // videofile = videofile.replace(/[^-_~0-9^&$%#!(){}'@`_~a-zA-Z ]/g, '').toUpperCase();
                string fakeDosPathAndName = FakeDosPathAndName(localFilePathAndName);
                // If neither the tagged name nor its shortened form exists, the import fails;
                // VideoPptaContentFilePathAndName is set only for local videos.
                if (File.Exists(fakeDosPathAndName))
                {
                    localFilePathAndName = fakeDosPathAndName;
                }
                else
                {
                    throw new Exception("Cannot get video file");
                }
            }

            VideoPptaContentFilePathAndName = localFilePathAndName;

            // Rewrites only the file name and extension and keeps the directory. For example, "my
            // video file.mp4" becomes MYVIDEOFILE, which is over eight characters and is cut to
            // MYVIDE~1, giving MYVIDE~1.MP4; names of eight or fewer kept characters keep their
            // full length.
            static string FakeDosPathAndName(string pathAndName)
            {
                static string DosCharacters(string text)
                {
                    const string validCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789$%'-_@~`!()^#&";
                    // Uppercases the text, then drops every character outside the allowed set,
                    // such as spaces and dots.
                    return new string(Array.FindAll(text.ToUpperInvariant().ToCharArray(), character => validCharacters.IndexOf(character) >= 0));
                }

                string name = DosCharacters(Path.GetFileNameWithoutExtension(pathAndName));
                if (name.Length > 8)
                {
                    name = name[..6] + "~1";
                }

                string extension = DosCharacters(Path.GetExtension(pathAndName).TrimStart('.'));
                // The extension is cut to three characters, so mpeg4 becomes MPE; an extension
                // with no allowed characters leaves the name with no dot.
                if (extension.Length > 3)
                {
                    extension = extension[..3];
                }

                string path = Path.GetDirectoryName(pathAndName);
                if (path == null)
                {
                    path = "";
                }

                string fileName = string.IsNullOrEmpty(extension) ? name : name + "." + extension;
                return Path.Combine(path, fileName);
            }
        }

        // The thumbnail is optional for every source type, and its property stays null when
        // thumbnail.png is absent.
        string localThumbnailFilePathAndName = Path.Combine(pptaContentPath, "videos", idMappedVideoFolderName, "thumbnail.png");
        if (File.Exists(localThumbnailFilePathAndName))
        {
            ThumbnailPptaContentFilePathAndName = localThumbnailFilePathAndName;
        }

        SourceFilePathAndNameOrEmbedHtml = shapelike.Tags.String("SWF_MOVIE_PATH_SOURCE");
        // Defaults for missing tags: player and compress-on-publish on, controls and
        // compress-on-insert off, timing and duration zero.
        Player = shapelike.Tags.YesNoBool("ART_PLAYER") ?? true;
        ShowControls = shapelike.Tags.Bool("VIDEO_SHOW_CONTROLS") ?? false;
        LayerTiming = shapelike.Tags.Float("ZALDAREN_LAYER_TIMING") ?? 0.0f;
        MovieDuration = shapelike.Tags.Int("SWF_MOVIE_DURATION") ?? 0;
        CompressOnInsert = shapelike.Tags.Bool("VIDEO_COMPRESSED_ON_IMPORT") ?? false;
        CompressOnPublish = shapelike.Tags.Bool("VIDEO_COMPRESS_ON_PUBLISH") ?? true;
    }
}
