using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// An audio or video asset: besides the media it carries the closed captions asset linked by Guid,
/// whether it has or cannot have captions, and the word timings of its speech.
/// </summary>
[Serializable]
internal abstract class MediaAsset : Asset, IMediaAsset, IMutableMediaAsset
{
    private static class SerializationConstants
    {
        public const string HasClosedCaptions = "hasCC";
        public const string IsUncaptionable = "uncaptionable";
        public const string ClosedCaptionsAssetGuid = "ccGuid";
        public const string WordTimings = "wordTimings";
        public const string WordTiming = "w";
    }

    private bool hasClosedCaptions;
    private bool isUncaptionable;
    private Guid closedCaptionsAssetGuid = Guid.Empty;
    private WordTiming[] wordTimings;

    [NonSerialized]
    private IAsset closedCaptionsAsset;

    protected MediaAsset()
    {
    }

    protected MediaAsset(MediaAsset other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        hasClosedCaptions = other.hasClosedCaptions;
        isUncaptionable = other.isUncaptionable;
        closedCaptionsAssetGuid = other.closedCaptionsAssetGuid;
        wordTimings = other.wordTimings?.ToArray();
    }

    protected MediaAsset(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected MediaAsset(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public bool HasClosedCaptions
    {
        get => hasClosedCaptions;
        set => hasClosedCaptions = value;
    }

    public bool IsUncaptionable
    {
        get => isUncaptionable;
        set => isUncaptionable = value;
    }

    public Guid ClosedCaptionsAssetGuid
    {
        get => closedCaptionsAssetGuid;
        set
        {
            if (closedCaptionsAssetGuid == value) return;
            closedCaptionsAssetGuid = value;
            closedCaptionsAsset = null;
        }
    }

    /// <summary>
    /// The captions asset, found in the project's assets by its Guid on first use. Setting it
    /// links it by its Guid.
    /// </summary>
    public IAsset ClosedCaptionsAsset
    {
        get
        {
            if (closedCaptionsAsset == null && closedCaptionsAssetGuid != Guid.Empty)
            {
                closedCaptionsAsset = ProjectProvider.Current?.Assets?.FindAsset(closedCaptionsAssetGuid);
            }

            return closedCaptionsAsset;
        }
        set
        {
            closedCaptionsAsset = value;
            closedCaptionsAssetGuid = value?.Guid ?? Guid.Empty;
            hasClosedCaptions = value != null;
        }
    }

    public WordTiming[] WordTimings
    {
        get => wordTimings;
        set => wordTimings = value;
    }

    public IAsset GetClosedCaptionsForAsset() => ClosedCaptionsAsset;

    /// <summary>
    /// The captions asset is used wherever the media is.
    /// </summary>
    public override IEnumerable<Guid> GetAssetGuids()
    {
        foreach (var guid in base.GetAssetGuids())
        {
            yield return guid;
        }

        if (closedCaptionsAssetGuid != Guid.Empty)
        {
            yield return closedCaptionsAssetGuid;
        }
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        if (element == null)
        {
            return null;
        }

        if (hasClosedCaptions)
        {
            element.Add(new XAttribute(SerializationConstants.HasClosedCaptions, true));
        }

        if (isUncaptionable)
        {
            element.Add(new XAttribute(SerializationConstants.IsUncaptionable, true));
        }

        if (closedCaptionsAssetGuid != Guid.Empty)
        {
            element.Add(new XAttribute(SerializationConstants.ClosedCaptionsAssetGuid, closedCaptionsAssetGuid));
        }

        if (wordTimings is { Length: > 0 })
        {
            element.Add(new XElement(SerializationConstants.WordTimings,
                wordTimings.Select(timing => new XElement(SerializationConstants.WordTiming,
                    new XAttribute("s", timing.Start), new XAttribute("e", timing.End), timing.Word))));
        }

        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        hasClosedCaptions = (bool?)xelement.Attribute(SerializationConstants.HasClosedCaptions) ?? false;
        isUncaptionable = (bool?)xelement.Attribute(SerializationConstants.IsUncaptionable) ?? false;
        closedCaptionsAssetGuid = (Guid?)xelement.Attribute(SerializationConstants.ClosedCaptionsAssetGuid) ?? Guid.Empty;
        wordTimings = xelement.Element(SerializationConstants.WordTimings)?.Elements(SerializationConstants.WordTiming)
            .Select(timing => new WordTiming(timing.Value, (double)timing.Attribute("s"), (double)timing.Attribute("e")))
            .ToArray();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(SerializationConstants.HasClosedCaptions, hasClosedCaptions);
        info.AddValue(SerializationConstants.IsUncaptionable, isUncaptionable);
        info.AddValue(SerializationConstants.ClosedCaptionsAssetGuid, closedCaptionsAssetGuid);
        info.AddValue(SerializationConstants.WordTimings, wordTimings);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        switch (entry.Name)
        {
            case SerializationConstants.HasClosedCaptions:
                hasClosedCaptions = (bool)entry.Value;
                return true;
            case SerializationConstants.IsUncaptionable:
                isUncaptionable = (bool)entry.Value;
                return true;
            case SerializationConstants.ClosedCaptionsAssetGuid:
                closedCaptionsAssetGuid = (Guid)entry.Value;
                return true;
            case SerializationConstants.WordTimings:
                wordTimings = (WordTiming[])entry.Value;
                return true;
            default:
                return false;
        }
    }
}
