using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// The settings of a sound shape: volume, mute, loop, play across slides, how it starts,
    /// compression on publish, its original file name and its closed captions asset. They are
    /// written as attributes of the sound's own element and kept in its history state.
    /// </summary>
    [Serializable]
    public class SoundProperties
    {
        private static class SerializationConstants
        {
            public const string Volume = "volume";
            public const string Mute = "mute";
            public const string Loop = "loop";
            public const string PlayAll = "playall";
            public const string OriginalFilename = "originalFilename";
            public const string ClosedCaptionsAssetGuid = "closedCaptionsAssetGuid";
            public const string AdvanceMode = "advancemode";
            public const string CompressOnPublish = "compressOnPublish";
        }

        [NonSerialized]
        private ISound sound;

        public SoundProperties(ISound sound)
        {
            this.sound = sound;
        }

        public SoundProperties(SoundProperties other, CopyOptions copyOptions)
        {
            Volume = other.Volume;
            Mute = other.Mute;
            Loop = other.Loop;
            PlayAll = other.PlayAll;
            OriginalFileName = other.OriginalFileName;
            ClosedCaptionsAssetGuid = other.ClosedCaptionsAssetGuid;
            AdvanceMode = other.AdvanceMode;
            CompressOnPublish = other.CompressOnPublish;
        }

        public ISound Sound
        {
            get => sound;
            set => sound = value;
        }

        public int Volume { get; set; } = 50;

        public bool Mute { get; set; }

        public bool Loop { get; set; }

        public bool PlayAll { get; set; }

        public AdvanceMode AdvanceMode { get; set; } = AdvanceMode.Automatically;

        public bool CompressOnPublish { get; set; } = true;

        public Guid ClosedCaptionsAssetGuid { get; set; } = Guid.Empty;

        public string OriginalFileName { get; set; }

        /// <summary>Adds the properties to the sound's element (the original file name as a child element).</summary>
        public virtual void CreateXElement(IXWriter writer, XElement parentElement)
        {
            parentElement.Add(new XAttribute(SerializationConstants.Volume, Volume));
            parentElement.Add(new XAttribute(SerializationConstants.Mute, Mute));
            parentElement.Add(new XAttribute(SerializationConstants.Loop, Loop));
            parentElement.Add(new XAttribute(SerializationConstants.PlayAll, PlayAll));
            parentElement.Add(new XAttribute(SerializationConstants.AdvanceMode, AdvanceMode));
            parentElement.Add(new XAttribute(SerializationConstants.CompressOnPublish, CompressOnPublish));
            if (ClosedCaptionsAssetGuid != Guid.Empty)
            {
                parentElement.Add(new XAttribute(SerializationConstants.ClosedCaptionsAssetGuid, ClosedCaptionsAssetGuid));
                writer?.AddMediaReference(ClosedCaptionsAssetGuid);
            }
            if (OriginalFileName != null)
            {
                parentElement.Add(new XElement(SerializationConstants.OriginalFilename, OriginalFileName));
            }
        }

        /// <summary>Missing attributes keep their defaults.</summary>
        public virtual void ReadXElement(XElement xelement, IXContext context)
        {
            Volume = ((int?)xelement.Attribute(SerializationConstants.Volume)) ?? Volume;
            Mute = ((bool?)xelement.Attribute(SerializationConstants.Mute)) ?? Mute;
            Loop = ((bool?)xelement.Attribute(SerializationConstants.Loop)) ?? Loop;
            PlayAll = ((bool?)xelement.Attribute(SerializationConstants.PlayAll)) ?? PlayAll;
            if (Enum.TryParse((string)xelement.Attribute(SerializationConstants.AdvanceMode), out AdvanceMode mode))
            {
                AdvanceMode = mode;
            }
            CompressOnPublish = ((bool?)xelement.Attribute(SerializationConstants.CompressOnPublish)) ?? CompressOnPublish;
            ClosedCaptionsAssetGuid = ((Guid?)xelement.Attribute(SerializationConstants.ClosedCaptionsAssetGuid)) ?? Guid.Empty;
            OriginalFileName = (string)xelement.Element(SerializationConstants.OriginalFilename);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerializationConstants.Volume, Volume);
            info.AddValue(SerializationConstants.Mute, Mute);
            info.AddValue(SerializationConstants.Loop, Loop);
            info.AddValue(SerializationConstants.PlayAll, PlayAll);
            info.AddValue(SerializationConstants.OriginalFilename, OriginalFileName);
            info.AddValue(SerializationConstants.ClosedCaptionsAssetGuid, ClosedCaptionsAssetGuid);
            info.AddValue(SerializationConstants.AdvanceMode, AdvanceMode);
            info.AddValue(SerializationConstants.CompressOnPublish, CompressOnPublish);
        }

        /// <summary>True when the entry is one of the properties (and was read).</summary>
        public virtual bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            switch (entry.Name)
            {
                case SerializationConstants.Volume:
                    Volume = c.ToInt32(entry.Value);
                    return true;
                case SerializationConstants.Mute:
                    Mute = c.ToBoolean(entry.Value);
                    return true;
                case SerializationConstants.Loop:
                    Loop = c.ToBoolean(entry.Value);
                    return true;
                case SerializationConstants.PlayAll:
                    PlayAll = c.ToBoolean(entry.Value);
                    return true;
                case SerializationConstants.OriginalFilename:
                    OriginalFileName = (string)entry.Value;
                    return true;
                case SerializationConstants.ClosedCaptionsAssetGuid:
                    ClosedCaptionsAssetGuid = (Guid)entry.Value;
                    return true;
                case SerializationConstants.AdvanceMode:
                    AdvanceMode = (AdvanceMode)entry.Value;
                    return true;
                case SerializationConstants.CompressOnPublish:
                    CompressOnPublish = c.ToBoolean(entry.Value);
                    return true;
                default:
                    return false;
            }
        }
    }
}
