/*
 * Builds a threeSixty.json summary of a published course and writes it into the output folder
 * through the injected file system and serializer, then reports the file's path through
 * addFileAction. The summary holds the version, course id, title, thumbnail, scene titles, slide
 * ids with scene indexes and titles, player name and framed size, and stage size. The private
 * nested classes only give the serialized JSON its shape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;

namespace Zaldaren.Player;

internal static class ThreeSixtyJsonWriter
{
    private const string JsonFileName = "threeSixty.json";

    public static void WriteJson(IFileSystem fileSystem, ISerializer serializer, PlayerParts playerParts,
        string outputFolder, IEnumerable<IThreeSixtyReviewScene> scenes, IEnumerable<IThreeSixtyReviewSlide> slides,
        IPlayerContentProvider playerContentProvider, string version, string courseId, string title, string thumbnail,
        Action<string> addFileAction)
    {
        // PlayerParts is used as flags. If the ThreeSixty bit is clear, no file is written and
        // addFileAction is not called.
        if ((playerParts & PlayerParts.ThreeSixty) == 0)
        {
            return;
        }

        var jsonPath = Path.Combine(outputFolder, JsonFileName);

        // The player size includes the frame, while the stage uses the content size alone, so the
        // two entries can differ.
        var playerBounds = playerContentProvider.PlayerContent.SizeWithFrame;
        var stageBounds = playerContentProvider.PlayerContent.Size;


        // Scenes and slides are copied to arrays in input order, and each slide's SceneIndex is
        // passed through as given, not recomputed.
        var content = new ThreeSixtyJson
        {
            Version = version,
            CourseId = courseId,
            Title = title,
            Thumbnail = thumbnail,
            Scenes = scenes.Select(scene => new ThreeSixtyScene
            {
                Title = scene.Title,
            }).ToArray(),
            Slides = slides.Select(slide => new ThreeSixtySlide
            {
                Id = slide.Id,
                SceneIndex = slide.SceneIndex,
                Title = slide.Title
            }).ToArray(),

            Player = new ThreeSixtyPlayer
            {
                Name = playerContentProvider.PlayerFrameData.PlayerType,
                Width = playerBounds.Width,
                Height = playerBounds.Height
            },
            Stage = new ThreeSixtyBounds
            {
                Width = stageBounds.Width,
                Height = stageBounds.Height
            },
        };


        // The writer is disposed before the path is reported, so the file is closed when
        // addFileAction receives it.
        using (var writer = fileSystem.FileCreateText(jsonPath))
        {
            writer.Write(serializer.Serialize(content));
        }

        addFileAction(jsonPath);
    }

    private sealed class ThreeSixtyJson
    {
        public string Version { get; set; }
        public string CourseId { get; set; }
        public string Title { get; set; }
        public string Thumbnail { get; set; }
        public ThreeSixtyScene[] Scenes { get; set; }
        public ThreeSixtySlide[] Slides { get; set; }
        public ThreeSixtyBounds Player { get; set; }
        public ThreeSixtyBounds Stage { get; set; }
    }

    private sealed class ThreeSixtyScene
    {
        public string Title { get; set; }
    }

    private sealed class ThreeSixtySlide
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string SceneIndex { get; set; }
    }

    private class ThreeSixtyBounds
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>
    /// Inherits Width and Height, so the player entry serializes as a name plus a size.
    /// </summary>
    private sealed class ThreeSixtyPlayer : ThreeSixtyBounds
    {
        public string Name { get; set; }
    }
}
