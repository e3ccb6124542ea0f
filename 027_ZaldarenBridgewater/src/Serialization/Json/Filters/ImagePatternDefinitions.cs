/*
 * Builds a pattern node for bitmap fills. The single-image constructor places, rotates and offsets
 * one image. The tiled constructor scales by twice the tile factors and adds four use nodes, each
 * flipped according to the mirror type. Both constructors put the image command inside a nested
 * definitions node, and the use nodes reference it by "#" plus its id.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    [JsonNodeType(NodeType = NodeType.Pattern)]
    internal sealed class ImagePatternDefinitions : IJsonCommand
    {
        /// <summary>
        /// Four (x, y) scale factors per mirror type, one for each use node, where −1 flips that
        /// axis. Horizontal flips the second and fourth copies, vertical flips the third and
        /// fourth, and both combines the two.
        /// </summary>
        private static readonly Dictionary<eMirrorType, (int, int)[]> MirrorTransformations =
            new Dictionary<eMirrorType, (int, int)[]>
            {
                {
                    eMirrorType.none,
                    new[]
                    {
                        (1, 1),
                        (1, 1),
                        (1, 1),
                        (1, 1)
                    }
                },
                {
                    eMirrorType.horizontal,
                    new[]
                    {
                        (1, 1),
                        (-1, 1),
                        (1, 1),
                        (-1, 1)
                    }
                },
                {
                    eMirrorType.vertical,
                    new[]
                    {
                        (1, 1),
                        (1, 1),
                        (1, -1),
                        (1, -1)
                    }
                },
                {
                    eMirrorType.both,
                    new[]
                    {
                        (1, 1),
                        (-1, 1),
                        (1, -1),
                        (-1, -1)
                    }
                }
            };

        public ImagePatternDefinitions(StartBitmapFill startBitmapFill)
        {
            Id = JsonSerializationIdHelper.GenerateIdFromObjectNodeType(this);
            // Moves to X, Y, rotates by Rotation about the point (Width / 2, Height / 2), then
            // moves by Tx, Ty.
            PatternTransforms = new FilterTransform[]
            {
                new TranslateTransform(startBitmapFill.X, startBitmapFill.Y),
                // This rotates us around the center of the pattern.
                new RotateTransform(startBitmapFill.Rotation, startBitmapFill.Width / 2, startBitmapFill.Height / 2),
                new TranslateTransform(startBitmapFill.Tx, startBitmapFill.Ty)
            };

            // The use node's reference is built from this command's Id, so the definitions child
            // and the use node must share this one instance.
            var cacheEntryCommand = new AddImageJsonCommand(startBitmapFill);
            var useContainer = new SimpleUseContainer {ImageReference = "#" + cacheEntryCommand.Id};

            Children = new IJsonCommand[]
            {
                new SimpleDefinitionsContainer {Children = new[] {cacheEntryCommand}},
                useContainer
            };
        }

        public ImagePatternDefinitions(StartBitmapTileFill startBitmapTileFill)
        {
            Id = JsonSerializationIdHelper.GenerateIdFromObjectNodeType(this);
            // Tile scales are doubled, so a ScaleX of 0.5 becomes 1.
            PatternTransforms = new FilterTransform[]
            {
                new TranslateTransform(startBitmapTileFill.X, startBitmapTileFill.Y),
                new ScaleTransform(startBitmapTileFill.ScaleX * 2, startBitmapTileFill.ScaleY * 2),
                new RotateTransform(startBitmapTileFill.Rotation)
            };

            var childCommands = new List<IJsonCommand>();

            var cacheEntryCommand = new AddImageJsonCommand(startBitmapTileFill);
            childCommands.Add(new SimpleDefinitionsContainer {Children = new[] {cacheEntryCommand}});
            var imageRefenece = $"#{cacheEntryCommand.Id}";

            // The lookup throws KeyNotFoundException for a mirror type not listed in the table.
            // Each listed type adds exactly four use nodes.
            foreach (var t in MirrorTransformations[startBitmapTileFill.MirrorType])
            {
                childCommands.Add(new SimpleUseContainer
                {
                    ImageReference = imageRefenece,
                    Transforms = new[] {new ScaleTransform(t.Item1, t.Item2)}
                });
            }

            Children = childCommands;
        }

        [JsonProperty(PropertyName = "patternTransform")]
        public IEnumerable<FilterTransform> PatternTransforms { get; }

        /// <summary>
        /// Fixed, so the pattern's sizes are in the same space as the fill's coordinates.
        /// </summary>
        public string PatternUnits => "userSpaceOnUse";

        public string Id { get; }

        /// <summary>
        /// Always "image", marking the pattern as an image pattern.
        /// </summary>
        [JsonProperty(PropertyName = "data-type")]
        public string DataType => "image";

        public IEnumerable<IJsonCommand> Children { get; }

        [JsonNodeType(NodeType = NodeType.Definitions)]
        private sealed class SimpleDefinitionsContainer : IJsonCommand
        {
            public IEnumerable<IJsonCommand> Children { get; set; }
        }

        /// <summary>
        /// The single-image constructor leaves Transforms unset, and the tiled constructor gives
        /// each copy one mirror scale.
        /// </summary>
        [JsonNodeType(NodeType = NodeType.Use)]
        private sealed class SimpleUseContainer : IJsonCommand
        {
            [JsonProperty(PropertyName = "transform")]
            public IEnumerable<FilterTransform> Transforms { get; set; }

            [JsonProperty(PropertyName = "xlink:href")]
            public string ImageReference { get; set; }
        }
    }
}
