/*
 * Builds the JSON node for an image from one of three player commands. Every public constructor
 * chains to the four-argument one first. That constructor stores the source command's Id as
 * OriginalImageId and generates a fresh Id for this node. Each wrapper constructor's body then
 * runs and adds the scale transform and, for fills, the pattern settings.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Zaldaren.Bridgewater.Serialization.Json.Filters;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json
{
  [JsonNodeType(NodeType = NodeType.Image, UniqueElement = true)]
  internal sealed class AddImageJsonCommand : IJsonCommand
  {
    [JsonProperty(PropertyName = "transform")]
    public IEnumerable<FilterTransform> Transforms { get; }
    public string Id { get; }
    [JsonProperty(PropertyName = "data-original-image")]
    public string OriginalImageId { get; }
    public float X { get; }
    public float Y { get; }
    public bool? PatternImage { get; }
    [JsonConverter(typeof(IntAlphaPropertyConverter))]
    public int Opacity { get; }
    public string PreserveAspectRatio { get; }
    /// <summary>
    /// Position is divided by scale so that applying the scale transform to the stored position
    /// restores it. For example, X = 100 with ScaleX = 2 is stored as 50, and the ×2 transform puts
    /// it back at 100. A zero scale gives an infinite or NaN float rather than an exception.
    /// </summary>
    public AddImageJsonCommand(AddImage addImage)
      : this(addImage.Id, addImage.X / addImage.ScaleX, addImage.Y / addImage.ScaleY, addImage.Alpha)
    {
      this.Transforms = new ScaleTransform[1]
      {
        new ScaleTransform((double)addImage.ScaleX, (double)addImage.ScaleY)
      };
    }
    public AddImageJsonCommand(StartBitmapFill startBitmapFill)
      : this(startBitmapFill.Id, 0.0f, 0.0f, startBitmapFill.Alpha)
    {
      this.PatternImage = new bool?(true);
      this.PreserveAspectRatio = "none";
      this.Transforms = new PreciseScaleTransform[1]
      {
        new PreciseScaleTransform(startBitmapFill.ScaleX, startBitmapFill.ScaleY)
      };
    }
    /// <summary>
    /// Unlike the bitmap-fill constructor, this ignores the fill's own scale, always uses a fixed
    /// 0.5 scale, and leaves PreserveAspectRatio unset.
    /// </summary>
    public AddImageJsonCommand(StartBitmapTileFill startBitmapTileFill) : this(startBitmapTileFill.Id, 0.0f, 0.0f, startBitmapTileFill.Alpha)
    {
      PatternImage = new bool?(true);
      Transforms = new ScaleTransform[1]
      {
        new ScaleTransform(0.5)
      };
    }
    public AddImageJsonCommand(string originalImageId, float x, float y, int opacity)
    {
      this.Id = JsonSerializationIdHelper.GenerateIdFromObjectNodeType(this);
      this.OriginalImageId = originalImageId;
      this.X = x;
      this.Y = y;
      this.Opacity = opacity;
    }
  }
}
