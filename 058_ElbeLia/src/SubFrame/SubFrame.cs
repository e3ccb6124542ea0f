/*
 * Abstract base for player shapes with no geometry of their own: bounds, location, size and
 * dimensions are empty or zero, and the location setter discards values. Each instance gets a new
 * Guid on construction, and its unique key is derived lazily from that Guid and then cached. Only
 * the Guid and key are serialized, so Slide is null after deserialization until assigned.
 * Subclasses supply the duration and stage objects and add timeline events through
 * AddPlayerEventsCore.
 */
using Zaldaren;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.SubFrame;

[Serializable]
public abstract class SubFrame : IPlayerShape, ISerializable
{
    private Guid guid;
    private ISlide slide;
    private string uniquekey;

    public abstract int Duration { get; }

    public abstract bwStageObject GetStageObject(IPlayerService service, bwSlideBase slide);

    protected abstract bwStageObject CreateStageObjectInstance(IPlayerService service);

    public abstract bwObjectData CreateStageObjectDataInstance(bwStageObject stageobj, IPlayerService service,
        string filename);

    protected SubFrame(ISlide slide)
    {
        Guid = Guid.NewGuid();
        Slide = slide;
    }

    /// <summary>
    /// The fields' current values, Guid.Empty and null, are passed as fallbacks; a null key is
    /// rebuilt on the next UniqueKey read.
    /// </summary>
    protected SubFrame(SerializationInfo info, StreamingContext context)
    {
        guid = Serialization.TryGetGuid(info, "guid", guid);
        uniquekey = Serialization.TryGetString(info, "uniquekey", uniquekey);
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("guid", guid);
        info.AddValue("uniquekey", uniquekey);
    }

    public Guid Guid
    {
        get { return guid; }
        private set { guid = value; }
    }

    public ISlide Slide
    {
        get { return slide; }
        set { slide = value; }
    }

    /// <summary>
    /// Built from Guid on the first read while empty, then cached, so GetObjectData writes the key
    /// once it has been read.
    /// </summary>
    public string UniqueKey
    {
        get
        {
            if (string.IsNullOrEmpty(uniquekey))
                uniquekey = CommonUtils.GetUniqueKey(Guid);
            return uniquekey;
        }
    }

    public virtual bool CanPublish => true;

    public IPlayerContainer GetParentContainer => Slide;

    protected virtual void InitializeStageObject(bwStageObject stageobj, RectangleF bounds, IPlayerService service,
        bwSlideBase slide)
    {
    }

    public virtual RectangleF Bounds => RectangleF.Empty;

    public virtual PointF Location { get => PointF.Empty; set { } }

    public virtual Size Size => Size.Empty;

    public virtual int Width => 0;

    public virtual int Height => 0;

    public virtual bool Vectored => false;

    /// <summary>
    /// For a key k the id is SubFrame_k_mc.
    /// </summary>
    protected virtual string HotLinkId
    {
        get
        {
            var key = UniqueKey;
            return $"SubFrame_{key}_mc";
        }
    }

    /// <summary>
    /// Public entry point that forwards to AddPlayerEventsCore, which does nothing unless
    /// overridden.
    /// </summary>
    public void AddPlayerEvents(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
        AddPlayerEventsCore(service, timeLine, stageObj);
    }

    protected virtual void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
    }

    void IPlayerShape.AddAnimations(IPlayerService service, bwStageObject stageObj)
    {
    }

    public void OnWrite(IPlayerService service, bwStageObject stageObj)
    {
    }

    public virtual bool AssetIsDirty(Guid assetGuid)
    {
        return false;
    }

    public virtual void UpdateForAsset(Guid assetGuid)
    {
    }

    public virtual void AddAssetReference(IAssetUsageCalculator calculator)
    {
    }
}
