/*
 * Carries the player service, link id, key, text data and bounds used when publishing text; every
 * property is set only by the constructors.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Player;
using System.Drawing;

namespace Zaldaren.Design;

public class PublishTextArgs
{

    /// <summary>
    /// Overload for callers without bounds; it passes RectangleF.Empty.
    /// </summary>
    public PublishTextArgs(IPlayerService service, string linkId, string key, bwTextData textData) : this(service, linkId, key, textData, RectangleF.Empty)
    {
    }

    public PublishTextArgs(IPlayerService service, string linkId, string key, bwTextData textData, RectangleF bounds)
    {
        LinkId = linkId;
        Key = key;
        TextData = textData;
        Service = service;
        Bounds = bounds;
    }

    public IPlayerService Service { get; private set; }
    public string LinkId { get; private set; }
    public string Key { get; private set; }
    public bwTextData TextData { get; private set; }
    public RectangleF Bounds { get; private set; }
}
