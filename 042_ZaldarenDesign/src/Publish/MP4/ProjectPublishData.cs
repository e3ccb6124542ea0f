/*
 * Collects the audio blocks, background playlists and total slide duration gathered for a publish,
 * then merges in timings that the capture wrote to an XML file. UpdateCapturedTiming reads the
 * root's duration element into PublishedVideoDurationMs. It reads the items element into a map
 * from key to start time and copies each matching time onto the slide audio block with the same
 * Id. Blocks without a matching item keep whatever start time they already had.
 */
using Zaldaren.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zaldaren.Design.Publish.MP4;

public sealed class ProjectPublishData
{
    public const string RootElementName = "media_info";
    public const string DurationElementName = "duration";
    public const string ItemsElementName = "items";
    public const string ItemElementName = "item";
    public const string ItemKeyAttributeName = "key";
    public const string ItemValueAttributeName = "value";

    private readonly List<Audio.AudioBlock> audioBlocks = new List<Audio.AudioBlock>();
    private readonly List<Audio.BackgroundAudioPlaylist> backgroundAudioPlaylists =
        new List<Audio.BackgroundAudioPlaylist>();

    public IReadOnlyCollection<Audio.AudioBlock> AudioBlocks => audioBlocks.AsReadOnly();

    public IReadOnlyCollection<Audio.BackgroundAudioPlaylist> BackgroundAudioPlaylists =>
        backgroundAudioPlaylists.AsReadOnly();

    /// <summary>
    /// True when any slide or video block has a non-blank captions path; background blocks are not
    /// in this list.
    /// </summary>
    public bool HasCaptions => AudioBlocks.Any(a => a.HasCaptions);

    public long TotalSlideDurationMs { get; private set; }

    internal long PublishedVideoDurationMs { get; private set; }

    public void UpdateCapturedTiming(string timingFile)
    {
        // A missing timing file leaves the duration and every start time unchanged.
        if (!File.Exists(timingFile))
        {
            return;
        }

        var timingDictionary = new Dictionary<string, long>();

        var doc = new System.Xml.XmlDocument();
        doc.Load(timingFile);

        if (doc.DocumentElement?.ChildNodes != null)
        {
            foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name == DurationElementName)
                {
                    // Parsed with invariant culture and rounded half away from zero, so "1234.5"
                    // becomes 1235.
                    PublishedVideoDurationMs = (long)Math.Round(double.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture), MidpointRounding.AwayFromZero);
                }
                else if (node.Name == ItemsElementName)
                {
                    BuildTimingDictionary(node, timingDictionary);
                }
            }
        }

        AddCapturedTiming(timingDictionary);
    }

    internal void AddAudioBlock(Audio.AudioBlock block)
    {
        audioBlocks.Add(block);
    }

    internal void AddBackgroundAudioPlaylist(Audio.BackgroundAudioPlaylist playlist)
    {
        backgroundAudioPlaylists.Add(playlist);
    }

    internal void AddSlideDurationMs(long slideDurationMs)
    {
        TotalSlideDurationMs += slideDurationMs;
    }

    private void BuildTimingDictionary(System.Xml.XmlNode rootNode, Dictionary<string, long> timingDictionary)
    {
        foreach (System.Xml.XmlNode node in rootNode.ChildNodes)
        {
            if (node.Name == ItemElementName)
            {
                // Only the last part returned by SplitPath is kept as the key so it can match a
                // block Id; a repeated key makes Add throw.
                string key = Player.PlayerUtils.SplitPath(XmlHelper.GetAttribute(node, ItemKeyAttributeName)).Last();
                timingDictionary.Add(key, long.Parse(XmlHelper.GetAttribute(node, ItemValueAttributeName)));
            }
        }
    }

    private void AddCapturedTiming(Dictionary<string, long> timingDictionary)
    {
        foreach (var audioBlock in AudioBlocks)
        {
            // Only slide and video blocks are matched; blocks inside background playlists keep the
            // start times set when they were built.
            if (timingDictionary.TryGetValue(audioBlock.Id, out long timing))
            {
                audioBlock.CapturedStartTimeMs = timing;
            }
        }
    }
}
