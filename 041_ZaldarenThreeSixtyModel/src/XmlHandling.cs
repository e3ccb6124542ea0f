/*
 * Groups XML tag settings: a handling mode, optional lists of non-splitting, splitting and ignored
 * tags, and outline detection, which defaults to on.
 */
using MessagePack;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

#nullable enable

namespace Zaldaren.ThreeSixty.Model
{
    [Serializable, MessagePackObject(true)]
    public class XmlHandling
    {
        public XmlTagHandling TagHandling { get; set; }

        public List<string>? NonSplittingTags { get; set; }

        public List<string>? SplittingTags { get; set; }

        public List<string>? IgnoreTags { get; set; }

        public bool OutlineDetection { get; set; } = true;
    }
}
