/*
 * Represents a bitmap fill as a reference to a separately emitted image-pattern definition. Both
 * public constructors wrap the fill command in one ImagePatternDefinitions, keep it as the only
 * definition, and set Fill to a URL built from that definition's Id, which keeps the two linked.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Zaldaren.Bridgewater.Serialization.Json.Filters;

namespace Zaldaren.Bridgewater.Serialization.Json
{
  [JsonNodeType(AlwaysSerialize = true)]
  internal sealed class BitmapFillJsonCommand : IJsonStartFillCommand, IJsonCommand, IJsonDefinitionProvider
  {
    private readonly IEnumerable<IJsonCommand> definitions;
    public string Fill { get; }

    public BitmapFillJsonCommand(StartBitmapFill startBitmapFill) : this(new ImagePatternDefinitions(startBitmapFill))
    {
    }

    public BitmapFillJsonCommand(StartBitmapTileFill startBitmapTileFill)
      : this(new ImagePatternDefinitions(startBitmapTileFill))
    {
    }
    private BitmapFillJsonCommand(ImagePatternDefinitions imagePatternDefinitions)
    {
      this.definitions = new ImagePatternDefinitions[1]
      {
        imagePatternDefinitions
      };
      this.Fill = JsonSerializationIdHelper.CreateUrlFromId(imagePatternDefinitions.Id);
    }

    public IEnumerable<IJsonCommand> GetDefinitions()
    {
      return this.definitions;
    }
  }
}
